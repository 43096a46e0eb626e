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
    /// This class implements a <see cref="ITask" /> that updates the PHY to be supported.
    /// </summary>
    internal class TaskUpdatePhy : TaskPeripheral
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskUpdatePhy"/> class.
        /// </summary>
        /// <param name="central">The central object that manages the hardware dongle.</param>
        /// <param name="peripheral">The connected peripheral that is targeted by this task.</param>
        /// <param name="phy">The new Phy.</param>
        /// <param name="timeout">The task's timeout in milliseconds where -1 equals no timeout.</param>
        /// <param name="cancellationToken">The task's cancellation token.</param>
        internal TaskUpdatePhy(Central central, Peripheral peripheral, PhySet phy, int timeout, CancellationToken cancellationToken)
            : base(central, peripheral, timeout, cancellationToken)
        {
            this.Phy = phy;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Phy to be updated.
        /// </summary>
        public PhySet Phy { get; private set; }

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

            // The handle must be stored before the handler is attached, since the handler filters
            // on it.
            this.ConnectionHandle = this.Peripheral.ConnectionHandle;

            // Subscribe frame received event
            this.Central.Dongle.FrameReceived += this.ProtocolHandlerOnFrameReceived;

            // Tx and Rx are mapped separately; GetGapPhy throws for coded or unknown PHYs, so such
            // a request fails while building the frame, before anything is transmitted.
            this.Central.Dongle.TransmitFrame(new Frame(MessageId.GAPC_SET_PHY_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GAPC, (byte)this.ConnectionHandle), new GapcSetPhyCmd(GapcOperation.GAPC_SET_PHY, this.GetGapPhy(this.Phy.Tx), this.GetGapPhy(this.Phy.Rx))));
        }

        /// <summary>
        /// Handles the <see cref="Dongle.FrameReceived"/> event of the dongle.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">A <see cref="FrameReceivedEventArgs"/> instance containing the event data.</param>
        private void ProtocolHandlerOnFrameReceived(object sender, FrameReceivedEventArgs args)
        {
            // Only GAPC and GATTC frames carry a connection instance; frames from other source
            // tasks are not filtered by handle.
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

                    // Only a disconnect of this task's own connection ends it, with
                    // ConnectionFailed.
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
                        case GapcOperation.GAPC_SET_PHY:
                            // Only a failed SET_PHY completion ends the task here; success waits
                            // for GAPC_LE_PHY_IND.
                            if (parameter.Status != HostStackErrorCode.GAP_ERR_NO_ERROR)
                            {
                                this.Completed(Central.HostStackResultToBleResult(parameter.Status));
                            }

                            break;
                    }
                }

                    break;

                case MessageId.GAPC_LE_PHY_IND:
                {
                    GapcLePhyInd parameter = args.Frame.ParameterObject as GapcLePhyInd;
                    if (parameter == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }

                    // Any PHY indication on this connection counts as success; the reported PHYs
                    // are not compared with the requested ones.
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
            // The handle is printed in decimal here, unlike the hex output of the parameter update
            // task.
            return string.Format("Update phy (Connection:{0})", this.Peripheral.ConnectionHandle);
        }

        /// <summary>
        /// Gets the Gap PHY.
        /// </summary>
        /// <param name="phy">The BLE library Phy.</param>
        /// <returns>The <see cref="GapRate"/>.</returns>
        /// <exception cref="Arendi.BleLibrary.NotSupportedException">If the requested PHY is not supported.</exception>
        /// <exception cref="ArgumentOutOfRangeException">If the phy value is out of range.</exception>
        private GapRate GetGapPhy(Phy phy)
        {
            // Only 1M and 2M have a GAP rate here; both coded PHYs are refused as unsupported and
            // any other value is out of range.
            switch (phy)
            {
                case Arendi.BleLibrary.Remote.Phy.Phy1M:
                    return GapRate.GAP_RATE_LE_1MBPS;
                case Arendi.BleLibrary.Remote.Phy.Phy2M:
                    return GapRate.GAP_RATE_LE_2MBPS;
                case Arendi.BleLibrary.Remote.Phy.PhyCodedS8:
                    throw new Arendi.BleLibrary.NotSupportedException("PHY CodedS8 is not supported");
                case Arendi.BleLibrary.Remote.Phy.PhyCodedS2:
                    throw new Arendi.BleLibrary.NotSupportedException("PHY CodedS2 is not supported");
                default:
                    throw new ArgumentOutOfRangeException("phy", phy, null);
            }
        }

        #endregion
    }
}
