/*
 * Opens a connection to one peripheral as a task. Start resets the state and first cancels any
 * running GAPM air operation. The completion of that cancel, or of an active scan, triggers a
 * direct connection command using BleConfiguration's timings and the peripheral's address. When
 * the stack indicates the connection request, the handle and link parameters are kept, and the
 * request is confirmed with the bond's authentication level. The task succeeds once the GAPM
 * connection command has completed and the confirm has been sent, in either order.
 */
using System;
using System.Threading;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Remote;
using Arendi.BleLibrary.Utility;
using BriraVo.RSL10.Adapter.Local;
using BriraVo.RSL10.Driver;
using BriraVo.RSL10.Driver.Ceva;

namespace BriraVo.RSL10.Adapter.Remote
{
    internal class TaskConnect : TaskPeripheral
    {
        /// <summary>
        /// Set when the GAPM direct connection operation reports completion; together with
        /// gapcConnectionConfirmed it forms the two-part condition for success.
        /// </summary>
        private bool gapmCompleted;

        /// <summary>
        /// Set right after GAPC_CONNECTION_CFM has been transmitted.
        /// </summary>
        private bool gapcConnectionConfirmed;

        /// <summary>
        /// Holds GAP_INVALID_CONHDL until a connection request indication arrives.
        /// </summary>
        public UInt16 ConnectionHandle { get; private set; }

        /// <summary>
        /// Interval, latency and supervision timeout reported by the connection request; null until
        /// then.
        /// </summary>
        public ParameterSet Parameter { get; private set; }

        internal TaskConnect(Local.Central central, Peripheral peripheral, int timeout, CancellationToken cancellationToken)
            : base(central, peripheral, timeout, cancellationToken)
        {
        }

        protected override void Start()
        {
            // Reset on every start so that values from an earlier run are not reported.
            ConnectionHandle = Driver.Ceva.Constants.GAP_INVALID_CONHDL;
            Parameter = null;
            gapmCompleted = false;
            gapcConnectionConfirmed = false;
            Central.Dongle.FrameReceived += ProtocolHandlerOnFrameReceived;
            // The connection command is not sent here; it follows from the GAPM_CMP_EVT of this
            // cancel.
            Central.Dongle.TransmitFrame(new Frame(MessageId.GAPM_CANCEL_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GAPM), new GapmCancelCmd(GapmOperationFlags.GAPM_CANCEL)));
        }

        public override bool IsParallelExecutionProhibited(Arendi.BleLibrary.Utility.ITask task)
        {
            // Exact type comparison: the listed tasks may not run alongside this one, including
            // another connect or disconnect, while types derived from them are not matched.
            if (task.GetType() == typeof(Local.TaskInitialize) || task.GetType() == typeof(Local.TaskConfigure) ||
                task.GetType() == typeof(Local.TaskTxPwr) || task.GetType() == typeof(TaskConnect) ||
                task.GetType() == typeof(TaskDisconnect) || task.GetType() == typeof(Local.TaskStartScan) ||
                task.GetType() == typeof(Local.TaskStopScan))

                return true;
            return false;
        }

