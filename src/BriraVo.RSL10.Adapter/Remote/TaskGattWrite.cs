namespace BriraVo.RSL10.Adapter.Remote
{
    using System;
    using System.Threading;
    using Arendi.BleLibrary;
    using Arendi.BleLibrary.Utility;
    using Arendi.DotNETLibrary.Utility;
    using Driver;
    using Driver.Ceva;
    using Local;

    /// <summary>
    /// This class implements a <see cref="ITask"/> that writes a value via GATT to a given handle on the remote peripheral device.
    /// </summary>
    internal class TaskGattWrite : TaskPeripheral
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskGattWrite"/> class.
        /// </summary>
        /// <param name="central">The central object that created this task.</param>
        /// <param name="peripheral">The connected peripheral that is targeted by this task.</param>
        /// <param name="handle">The handle to write to.</param>
        /// <param name="value">The value to write to the <paramref name="handle"/>.</param>
        /// <param name="writeWithoutResponse"><c>true</c> to indicate that the write request should be sent without requiring a response. Otherwise <c>false</c>.</param>
        /// <param name="timeout">The task's timeout in milliseconds where -1 equals no timeout.</param>
        /// <param name="cancellationToken">The task's cancellation token.</param>
        internal TaskGattWrite(Central central, Peripheral peripheral, ushort handle, byte[] value, bool writeWithoutResponse, int timeout, CancellationToken cancellationToken)
            : base(central, peripheral, timeout, cancellationToken)
        {
            Handle = handle;
            Value = value;
            WriteWithoutResponse = writeWithoutResponse;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the handle to write to.
        /// </summary>
        public ushort Handle { get; private set; }

        /// <summary>
        /// Gets the value to write.
        /// </summary>
        public byte[] Value { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the write is sent without requiring a response.
        /// </summary>
        public bool WriteWithoutResponse { get; }

        private ushort ConnectionHandle { get; set; }

        private HostStackErrorCode? ResultCode { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Handles the <see cref="Dongle.FrameReceived"/> event of the dongle.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">A <see cref="FrameReceivedEventArgs"/> instance containing the event data.</param>
        private void ProtocolHandlerOnFrameReceived(object sender, FrameReceivedEventArgs args)
        {
            if ((args.Frame.SourceTask.Type == TaskType.TASK_ID_GAPC) || (args.Frame.SourceTask.Type == TaskType.TASK_ID_GATTC))
            {
                if (args.Frame.SourceTask.Instance != this.ConnectionHandle)
                {
                    return;
                }
            }

            switch (args.Frame.Id)
            {
                case MessageId.GATTC_CMP_EVT:
                {
                    GattcCmpEvt parameter = args.Frame.ParameterObject as GattcCmpEvt;
                    if (parameter == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }

                    switch (parameter.Operation)
                    {
                        case GattcOperation.GATTC_WRITE:
                        case GattcOperation.GATTC_WRITE_NO_RESPONSE:
                            this.ResultCode = parameter.Status;
                            this.Completed(Central.HostStackResultToBleResult(parameter.Status), null);
                            break;
                    }
                }

                    break;

                case MessageId.GAPC_DISCONNECT_IND:
                {
                    GapcDisconnectInd parameter = args.Frame.ParameterObject as GapcDisconnectInd;
                    if (parameter == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }

                    if (parameter.Conhdl == this.ConnectionHandle)
                    {
                        this.Completed(BleResult.ConnectionFailed);
                    }
                }

                    break;
            }
        }

        /// <summary>
        /// Begins the task's execution.
        /// </summary>
        protected override void Start()
        {
            this.ResultCode = null;

            if (!this.Peripheral.IsConnected)
            {
                this.Completed(BleResult.InvalidOperation);
                return;
            }

            this.ConnectionHandle = this.Peripheral.ConnectionHandle;

            // Subscribe frame received event
            this.Central.Dongle.FrameReceived += this.ProtocolHandlerOnFrameReceived;

            this.Central.Dongle.TransmitFrame(new Frame(MessageId.GATTC_WRITE_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GATTC, (byte)this.ConnectionHandle), new GattcWriteCmd(this.WriteWithoutResponse ? GattcOperation.GATTC_WRITE_NO_RESPONSE : GattcOperation.GATTC_WRITE, 1, 0, this.Handle, 0, (ushort)this.Value.Length, 0, new ByteArray(this.Value))));
        }

        /// <summary>
        /// This methods is called from the <see cref="Local.Central"/> to check whether this task is eligible for parallel execution or whether
        /// not parallel execution is prohibited.
        /// </summary>
        /// <param name="task">The task that is to be checked.</param>
        /// <returns><c>true</c> if parallel execution is prohibited otherwise <c>false</c>.</returns>
        public override bool IsParallelExecutionProhibited(ITask task)
        {
            if ((task.GetType() == typeof(TaskDiscoverServices)) || (task.GetType() == typeof(TaskEncrypt)) || (task.GetType() == typeof(TaskGattRead)) || (task.GetType() == typeof(TaskGattWrite)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Called when this task has been completed.
        /// </summary>
        /// <param name="result">The <see cref="BleResult"/> that shows whether the task was successful.
        /// <see cref="BleResult.Success"/> means that the task was successfully otherwise any other value indicates an error. See <see cref="BleResult"/> for details.</param>
        protected override void OnCompleted(BleResult result)
        {
            if (result == BleResult.Success)
            {
                Log.Debug(string.Format("GATT {0} (Connection:0x{1:X2} Handle:0x{2:X4} Data:0x{3})", this.WriteWithoutResponse ? "Write Command" : "Write Request", this.ConnectionHandle, this.Handle, BinaryString.ToString(this.Value)));
            }
            else
            {
                Log.Warn(string.Format("GATT {0} failed (Connection:0x{1:X2} Handle:0x{2:X4} Data:0x{3} Result:{4}{5})", this.WriteWithoutResponse ? "Write Command" : "Write Request", this.ConnectionHandle, this.Handle, BinaryString.ToString(this.Value), result, this.ResultCode.HasValue ? string.Format(" ({0})", this.ResultCode.Value) : string.Empty));
            }
        }

        /// <summary>
        /// This method is called when that task's execution has completed and gives the task a chance to clean up its allocated system
        /// resources.
        /// </summary>
        protected override void Cleanup()
        {
            // Detach frame received event
            this.Central.Dongle.FrameReceived -= this.ProtocolHandlerOnFrameReceived;

            base.Cleanup();
        }

        /// <summary>
        /// Returns a string that represents the task.
        /// </summary>
        /// <returns>A string that represents the task.</returns>
        public override string ToString()
        {
            return string.Format("GATT {0} (Connection:0x{1:X2} Handle:0x{2:X4} Data:0x{3})", this.WriteWithoutResponse ? "Write Command" : "Write Request", this.Peripheral.ConnectionHandle, this.Handle, BinaryString.ToString(this.Value));
        }

        #endregion
    }
}
