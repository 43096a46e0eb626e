namespace BriraVo.RSL10.Adapter.Remote
{
    using System;
    using System.Threading;
    using Arendi.BleLibrary;
    using Arendi.BleLibrary.Utility;
    using Driver;
    using Driver.Ceva;
    using Local;

    /// <summary>
    /// This class implements a <see cref="ITask"/> that reads the RSSI of the remote peripheral device.
    /// </summary>
    internal class TaskReadRssi : TaskPeripheral
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskReadRssi"/> class.
        /// </summary>
        /// <param name="central">The central object that created this task.</param>
        /// <param name="peripheral">The connected peripheral that is targeted by this task.</param>
        /// <param name="timeout">The task's timeout in milliseconds where -1 equals no timeout.</param>
        /// <param name="cancellationToken">The task's cancellation token.</param>
        internal TaskReadRssi(Central central, Peripheral peripheral, int timeout, CancellationToken cancellationToken)
            : base(central, peripheral, timeout, cancellationToken)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the read RSSI in dBm.
        /// </summary>
        public sbyte Rssi { get; private set; }

        private ushort ConnectionHandle { get; set; }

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

                case MessageId.GAPC_CON_RSSI_IND:
                {
                    GapcConRssiInd parameter = args.Frame.ParameterObject as GapcConRssiInd;
                    if (parameter == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }

                    this.Rssi = parameter.Rssi;
                    this.Completed(BleResult.Success);
                }

                    break;
            }
        }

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

            this.Central.Dongle.TransmitFrame(new Frame(MessageId.GAPC_GET_INFO_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GAPC, (byte)this.ConnectionHandle), new GapcGetInfoCmd(GapcOperation.GAPC_GET_CON_RSSI)));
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
            return string.Format("Read RSSI (Connection:0x{0:X2})", this.Peripheral.ConnectionHandle);
        }

        #endregion
    }
}
