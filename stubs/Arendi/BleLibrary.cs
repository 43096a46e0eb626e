// Stand-in for the unavailable Arendi BLE Library: the types of namespace Arendi.BleLibrary that the project uses.
using System;
using System.Linq;
using Arendi.BleLibrary.Remote;

namespace Arendi.BleLibrary
{
    /// <summary>
    /// A 128-bit UUID; the 16- and 32-bit SIG forms are expanded with the Bluetooth base UUID.
    /// </summary>
    public class Uuid
    {
        private static readonly byte[] BaseUuid = { 0, 0, 0, 0, 0x00, 0x00, 0x10, 0x00, 0x80, 0x00, 0x00, 0x80, 0x5F, 0x9B, 0x34, 0xFB };

        private readonly byte[] data;

        /// <summary>
        /// Parses "0000180f-0000-1000-8000-00805f9b34fb" (either case), or the SIG short forms "180F" and "0000180F".
        /// </summary>
        public Uuid(string uuid) : this(Convert.FromHexString(uuid.Replace("-", "")))
        {
        }

        /// <summary>
        /// Takes a big-endian 2-, 4- or 16-byte value.
        /// </summary>
        public Uuid(byte[] data)
        {
            if (data.Length != 2 && data.Length != 4 && data.Length != 16)
                throw new ArgumentException("A UUID has 2, 4 or 16 bytes", nameof(data));
            this.data = data.Length == 16 ? (byte[])data.Clone() : BaseUuid.ToArray();
            if (data.Length != 16)
                Array.Copy(data, 0, this.data, 4 - data.Length, data.Length);
        }

        /// <summary>
        /// The 16 bytes, big-endian (in the order of the string form).
        /// </summary>
        public byte[] Data => (byte[])data.Clone();

        private bool IsSigShort => data[0] == 0 && data[1] == 0 && data.Skip(4).SequenceEqual(BaseUuid.Skip(4));

        public bool IsSigShortDeclaration() => IsSigShort && data[2] == 0x28 && data[3] <= 0x03;

        public bool IsSigShortDescriptor() => IsSigShort && data[2] == 0x29;

        public static explicit operator ushort(Uuid uuid) => (ushort)((uuid.data[2] << 8) | uuid.data[3]);

        public static bool operator ==(Uuid a, Uuid b) => ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);

        public static bool operator !=(Uuid a, Uuid b) => !(a == b);

        public override bool Equals(object obj) => obj is Uuid other && data.SequenceEqual(other.data);

        public override int GetHashCode() => BitConverter.ToInt32(data, 0) ^ BitConverter.ToInt32(data, 12);

        public override string ToString()
        {
            string hex = Convert.ToHexString(data).ToLowerInvariant();
            return $"{hex.Substring(0, 8)}-{hex.Substring(8, 4)}-{hex.Substring(12, 4)}-{hex.Substring(16, 4)}-{hex.Substring(20)}";
        }

        public string ToStringUpper() => ToString().ToUpperInvariant();
    }

    public enum BleResult
    {
        Success,
        Ok = Success,
        Failed,
        GeneralFailure,
        UnknownError,
        Cancelled,
        OperationCanceled,
        NotSupported,
        RequestNotSupported,
        NotConnected,
        DeviceNotConnected,
        NotPermitted,
        InvalidState,
        InvalidOperation,
        InvalidParameterUpdated,
        UnreachableDevice,
        ConnectionFailed,
        ConnectionLost,
        ConnectionTimeout,
        Disconnected,
        AlreadyConnected,
        ErrorUnexpectedHostStackResponse,
        GattErrorAttributeNotFound,
    }

    public enum BluetoothState
    {
        On,
    }

    public class BleException : Exception
    {
        public BleException(BleResult result) : this(result, result.ToString())
        {
        }

        public BleException(BleResult result, string message) : base(message)
        {
            Result = result;
        }

        public BleResult Result { get; }
    }

    public class NotSupportedException : BleException
    {
        public NotSupportedException(string message) : base(BleResult.NotSupported, message)
        {
        }
    }

    public static class ExceptionHelper
    {
        /// <summary>
        /// Gives the exception that stands for a failed result; the caller throws it.
        /// </summary>
        public static Exception ResultToException(BleResult result, string message)
        {
            return result == BleResult.NotSupported ? new NotSupportedException(message) : new BleException(result, message);
        }
    }

    public static class LibraryResults
    {
        public const BleResult Disconnected = BleResult.Disconnected;
    }

    public static class TextConverter
    {
        public static string GetText(Phy phy)
        {
            switch (phy)
            {
                case Phy.Phy1M: return "1M";
                case Phy.Phy2M: return "2M";
                case Phy.PhyCodedS8: return "Coded S8";
                case Phy.PhyCodedS2: return "Coded S2";
                default: return phy.ToString();
            }
        }
    }
}
