/*
 * Represents a GATT descriptor addressed by its attribute handle. Reads and writes are run as GATT
 * read or write tasks on the owning peripheral's task controller. No value is cached, so the Value
 * property throws NotSupportedException and ReadData is the way to get the value.
 */
using System.Threading;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Service;
using Arendi.BleLibrary.Utility;
using BriraVo.RSL10.Adapter.Remote;

namespace BriraVo.RSL10.Adapter.Service
{
    public class Descriptor : DescriptorBase<Characteristic, Peripheral>
    {
        public override byte[] Value
        {
            // Callers must use ReadData instead, since nothing is stored locally.
            get { throw new System.NotSupportedException(); }
        }
        public ushort Handle { get; private set; }

        internal Descriptor(Characteristic characteristic, DescriptorType type, ushort handle)
            : base(characteristic, type, "BriraVo.RSL10.Adapter.Service.Descriptor")
        {
            Handle = handle;
            RegisterDescriptorEvents();
        }

        /// <summary>
        /// The base ReadData and WriteData already check the connection. This repeat throws a
        /// BleException directly, which covers a link that drops between the two checks.
        /// </summary>
        protected override byte[] ReadDataImpl(int timeout, CancellationToken cancellationToken)
        {
            if (!MyPeripheral.IsConnected) throw new BleException(BleResult.NotConnected); // Not connected

            TaskGattRead taskGattRead = new TaskGattRead(MyPeripheral.MyCentral, MyPeripheral, Handle, timeout, cancellationToken);
            MyPeripheral.TaskController.Run(taskGattRead, cancellationToken);
            // Read from the task after Run returns.
            return taskGattRead.Value;
        }

        protected override void WriteDataImpl(byte[] data, int timeout, CancellationToken cancellationToken)
        {
            if (!MyPeripheral.IsConnected) throw new BleException(BleResult.NotConnected); // Not connected

            TaskGattWrite taskGattWrite = new TaskGattWrite(MyPeripheral.MyCentral, MyPeripheral, Handle, data, false, timeout, cancellationToken);
            MyPeripheral.TaskController.Run(taskGattWrite, cancellationToken);
        }

        /// <summary>
        /// This hook is empty. It is paired with DeregisterDescriptorEvents, which Dispose calls.
        /// </summary>
        private void RegisterDescriptorEvents()
        {
            // Nothing to do here.
        }

        private void DeregisterDescriptorEvents()
        {
            // Nothing to do here.
        }

        public override void Dispose()
        {
            DeregisterDescriptorEvents();

            base.Dispose();
        }
    }
}
