/*
 * Holds the parts of an IDescriptor shared by every adapter descriptor: its type, its owning
 * characteristic and that characteristic's peripheral, and a logger per descriptor. ReadData and
 * WriteData check the connection, call the subclass's ReadDataImpl or WriteDataImpl, log the
 * result and rethrow failures. The async versions run those same synchronous methods on the thread
 * pool.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Remote;
using Arendi.BleLibrary.Service;
using Arendi.BleLibrary.Utility;
using Arendi.DotNETLibrary.Log;
using Arendi.DotNETLibrary.Utility;

namespace BriraVo.RSL10.Adapter.Service
{
    public abstract class DescriptorBase<TCharacteristic, TPeripheral> : IDescriptor
        where TCharacteristic : ICharacteristic
        where TPeripheral : IPeripheral
    {
        #region Properties {read-only}

        public DescriptorType Type { get; private set; }
        public abstract byte[] Value { get; }
        public ICharacteristic Characteristic { get; private set; }

        public ILog Log { get; private set; }

        #endregion

        protected TPeripheral MyPeripheral { get; private set; }
        protected TCharacteristic MyCharacteristic { get; private set; }

        #region Constructor, terminator

        protected DescriptorBase(TCharacteristic characteristic, DescriptorType type, string loggerName)
        {
            // The logger name includes the characteristic UUID and the descriptor type, so log
            // lines from descriptors of different characteristics can be told apart.
            Log = LogManager.GetLogger(string.Format("{0} [{1}, {2}]", loggerName, characteristic.Uuid, type));

            Characteristic = characteristic;
            MyCharacteristic = characteristic;
            // Casting the characteristic's peripheral to TPeripheral throws InvalidCastException
            // if the two type arguments do not match.
            MyPeripheral = (TPeripheral)MyCharacteristic.Peripheral;
            Type = type;
        }

        #endregion

        public override string ToString()
        {
            return string.Format("Type:{0}", Type);
        }

        #region Asynchronous methods

        public Task<byte[]> ReadDataAsync(int timeout, CancellationToken cancellationToken)
        {
            // The token is passed to Task.Run as well. If it is already cancelled, the task ends
            // cancelled without calling ReadData.
            return Task.Run(() => ReadData(timeout, cancellationToken), cancellationToken);
        }

        public Task WriteDataAsync(byte[] data, int timeout, CancellationToken cancellationToken)
        {
            return Task.Run(() => WriteData(data, timeout, cancellationToken), cancellationToken);
        }

        #endregion

        #region Synchronous methods

        public byte[] ReadData(int timeout, CancellationToken cancellationToken)
        {
            // The connection check runs before ReadDataImpl, so a disconnected peripheral never
            // starts a task. The exception comes from ExceptionHelper for the NotConnected result.
            if (Characteristic.Peripheral.IsConnected == false)
            {
                Log.Warn("Read from peripheral failed, not connected");
                throw ExceptionHelper.ResultToException(BleResult.NotConnected, "Read from peripheral failed, not connected");
            }

            try
            {
                byte[] value = ReadDataImpl(timeout, cancellationToken);
                Log.Info("Descriptor read (Uuid:" + MyCharacteristic.Uuid.ToStringUpper() +
                         " Type:" + Type.ToString() + " Data:0x" + BinaryString.ToString(value) + ")");
                return value;
            }
            catch (Exception ex)
            {
                // The failure is logged with the UUID and type and rethrown with throw; so the
                // original stack trace is kept.
                Log.Warn("Descriptor read failed (Uuid:" + MyCharacteristic.Uuid.ToStringUpper() +
                          " Type:" + Type.ToString() + ")", ex);
                throw;
            }
        }
        public void WriteData(byte[] data, int timeout, CancellationToken cancellationToken)
        {
            if (Characteristic.Peripheral.IsConnected == false)
            {
                Log.Warn("Write to peripheral failed, not connected");
                throw ExceptionHelper.ResultToException(BleResult.NotConnected, "Write to peripheral failed, not connected");
            }

            try
            {
                WriteDataImpl(data, timeout, cancellationToken);
                Log.Info("Descriptor write (Uuid:" + MyCharacteristic.Uuid.ToStringUpper() +
                     " Type:" + Type.ToString() + " Data:0x" + BinaryString.ToString(data) + ")");
            }
            catch (Exception ex)
            {
                // Unlike a failed read, a failed write also logs the data that was sent.
                Log.Warn("Descriptor write failed (Uuid:" + MyCharacteristic.Uuid.ToStringUpper() +
                     " Type:" + Type.ToString() + " Data:0x" + BinaryString.ToString(data) + ")", ex);
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Subclasses do the transport work and return the raw bytes. The logging and connection
        /// check stay here.
        /// </summary>
        protected abstract byte[] ReadDataImpl(int timeout, CancellationToken cancellationToken);
        protected abstract void WriteDataImpl(byte[] data, int timeout, CancellationToken cancellationToken);

        #region Dispose

        /// <summary>
        /// Empty here, so subclasses can release their own resources and then call base.
        /// </summary>
        public virtual void Dispose()
        {
        }

        #endregion

    }
}
