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
    /// This class implements a <see cref="ITask"/> that updates the connection parameter for a peripheral.
    /// </summary>
    internal class TaskUpdateParameter : TaskPeripheral
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskUpdateParameter"/> class.
        /// </summary>
        /// <param name="central">The central object that manages the hardware dongle.</param>
        /// <param name="peripheral">The connected peripheral that is targeted by this task.</param>
        /// <param name="parameter">The connection parameter to set.</param>
        /// <param name="timeout">The task's timeout in milliseconds where -1 equals no timeout.</param>
        /// <param name="cancellationToken">The task's cancellation token.</param>
        internal TaskUpdateParameter(Central central, Peripheral peripheral, ParameterSet parameter, int timeout, CancellationToken cancellationToken)
            : base(central, peripheral, timeout, cancellationToken)
        {
            this.Parameter = parameter;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the new connection parameter.
        /// </summary>
        public ParameterSet Parameter { get; private set; }

        /// <summary>
        /// Set from the peripheral in Start; the frame handler matches source instances and
        /// disconnect handles against this copy.
        /// </summary>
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
            // Only GAPC and GATTC frames carry a connection instance, so only they are filtered by
            // handle; frames from other tasks go on to the switch unfiltered.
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

                    // Only a disconnect of this task's own connection ends the task; a lost link
                    // is reported as ConnectionFailed.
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

                    // Only completion of the parameter update is handled here; completions of
                    // other GAPC operations on the same connection are ignored.
                    switch (parameter.Operation)
                    {
                        case GapcOperation.GAPC_UPDATE_PARAMS:
                            // A successful completion does not finish the task; success waits for
                            // GAPC_PARAM_UPDATED_IND with the applied values.
                            if (parameter.Status != HostStackErrorCode.GAP_ERR_NO_ERROR)
                            {
                                this.Completed(Central.HostStackResultToBleResult(parameter.Status));
                            }

                            break;
                    }
                }

                    break;

                case MessageId.GAPC_PARAM_UPDATED_IND:
                {
                    GapcParamUpdatedInd parameter = args.Frame.ParameterObject as GapcParamUpdatedInd;
                    if (parameter == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }

                    // The applied interval, latency and supervision timeout are compared with the
                    // request through ParameterSet equality.
                    if (!new ParameterSet(parameter.ConInterval, parameter.ConLatency, parameter.SupTo).Equals(this.Parameter))
                    {
                        this.Completed(BleResult.InvalidParameterUpdated);
                    }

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
            // Without a connection there is no valid handle, so the task ends at once without
            // subscribing or sending anything.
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

            Log.Debug(string.Format("Update connection parameters... ({0})", this.Parameter));

            // The handler is attached before this command goes out so an early reply is not
            // missed. Interval is sent as both minimum and maximum, asking for exactly that value;
            // the handle is cut to one byte for the destination instance.
            this.Central.Dongle.TransmitFrame(new Frame(MessageId.GAPC_PARAM_UPDATE_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GAPC, (byte)this.ConnectionHandle), new GapcParamUpdateCmd(GapcOperation.GAPC_UPDATE_PARAMS, 0, (ushort)this.Parameter.Interval, (ushort)this.Parameter.Interval, (ushort)this.Parameter.SlaveLatency, (ushort)this.Parameter.SupervisionTimeout, BleConfiguration.MinConnectionEventLength, BleConfiguration.MaxConnectionEventLength)));
        }

        /// <summary>
        /// This methods is called from the <see cref="Local.Central"/> to check whether this task is eligible for parallel execution or whether
        /// not parallel execution is prohibited.
        /// </summary>
        /// <param name="task">The task that is to be checked.</param>
        /// <returns><c>true</c> if parallel execution is prohibited otherwise <c>false</c>.</returns>
        public override bool IsParallelExecutionProhibited(ITask task)
        {
            // Connect and disconnect change the connection this task works on, so they must not
            // run alongside it; any other task may.
            if ((task.GetType() == typeof(TaskConnect)) || (task.GetType() == typeof(TaskDisconnect)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method is called when that task's execution has completed and gives the task a chance to clean up its allocated system
        /// resources.
        /// </summary>
        protected override void Cleanup()
        {
            // Detach frame received event
            this.Central.Dongle.FrameReceived -= this.ProtocolHandlerOnFrameReceived;

            // The detach above stops a finished task from still reacting to dongle frames and
            // keeps the dongle event from holding a reference to it.
            base.Cleanup();
        }

        /// <summary>
        /// Returns a string that represents the task.
        /// </summary>
        /// <returns>A string that represents the task.</returns>
        public override string ToString()
        {
            // X2 pads the handle to at least two hex digits, e.g. handle 5 prints as 0x05.
            return string.Format("Update connection parameters (Connection:0x{0:X2} {1})", this.Peripheral.ConnectionHandle, this.Parameter);
        }

        #endregion
    }
}
