/*
 * Closes one peripheral's connection as a task. Start finishes at once with Ok when the peripheral
 * is already disconnected. Otherwise it keeps the connection handle, subscribes to frames and
 * sends a disconnect command to that connection's GAPC instance. The task ends with Ok when a
 * disconnect indication for the same handle arrives, and Cleanup removes the handler.
 */
using System;
using System.Threading;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Remote;
using Arendi.BleLibrary.Utility;
using BriraVo.RSL10.Driver;
using BriraVo.RSL10.Driver.Ceva;

namespace BriraVo.RSL10.Adapter.Remote
{
    internal class TaskDisconnect : TaskPeripheral
    {
        /// <summary>
        /// Captured in Start; the handler compares frames against this copy rather than the
        /// peripheral's current handle.
        /// </summary>
        private ushort connectionHandle;

        internal TaskDisconnect(Local.Central central, Peripheral peripheral, int timeout, CancellationToken cancellationToken)
            : base(central, peripheral, timeout, cancellationToken)
        {
        }

        private void ProtocolHandlerOnFrameReceived(object sender, FrameReceivedEventArgs args)
        {
            // GAPC and GATTC frames for other connections are dropped before the message id is
            // examined.
            if (args.Frame.SourceTask.Type == TaskType.TASK_ID_GAPC || args.Frame.SourceTask.Type == TaskType.TASK_ID_GATTC)
            {
                if (args.Frame.SourceTask.Instance != connectionHandle)
                    return;
            }

            if (args.Frame.Id == MessageId.GAPC_DISCONNECT_IND)
            {
                GapcDisconnectInd gapcDisconnectInd = args.Frame.ParameterObject as GapcDisconnectInd;
                if (gapcDisconnectInd == null)
                    throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                if (gapcDisconnectInd.Conhdl == connectionHandle)
                    Completed(BleResult.Ok);
            }
        }

        protected override void Start()
        {
            // Nothing is sent and no handler is attached in this case.
            if (Peripheral.State == State.Disconnected)
            {
                Completed(BleResult.Ok);
                return;
            }

            connectionHandle = Peripheral.ConnectionHandle;
            Central.Dongle.FrameReceived += ProtocolHandlerOnFrameReceived;
            // Subscribed just before transmitting so the indication cannot be missed; the reason
            // sent is a remote user terminated connection.
            Central.Dongle.TransmitFrame(new Frame(MessageId.GAPC_DISCONNECT_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GAPC, (byte)connectionHandle), new GapcDisconnectCmd(GapcOperation.GAPC_DISCONNECT, DisconnectionReason.CO_ERROR_REMOTE_USER_TERM_CON)));
        }

        public override bool IsParallelExecutionProhibited(Arendi.BleLibrary.Utility.ITask task)
        {
            // Same exclusion set as TaskConnect, so connect, disconnect, scan and local setup
            // tasks do not run in parallel with it.
            if (task.GetType() == typeof(Local.TaskInitialize) || task.GetType() == typeof(Local.TaskConfigure) ||
                task.GetType() == typeof(Local.TaskTxPwr) || task.GetType() == typeof(TaskConnect) ||
                task.GetType() == typeof(TaskDisconnect) || task.GetType() == typeof(Local.TaskStartScan) ||
                task.GetType() == typeof(Local.TaskStopScan))

                return true;
            return false;
        }

        protected override void Cleanup()
        {
            Central.Dongle.FrameReceived -= ProtocolHandlerOnFrameReceived;
            base.Cleanup();
        }

        public override string ToString()
        {
            return string.Format("Disconnect (Connection:0x{0:X2})", Peripheral.ConnectionHandle);
        }
    }
}
