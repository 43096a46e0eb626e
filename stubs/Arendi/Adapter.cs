// Stand-in for the unavailable Arendi BLE Library: the interfaces of namespaces Arendi.BleLibrary.Adapter,
// .Extention and .Device that the project uses.
using System;
using Arendi.BleLibrary.Remote;

namespace Arendi.BleLibrary.Adapter
{
    /// <summary>
    /// The host side of an adapter: it raises the library's events.
    /// </summary>
    public interface IAdapter
    {
        void TriggerEvent<T>(EventHandler<T> eventHandler, object source, T args);
    }

    public interface ITimer : IDisposable
    {
    }

    public delegate void TimerCallback(object state);
}

namespace Arendi.BleLibrary.Extention
{
    public interface IEnhancedPeripheral
    {
    }

    public interface IManagedPeripheral
    {
        IPeripheral Peripheral { get; }
    }

    public interface IUpdateProvider
    {
    }

    /// <summary>
    /// A peripheral handed to an update provider.
    /// </summary>
    public class EnhancedPeripheral : IEnhancedPeripheral, IManagedPeripheral
    {
        public EnhancedPeripheral(IPeripheral peripheral)
        {
            Peripheral = peripheral;
        }

        public IPeripheral Peripheral { get; }
    }
}

namespace Arendi.BleLibrary.Device
{
    internal class DeviceNamespaceMarker
    {
    }
}
