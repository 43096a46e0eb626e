/*
 * Runs an ATT MTU exchange on one open connection as a task. Start sends the exchange command to
 * that connection's GATTC instance, and the frame handler then waits for the dongle's answer. A
 * failed command completion ends the task with the mapped error. An MTU change indication stores
 * the new value in Mtu and ends it with Ok. A disconnect of the same connection ends it with
 * Disconnected. The handler is attached in Start and detached in Cleanup.
 */
using BriraVo.RSL10.Adapter.Local;
using BriraVo.RSL10.Driver;
using BriraVo.RSL10.Driver.Ceva;
using System;
using System.Threading;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Remote;
using Arendi.BleLibrary.Utility;

namespace BriraVo.RSL10.Adapter.Remote
{
    internal class TaskAttMtuExchange : TaskPeripheral
    {
        /// <summary>
        /// Copied from the peripheral in Start so that incoming frames can be matched against the
        /// handle the command was sent to.
        /// </summary>
        private ushort ConnectionHandle { get; set; }

        /// <summary>
        /// Holds the MTU reported by the change indication; it stays 0 if the task ends any other
        /// way.
        /// </summary>
        public UInt16 Mtu;

        internal TaskAttMtuExchange(Central central, Peripheral peripheral, int timeout, CancellationToken cancellationToken)
            : base(central, peripheral, timeout, cancellationToken)
        {
        }

        protected override void Start()
        {
            // Ends at once, before any handler is attached or frame is sent.
            if (!Peripheral.IsConnected)
            {
                Completed(BleResult.NotConnected);
                return;
            }

            ConnectionHandle = Peripheral.ConnectionHandle;

            // Subscribed before transmitting so that a fast reply cannot arrive unhandled.
            Central.Dongle.FrameReceived += ProtocolHandlerOnFrameReceived;
            // The destination instance is the connection handle cast to a byte, which addresses
            // the GATTC instance of this connection.
            Central.Dongle.TransmitFrame(new Frame(MessageId.GATTC_EXC_MTU_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GATTC, (byte)ConnectionHandle), new GattcExcMtuCmd(GattcOperation.GATTC_MTU_EXCH, 0)));
        }

        private void ProtocolHandlerOnFrameReceived(object sender, FrameReceivedEventArgs args)
        {
            // Only GAPC and GATTC frames carry a connection instance; those from another
            // connection are dropped, while frames from other tasks fall through to the switch.
            if (args.Frame.SourceTask.Type == TaskType.TASK_ID_GAPC || args.Frame.SourceTask.Type == TaskType.TASK_ID_GATTC)
            {
                if (args.Frame.SourceTask.Instance != ConnectionHandle)
                    return;
            }

            switch (args.Frame.Id)
            {
                case MessageId.GATTC_CMP_EVT:
                    GattcCmpEvt gattcCmpEvt = args.Frame.ParameterObject as GattcCmpEvt;
                    if (gattcCmpEvt == null)
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    switch (gattcCmpEvt.Operation)
                    {
                        case GattcOperation.GATTC_MTU_EXCH:
                            // A successful completion does not end the task; the result comes with
                            // GATTC_MTU_CHANGED_IND.
                            if (gattcCmpEvt.Status != HostStackErrorCode.GAP_ERR_NO_ERROR)
                            {
                                Completed(Central.HostStackResultToBleResult(gattcCmpEvt.Status));
                            }
                            break;
                    }
                    break;

                case MessageId.GATTC_MTU_CHANGED_IND:
                    GattcMtuChangedInd gattcMtuChangedInd = args.Frame.ParameterObject as GattcMtuChangedInd;
                    if (gattcMtuChangedInd == null)
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    Mtu = gattcMtuChangedInd.Mtu;
                    Completed(BleResult.Ok);

                    break;

                case MessageId.GAPC_DISCONNECT_IND:
                    GapcDisconnectInd gapcDisconnectInd = args.Frame.ParameterObject as GapcDisconnectInd;
                    if (gapcDisconnectInd == null)
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    // A disconnect of another connection is ignored and the task keeps waiting.
                    if (gapcDisconnectInd.Conhdl != ConnectionHandle)
                        break;
                    Completed(BleResult.Disconnected);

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
            return string.Format("Exchange ATT MTU (Connection:{0})", Peripheral.ConnectionHandle);
        }
    }
}
