// Stand-in for the unavailable Arendi BLE Library: the types of namespace Arendi.BleLibrary.Local that the project uses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Arendi.BleLibrary.Remote;

namespace Arendi.BleLibrary.Local
{
    public interface ICentral
    {
        IBondManager BondManager { get; }

        ISecurityManager SecurityManager { get; }

        IDictionary<string, string> SystemInformation { get; }

        event EventHandler<EventArgs> SystemInformationUpdated;

        event EventHandler<FatalErrorEventArgs> FatalError;

        void SetTxPower(int txPower);

        void StartScan();

        void StartScan(Uuid[] uuids);

        void StopScan();

        event EventHandler<PeripheralDiscoveredEventArgs> PeripheralDiscovered;
    }

    public interface IBond
    {
        string Title { get; }

        string Details { get; }
    }

    public interface IBondManager
    {
        event EventHandler<BondAddedEventArgs> BondAdded;

        event EventHandler<BondRemovedEventArgs> BondRemoved;

        event EventHandler<BondUpdatedEventArgs> BondUpdated;

        IEnumerable<IBond> BondList { get; }

        string FolderPath { get; }

        void DeleteBond(IBond bond);
    }

    public interface ISecurityManager
    {
        bool BondingSupported { get; set; }

        bool Mitm { get; }

        bool Lesc { get; }

        IoCapabilities IoCapabilities { get; set; }
    }

    public enum IoCapabilities
    {
        DisplayOnly,
        DisplayYesNo,
        KeyboardOnly,
        NoInputNoOutput,
        KeyboardDisplay,
    }

    public class BluetoothStateChangedEventArgs : EventArgs
    {
    }

    public class PeripheralDiscoveredEventArgs : EventArgs
    {
        public PeripheralDiscoveredEventArgs(IPeripheral peripheral, int rssi, AdvertiseInfoList advertiseInfos, bool isUndirected)
        {
            Peripheral = peripheral;
            Rssi = rssi;
        }

        public IPeripheral Peripheral { get; }

        public int Rssi { get; }
    }

    public class FatalErrorEventArgs : EventArgs
    {
        public FatalErrorEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }

    public class BondAddedEventArgs : EventArgs
    {
        public BondAddedEventArgs(IBond bond)
        {
        }
    }

    public class BondRemovedEventArgs : EventArgs
    {
        public BondRemovedEventArgs(IBond bond)
        {
        }
    }

    public class BondUpdatedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The advertising structures <c>[length][type][data]</c> of an advertisement or scan response.
    /// </summary>
    public class AdvertiseInfoList : List<AdvertiseInfo>
    {
        public AdvertiseInfoList()
        {
        }

        public AdvertiseInfoList(byte[] data, int offset, int length)
        {
            int end = Math.Min(offset + length, data.Length);
            while (offset < end)
            {
                int structureLength = data[offset];
                if (structureLength == 0 || offset + 1 + structureLength > end)
                    break;
                var type = (AdvertiseInfoType)data[offset + 1];
                byte[] value = data.Skip(offset + 2).Take(structureLength - 1).ToArray();
                Add(AdvertiseInfo.Create(type, value));
                offset += 1 + structureLength;
            }
        }

        public AdvertiseInfo Find(AdvertiseInfoType type) => this.FirstOrDefault(info => info.Type == type);

        public T Find<T>(AdvertiseInfoType type) where T : AdvertiseInfo => Find(type) as T;
    }

    public class AdvertiseInfo
    {
        internal AdvertiseInfo(AdvertiseInfoType type)
        {
            Type = type;
        }

        public AdvertiseInfoType Type { get; }

        internal static AdvertiseInfo Create(AdvertiseInfoType type, byte[] value)
        {
            switch (type)
            {
                case AdvertiseInfoType.IncompleteListServices16Bit:
                case AdvertiseInfoType.CompleteListServices16Bit:
                    return new AdvertiseInfoUuid16List(type, value);
                case AdvertiseInfoType.IncompleteListServices128Bit:
                case AdvertiseInfoType.CompleteListServices128Bit:
                    return new AdvertiseInfoUuid128List(type, value);
                case AdvertiseInfoType.ShortenedLocalName:
                case AdvertiseInfoType.CompleteLocalName:
                    return new AdvertiseInfoUtf8(type, value);
                default:
                    return new AdvertiseInfo(type);
            }
        }
    }

    public class AdvertiseInfoUtf8 : AdvertiseInfo
    {
        internal AdvertiseInfoUtf8(AdvertiseInfoType type, byte[] value) : base(type)
        {
            Text = Encoding.UTF8.GetString(value);
        }

        public string Text { get; }
    }

    /// <summary>
    /// A list of 16-bit service UUIDs, each little-endian on the air.
    /// </summary>
    public class AdvertiseInfoUuid16List : AdvertiseInfo
    {
        private readonly List<Uuid> uuids = new List<Uuid>();

        internal AdvertiseInfoUuid16List(AdvertiseInfoType type, byte[] value) : base(type)
        {
            for (int index = 0; index + 2 <= value.Length; index += 2)
                uuids.Add(new Uuid(new[] { value[index + 1], value[index] }));
        }

        public bool Contains(Uuid uuid) => uuids.Contains(uuid);
    }

    /// <summary>
    /// A list of 128-bit service UUIDs, each little-endian on the air.
    /// </summary>
    public class AdvertiseInfoUuid128List : AdvertiseInfo
    {
        private readonly List<Uuid> uuids = new List<Uuid>();

        internal AdvertiseInfoUuid128List(AdvertiseInfoType type, byte[] value) : base(type)
        {
            for (int index = 0; index + 16 <= value.Length; index += 16)
                uuids.Add(new Uuid(value.Skip(index).Take(16).Reverse().ToArray()));
        }

        public bool Contains(Uuid uuid) => uuids.Contains(uuid);
    }

    public enum AdvertiseInfoType
    {
        IncompleteListServices16Bit = 0x02,
        CompleteListServices16Bit = 0x03,
        IncompleteListServices128Bit = 0x06,
        CompleteListServices128Bit = 0x07,
        ShortenedLocalName = 0x08,
        CompleteLocalName = 0x09,
    }
}
