// Stand-in for the unavailable Arendi BLE Library: the types of namespace Arendi.BleLibrary.Service that the project uses.
using System;
using System.Collections.Generic;
using System.Threading;
using Arendi.BleLibrary.Remote;
using Arendi.DotNETLibrary.Log;

namespace Arendi.BleLibrary.Service
{
    public interface IService : IDisposable
    {
        Uuid Uuid { get; }

        IEnumerable<ICharacteristic> Characteristics { get; }

        ICharacteristic GetCharacteristic(string uuid);

        ICharacteristic GetCharacteristic(Uuid uuid);
    }

    public interface ICharacteristic : IDisposable
    {
        Uuid Uuid { get; }

        IPeripheral Peripheral { get; }

        ILog Log { get; }

        CharacteristicPermissions Permission { get; }

        CharacteristicProperties Property { get; }

        Dictionary<DescriptorType, IDescriptor> Descriptors { get; }

        event EventHandler<NotificationReceivedEventArgs> NotificationReceived;

        event EventHandler<IndicationReceivedEventArgs> IndicationReceived;

        byte[] ReadData(int timeout, CancellationToken cancellationToken);

        void WriteData(byte[] data, WriteType writeType, int timeout, CancellationToken cancellationToken);

        void ChangeNotification(bool enable, int timeout, CancellationToken cancellationToken);

        void ChangeIndication(bool enable, int timeout, CancellationToken cancellationToken);
    }

    public interface IDescriptor : IDisposable
    {
        byte[] ReadData(int timeout, CancellationToken cancellationToken);

        void WriteData(byte[] data, int timeout, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Descriptor types; the values are the 16-bit descriptor UUIDs.
    /// </summary>
    public enum DescriptorType : ushort
    {
        ClientCharacteristicConfiguration = 0x2902,
    }

    public enum WriteType
    {
        Default,
        WithResponse,
        WithoutResponse,
    }

    /// <summary>
    /// Characteristic properties; the low byte holds the GATT property bits.
    /// </summary>
    [Flags]
    public enum CharacteristicProperties
    {
        Read = 0x02,
        WriteWithoutResponse = 0x04,
        Write = 0x08,
        Notify = 0x10,
        Indicate = 0x20,
        NotifyEncrypted = 0x100,
        IndicateEncrypted = 0x200,
    }

    [Flags]
    public enum CharacteristicPermissions
    {
        Read = 1,
        Write = 2,
    }

    public static class Permission
    {
        public const CharacteristicPermissions Write = CharacteristicPermissions.Write;
    }

    public class NotificationReceivedEventArgs : EventArgs
    {
        public NotificationReceivedEventArgs(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; }
    }

    public class IndicationReceivedEventArgs : EventArgs
    {
        public IndicationReceivedEventArgs(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; }
    }
}
