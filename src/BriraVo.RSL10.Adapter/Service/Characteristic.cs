namespace BriraVo.RSL10.Adapter.Service
{
    using System;
    using System.Threading;

    using global::Arendi.BleLibrary;
    using global::Arendi.BleLibrary.Remote;
    using global::Arendi.BleLibrary.Service;
    using global::Arendi.BleLibrary.Utility;

    using global::Arendi.DotNETLibrary.Utility;

    using global::BriraVo.RSL10.Adapter.Remote;
    using global::BriraVo.RSL10.Driver;
    using global::BriraVo.RSL10.Driver.Ceva;

    // ReSharper disable once InheritdocConsiderUsage
    public class Characteristic : CharacteristicBase<Peripheral>
    {
        /// <summary>
        /// Reading the cached value always throws; values are obtained only through ReadDataImpl.
        /// </summary>
        public override byte[] Value => throw new System.NotSupportedException();

        public ushort HandleValue { get; private set; }

        public ushort HandleClientCharacteristicConfiguration { get; set; }

        internal Characteristic(Peripheral peripheral, CharacteristicProperties properties, ushort handleValue, Uuid uuid) : base(peripheral, uuid, typeof(Characteristic).FullName)
        {
            this.HandleValue = handleValue;
            this.Property = properties;

            // The characteristic listens to every dongle frame from construction until Dispose
            // detaches it.
            this.RegisterCharacteristicEvents();
        }

        protected override byte[] ReadDataImpl(int timeout, CancellationToken cancellationToken)
        {
            if (!this.Peripheral.IsConnected)
            {
                throw new BleException(BleResult.GeneralFailure);
            }

            var task = new TaskGattRead(this.MyPeripheral.MyCentral, this.MyPeripheral, this.HandleValue, timeout, cancellationToken);
            this.MyPeripheral.TaskController.Run(task, cancellationToken);
            return task.Value;
        }

        protected override void WriteDataImpl(byte[] data, WriteType writeType, int timeout, CancellationToken cancellationToken)
        {
            if (!this.Peripheral.IsConnected)
            {
                throw new BleException(BleResult.GeneralFailure);
            }

            var task = new TaskGattWrite(this.MyPeripheral.MyCentral, this.MyPeripheral, this.HandleValue, data, writeType == WriteType.WithoutResponse, timeout, cancellationToken);
            this.MyPeripheral.TaskController.Run(task, cancellationToken);
        }

        protected override void ChangeNotificationImpl(bool enable, int timeout, CancellationToken cancellationToken)
        {
            // A zero descriptor handle means no client characteristic configuration descriptor is
            // known, so notifications cannot be switched.
            if (this.HandleClientCharacteristicConfiguration == 0)
            {
                throw new BleException(BleResult.NotSupported);
            }

            // The characteristic must advertise plain or encrypted notify; otherwise the request
            // is refused before any connection check.
            if ((this.Property & (CharacteristicProperties.Notify | CharacteristicProperties.NotifyEncrypted)) == 0)
            {
                throw new BleException(BleResult.NotSupported);
            }

            if (!this.Peripheral.IsConnected)
            {
                throw new BleException(BleResult.GeneralFailure);
            }

            // The descriptor value is two bytes, little-endian: 0x0001 enables notifications, two
            // zero bytes disable both notifications and indications.
            var task = new TaskCharacteristicChangeNotification(this.MyPeripheral.MyCentral, this.MyPeripheral, this.HandleClientCharacteristicConfiguration, enable ? new byte[] { 0x01, 0x00 } : new byte[2], timeout, cancellationToken);
            this.MyPeripheral.TaskController.Run(task, cancellationToken);
        }

        protected override void ChangeIndicationImpl(bool enable, int timeout, CancellationToken cancellationToken)
        {
            if (this.HandleClientCharacteristicConfiguration == 0)
            {
                throw new BleException(BleResult.NotSupported);
            }

            if ((this.Property & (CharacteristicProperties.Indicate | CharacteristicProperties.IndicateEncrypted)) == 0)
            {
                throw new BleException(BleResult.NotSupported);
            }

            if (!this.Peripheral.IsConnected)
            {
                throw new BleException(BleResult.GeneralFailure);
            }

            // 0x0002 little-endian enables indications; two zero bytes disable them.
            var task = new TaskCharacteristicChangeIndication(this.MyPeripheral.MyCentral, this.MyPeripheral, this.HandleClientCharacteristicConfiguration, enable ? new byte[] { 0x02, 0x00 } : new byte[2], timeout, cancellationToken);
            this.MyPeripheral.TaskController.Run(task, cancellationToken);
        }

        // ReSharper disable once CyclomaticComplexity
        private void ProtocolHandlerOnFrameReceived(object sender, FrameReceivedEventArgs args)
        {
            if (args.Frame.SourceTask.Type == TaskType.TASK_ID_GAPC || args.Frame.SourceTask.Type == TaskType.TASK_ID_GATTC)
            {
                // The handle is read from the peripheral on every frame, so filtering follows its
                // current connection handle.
                if (args.Frame.SourceTask.Instance != this.MyPeripheral.ConnectionHandle)
                    return;
            }

            switch (args.Frame.Id)
            {
                case MessageId.GATTC_EVENT_IND:
                    var evtInd = args.Frame.ParameterObject as GattcEventInd;
                    if (evtInd == null)
                        throw new Exception($"Unexpected object type for message {args.Frame.Id}");

                    // Events for other characteristics on the same connection are skipped.
                    if (evtInd.Handle != this.HandleValue)
                        return;

                    // Exactly Length bytes are copied, so any unused tail of the value buffer is
                    // dropped.
                    byte[] notificationData = new byte[evtInd.Length];
                    Array.Copy(evtInd.Value.ArrayInst, 0, notificationData, 0, evtInd.Length);
                    Log.Info($"GATT Notification (Connection:0x{args.Frame.SourceTask.Instance:X2} Handle:0x{this.HandleValue:X2} UUID:{this.Uuid} Value:0x{BinaryString.ToString(notificationData)})");
                    OnNotificationReceived(this, new NotificationReceivedEventArgs(notificationData));
                    break;

                case MessageId.GATTC_EVENT_REQ_IND:
                    var evtReqInd = args.Frame.ParameterObject as GattcEventReqInd;
                    if (evtReqInd == null)
                        throw new Exception($"Unexpected object type for message {args.Frame.Id}");

                    if (evtReqInd.Handle != this.HandleValue)
                        return;

                    byte[] indicationData = new byte[evtReqInd.Length];
                    Array.Copy(evtReqInd.Value.ArrayInst, 0, indicationData, 0, evtReqInd.Length);
                    Log.Info($"GATT Indication (Connection:0x{args.Frame.SourceTask.Instance:X2} Handle:0x{this.HandleValue:X2} UUID:{this.Uuid} Value:0x{BinaryString.ToString(indicationData)})");
                    OnIndicationReceived(this, new IndicationReceivedEventArgs(indicationData));

                    // An indication needs a confirmation; it is sent to the same GATTC instance
                    // only after the event handlers have returned.
                    var evtCfm = new Frame(MessageId.GATTC_EVENT_CFM, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GATTC, args.Frame.SourceTask.Instance), new GattcEventCfm(this.HandleValue));
                    this.MyPeripheral.MyCentral.Dongle.TransmitFrame(evtCfm);
                    break;
            }
        }

        private void RegisterCharacteristicEvents()
        {
            this.MyPeripheral.MyCentral.Dongle.FrameReceived += this.ProtocolHandlerOnFrameReceived;
        }

        private void DeregisterCharacteristicEvents()
        {
            this.MyPeripheral.MyCentral.Dongle.FrameReceived -= this.ProtocolHandlerOnFrameReceived;
        }

        public override void Dispose()
        {
            this.DeregisterCharacteristicEvents();
            // The frame handler is detached before base disposal so no frame reaches a disposed
            // characteristic.
            base.Dispose();
        }
    }
}
