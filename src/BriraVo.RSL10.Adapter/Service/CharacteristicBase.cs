namespace BriraVo.RSL10.Adapter.Service
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using global::Arendi.BleLibrary;
    using global::Arendi.BleLibrary.Remote;
    using global::Arendi.BleLibrary.Service;
    using global::Arendi.BleLibrary.Utility;

    using global::Arendi.DotNETLibrary.Log;
    using global::Arendi.DotNETLibrary.Utility;

    public abstract class CharacteristicBase<TPeripheral> : ICharacteristic where TPeripheral : IPeripheral
    {
        public ILog Log { get; }
        public Uuid Uuid { get; private set; }

        public event EventHandler<NotificationReceivedEventArgs> NotificationReceived = (e, o) => { };
        public event EventHandler<IndicationReceivedEventArgs> IndicationReceived = (e, o) => { };

        public CharacteristicPermissions Permission { get; protected set; }
        public CharacteristicProperties Property { get; protected set; }
        public Dictionary<DescriptorType, IDescriptor> Descriptors { get; protected set; }
        public IPeripheral Peripheral { get; private set; }

        public abstract byte[] Value { get; }

        protected TPeripheral MyPeripheral { get; private set; }

        protected CharacteristicBase(TPeripheral peripheral, Uuid uuid, string loggerName)
        {
            this.Log = LogManager.GetLogger($"{loggerName} [{uuid}]");
            this.Peripheral = peripheral;
            this.MyPeripheral = peripheral;

            this.Uuid = uuid;
            this.Permission = CharacteristicPermissions.Read | CharacteristicPermissions.Write;
            this.Property = CharacteristicProperties.Read | CharacteristicProperties.Write;
            this.Descriptors = new Dictionary<DescriptorType, IDescriptor>();
        }

        protected void OnNotificationReceived(object sender, NotificationReceivedEventArgs e)
        {
            Utility.EventHelper.TriggerEvent(this.NotificationReceived, sender, e);
        }

        protected void OnIndicationReceived(object sender, IndicationReceivedEventArgs e)
        {
            Utility.EventHelper.TriggerEvent(this.IndicationReceived, sender, e);
        }

        public override string ToString()
        {
            return $"UUID:{this.Uuid}";
        }

        public Task<byte[]> ReadDataAsync(int timeout, CancellationToken cancellationToken)
        {
            return Task.Run(() => this.ReadData(timeout, cancellationToken), cancellationToken);
        }

        public Task WriteDataAsync(byte[] data, WriteType writeType, int timeout, CancellationToken cancellationToken)
        {
            return Task.Run(() => this.WriteData(data, writeType, timeout, cancellationToken), cancellationToken);
        }

        public Task ChangeNotificationAsync(bool enable, int timeout, CancellationToken cancellationToken)
        {
            return Task.Run(() => this.ChangeNotification(enable, timeout, cancellationToken), cancellationToken);
        }

        public Task ChangeIndicationAsync(bool enable, int timeout, CancellationToken cancellationToken)
        {
            return Task.Run(() => this.ChangeIndication(enable, timeout, cancellationToken), cancellationToken);
        }

        public byte[] ReadData(int timeout, CancellationToken cancellationToken)
        {
            if (!this.Peripheral.IsConnected)
            {
                Log.Warn("Read from peripheral failed, not connected");
                throw ExceptionHelper.ResultToException(BleResult.GeneralFailure, "Read from peripheral failed, not connected");
            }

            if ((this.Property & CharacteristicProperties.Read) == 0)
            {
                Log.Warn("Read from peripheral failed, not supported by characteristic");
                throw ExceptionHelper.ResultToException(BleResult.NotSupported, "Read from peripheral failed, not supported by characteristic");
            }

            try
            {
                byte[] value = this.ReadDataImpl(timeout, cancellationToken);
                this.Log.Info($"Characteristic read (Uuid:{this.Uuid.ToStringUpper()} Data:0x{BinaryString.ToString(value)})");
                return value;
            }
            catch (Exception ex)
            {
                this.Log.Warn($"Characteristic read failed (Uuid:{this.Uuid.ToStringUpper()})", ex);
                throw;
            }
        }

        public void WriteData(byte[] data, WriteType writeType, int timeout, CancellationToken cancellationToken)
        {
            if (!this.Peripheral.IsConnected)
            {
                Log.Warn("Write to peripheral failed, not connected");
                throw ExceptionHelper.ResultToException(BleResult.GeneralFailure, "Write to peripheral failed, not connected");
            }

            bool supported = false;

            if (writeType == WriteType.Default || writeType == WriteType.WithResponse)
            {
                if ((this.Property & CharacteristicProperties.Write) != 0)
                {
                    writeType = WriteType.WithResponse;
                    supported = true;
                }
            }

            if (!supported && (writeType == WriteType.Default || writeType == WriteType.WithoutResponse))
            {
                if ((this.Property & CharacteristicProperties.WriteWithoutResponse) != 0)
                {
                    writeType = WriteType.WithoutResponse;
                    supported = true;
                }
            }

            if (!supported)
            {
                Log.Warn("Write to peripheral failed, not supported by characteristic");
                throw ExceptionHelper.ResultToException(BleResult.NotSupported, "Write to peripheral failed, not supported by characteristic");
            }

            try
            {
                this.WriteDataImpl(data, writeType, timeout, cancellationToken);

                this.Log.Info($"Characteristic write (Uuid:{this.Uuid.ToStringUpper()} Data:0x{BinaryString.ToString(data)})");
            }
            catch (Exception ex)
            {
                this.Log.Warn($"Characteristic write failed (Uuid:{this.Uuid.ToStringUpper()} Data:0x{BinaryString.ToString(data)})", ex);
                throw;
            }
        }

        public void ChangeNotification(bool enable, int timeout, CancellationToken cancellationToken)
        {
            if (!this.Peripheral.IsConnected)
            {
                Log.Warn("Change of notification failed, not connected");
                throw ExceptionHelper.ResultToException(BleResult.GeneralFailure, "Change of notification failed, not connected");
            }


            if ((this.Property & (CharacteristicProperties.Notify | CharacteristicProperties.NotifyEncrypted)) == 0)
            {
                Log.Warn("Change of notification failed, not supported by characteristic");
                throw ExceptionHelper.ResultToException(BleResult.NotSupported, "Change of notification failed, not supported by characteristic");
            }

            try
            {
                ChangeNotificationImpl(enable, timeout, cancellationToken);

                this.Log.Info($"Notification {(enable ? "enabled" : "disabled")} (Uuid:{this.Uuid.ToStringUpper()})");
            }
            catch (Exception ex)
            {
                this.Log.Warn($"Notification {(enable ? "enable" : "disable")} failed (Uuid:{this.Uuid.ToStringUpper()})", ex);
                throw;
            }
        }

        public void ChangeIndication(bool enable, int timeout, CancellationToken cancellationToken)
        {
            if (!this.Peripheral.IsConnected)
            {
                this.Log.Warn("Change of indication failed, not connected");
                throw ExceptionHelper.ResultToException(BleResult.GeneralFailure, "Change of indication failed, not connected");
            }

            if ((this.Property & (CharacteristicProperties.Indicate | CharacteristicProperties.IndicateEncrypted)) == 0)
            {
                Log.Warn("Change of indication failed, not supported by characteristic");
                throw ExceptionHelper.ResultToException(BleResult.NotSupported, "Change of indication failed, not supported by characteristic");
            }

            try
            {
                ChangeIndicationImpl(enable, timeout, cancellationToken);

                this.Log.Info($"Indication {(enable ? "enabled" : "disabled")} (Uuid:{this.Uuid.ToStringUpper()})");
            }
            catch (Exception ex)
            {
                this.Log.Warn($"Indication {(enable ? "enable" : "disable")} failed (Uuid:{this.Uuid.ToStringUpper()})", ex);
                throw;
            }
        }

        protected abstract byte[] ReadDataImpl(int timeout, CancellationToken cancellationToken);

        protected abstract void WriteDataImpl(byte[] data, WriteType writeType, int timeout, CancellationToken cancellationToken);
        protected abstract void ChangeNotificationImpl(bool enable, int timeout, CancellationToken cancellationToken);

        protected abstract void ChangeIndicationImpl(bool enable, int timeout, CancellationToken cancellationToken);

        public virtual void Dispose()
        {
            foreach (var descriptor in this.Descriptors)
            {
                descriptor.Value.Dispose();
            }
        }
    }
}