        private void ProtocolHandlerOnFrameReceived(object o, FrameReceivedEventArgs args)
        {
            switch (args.Frame.Id)
            {
                case MessageId.GAPM_CMP_EVT:
                    GapmCmpEvt gapmCmpEvt = args.Frame.ParameterObject as GapmCmpEvt;
                    if (gapmCmpEvt == null)
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    switch (gapmCmpEvt.Operation)
                    {
                        // The cancel's status is not checked, so the connection attempt goes ahead
                        // whether or not an operation was running.
                        case GapmOperationFlags.GAPM_CANCEL:
                        case GapmOperationFlags.GAPM_SCAN_ACTIVE:
                            Central.Dongle.TransmitFrame(new Frame(MessageId.GAPM_START_CONNECTION_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GAPM), new GapmStartConnectionCmd(
                             new GapmAirOperation(GapmOperationFlags.GAPM_CONNECTION_DIRECT, GapmOwnAddrSrc.GAPM_STATIC_ADDR, 0),
                                                BleConfiguration.ConnectScanInterval,
                                                BleConfiguration.ConnectScanWindow,
                                                BleConfiguration.ConnectMinInterval,
                                                BleConfiguration.ConnectMaxInterval,
                                                BleConfiguration.ConnectSlaveLatency,
                                                BleConfiguration.ConnectSupervisionTimeout,
                                                BleConfiguration.MinConnectionEventLength,
                                                BleConfiguration.MaxConnectionEventLength,
                                                1,
                                                new GapBdaddrArray(new[] { Converter.ConvertAddressToBriraVo(Peripheral.Address) }))));

                            break;
                        case GapmOperationFlags.GAPM_CONNECTION_DIRECT:
                            if (gapmCmpEvt.Status != HostStackErrorCode.GAP_ERR_NO_ERROR)
                            {
                                Completed(Central.HostStackResultToBleResult(gapmCmpEvt.Status));
                            }
                            gapmCompleted = true;
                            // If the confirm was already sent, this completion is the second half
                            // and ends the task with Ok.
                            if (gapmCompleted && gapcConnectionConfirmed)
                                Completed(BleResult.Ok);
                            break;
                    }
                    break;

                case MessageId.GAPC_CONNECTION_REQ_IND:
                    GapcConnectionReqInd gapcConnectionReqInd = args.Frame.ParameterObject as GapcConnectionReqInd;
                    if (gapcConnectionReqInd == null)
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));

                    // Replaces the invalid handle; this value addresses the GAPC instance in the
                    // confirm below.
                    ConnectionHandle = gapcConnectionReqInd.Conhdl;

                    Parameter = new ParameterSet(
                        gapcConnectionReqInd.ConInterval,
                        gapcConnectionReqInd.ConLatency,
                        gapcConnectionReqInd.SupTo);

                    Local.BondManager BondManager = (Local.BondManager)this.Central.BondManager;

                    // Default used when no bond is stored for the peripheral's address; a found
                    // bond supplies its own authentication requirement.
                    Driver.Ceva.GapAuth authReqs = Driver.Ceva.GapAuth.GAP_AUTH_REQ_NO_MITM_NO_BOND;

                    Bond bond = BondManager.BondSearch(Peripheral.Address);
                    if (bond != null)
                    {
                        authReqs = bond.Auth;
                    }

                    SendConnectionCfm(ConnectionHandle, authReqs);
                    break;
            }
        }

        private void SendConnectionCfm(ushort connectionHandle, Driver.Ceva.GapAuth auth)
        {
            // Both key fields are zero-filled arrays of GAP_KEY_LEN bytes.
            Central.Dongle.TransmitFrame(new Frame(MessageId.GAPC_CONNECTION_CFM,
                new TaskId(TaskType.TASK_ID_APP),
                new TaskId(TaskType.TASK_ID_GAPC, (byte)connectionHandle),
                new GapcConnectionCfm(
                    new GapSecKey(new byte[Driver.Ceva.Constants.GAP_KEY_LEN]), 0,
                    new GapSecKey(new byte[Driver.Ceva.Constants.GAP_KEY_LEN]), 0,
                    auth,
                    0, 0)));

            gapcConnectionConfirmed = true;

            // Mirrors the check in the GAPM branch, since the connection request and the command
            // completion can arrive in either order.
            if (gapmCompleted && gapcConnectionConfirmed)
                Completed(BleResult.Ok);
        }

        protected override void OnCompleted(BleResult result)
        {
            // Ok and AlreadyConnected leave the link as it is. Any other result sends a GAPM
            // cancel so the direct connection started by this task is stopped.
            switch (result)
            {
                case BleResult.Ok:
                    break;
                case BleResult.AlreadyConnected:
                    break;
                default:
                    Central.Dongle.TransmitFrame(new Frame(MessageId.GAPM_CANCEL_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GAPM), new GapmCancelCmd(GapmOperationFlags.GAPM_CANCEL)));
                    break;
            }
        }


        protected override void Cleanup()
        {
            Central.Dongle.FrameReceived -= ProtocolHandlerOnFrameReceived;
            base.Cleanup();
        }

        public override string ToString()
        {
            return "Connect (Address:" + Peripheral.Address.ToExtendedString() + ")";
        }
    }
}
