namespace BriraVo.RSL10.Adapter.Remote
{
    using System;
    using System.Threading;
    using Arendi.BleLibrary;
    using Arendi.BleLibrary.Remote;
    using Arendi.BleLibrary.Utility;
    using Driver;
    using Driver.Ceva;
    using Local;

    /// <summary>
    /// This class implements a <see cref="ITask" /> that updates the BLE Data Length.
    /// </summary>
    internal class TaskUpdateDataLength : TaskPeripheral
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskUpdateDataLength"/> class.
        /// </summary>
        /// <param name="central">The central object that manages the hardware dongle.</param>
        /// <param name="peripheral">The connected peripheral that is targeted by this task.</param>
        /// <param name="maxRxOctets">Maximum Rx octets.</param>
        /// <param name="maxTxOctets">Maximum Tx octets.</param>
        /// <param name="timeout">The task's timeout in milliseconds where -1 equals no timeout.</param>
        /// <param name="cancellationToken">The task's cancellation token.</param>
        internal TaskUpdateDataLength(Central central, Peripheral peripheral, ushort maxRxOctets, ushort maxTxOctets, int timeout, CancellationToken cancellationToken)
            : base(central, peripheral, timeout, cancellationToken)
        {
            this.MaxRxOctets = maxRxOctets;
            this.MaxTxOctets = maxTxOctets;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Data Length Update Maximum Rx Payload.
        /// </summary>
        public ushort MaxRxOctets { get; private set; }

        /// <summary>
        /// Gets the Data Length Update Maximum Tx Payload.
        /// </summary>
        public ushort MaxTxOctets { get; private set; }

        /// <summary>
        /// Gets the updated Data length.
        /// </summary>
        public DataLengthSet UpdatedDataLengthSet { get; private set; }

        private ushort ConnectionHandle { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Begins the task's execution.
        /// </summary>
        protected override void Start()
        {
            if (!this.Peripheral.IsConnected)
            {
                this.Completed(BleResult.InvalidOperation);
                return;
            }

            this.ConnectionHandle = this.Peripheral.ConnectionHandle;

            // Subscribe frame received event
            this.Central.Dongle.FrameReceived += this.ProtocolHandlerOnFrameReceived;

            this.Central.Dongle.TransmitFrame(new Frame(MessageId.GAPC_SET_LE_PKT_SIZE_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GAPC, (byte)this.ConnectionHandle), new GapcSetLePktSizeCmd(GapcOperation.GAPC_SET_LE_PKT_SIZE, this.MaxTxOctets, (ushort)(8 * (14 + this.MaxTxOctets)))));
        }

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

                case MessageId.GAPC_CMP_EVT:
                {
                    GapcCmpEvt parameter = args.Frame.ParameterObject as GapcCmpEvt;
                    if (parameter == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }

                    switch (parameter.Operation)
                    {
                        case GapcOperation.GAPC_SET_LE_PKT_SIZE:
                            if (parameter.Status != HostStackErrorCode.GAP_ERR_NO_ERROR)
                            {
                                this.Completed(Central.HostStackResultToBleResult(parameter.Status));
                            }

                            break;
                    }
                }

                    break;

                case MessageId.GAPC_LE_PKT_SIZE_IND:
                {
                    GapcLePktSizeInd parameter = args.Frame.ParameterObject as GapcLePktSizeInd;
                    if (parameter == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }

                    this.UpdatedDataLengthSet = new DataLengthSet(parameter.MaxRxOctets, parameter.MaxTxOctets);
                    this.Completed(BleResult.Success);
                }

                    break;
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
            return string.Format("Update data length (Connection:{0})", this.Peripheral.ConnectionHandle);
        }

        #endregion
    }
}
