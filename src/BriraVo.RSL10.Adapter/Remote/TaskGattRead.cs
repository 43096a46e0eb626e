/*
 * Reads one attribute value by handle from a connected peripheral through GATTC messages sent to
 * the RSL10 dongle. Start checks the connection, subscribes to received frames and sends a read
 * command for Handle. The frame handler copies the value from a read indication for that handle
 * and ends the task on the GATTC read completion event, with the host stack status mapped to a
 * library result, or on disconnection. OnCompleted logs the outcome and Cleanup removes the frame
 * subscription.
 */
using System;
using System.Threading;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Local;
using Arendi.BleLibrary.Utility;
using Arendi.DotNETLibrary.Utility;
using log4net;
using BriraVo.RSL10.Driver;
using BriraVo.RSL10.Driver.Ceva;
using BriraVo.RSL10.Adapter.Local;

namespace BriraVo.RSL10.Adapter.Remote
{
    /// <summary>
    /// Task for reading peer characteristic value.
    /// </summary>
    internal class TaskGattRead : TaskPeripheral
    {
        /// <summary>
        /// The attribute handle.
        /// </summary>
        public ushort Handle
        {
            get;
            private set;
        }

        /// <summary>
        /// The value that has been read.
        /// </summary>
        public byte[] Value
        {
            // Null until a read indication for Handle arrives; it stays null if the completion
            // event comes without one.
            get;
            private set;
        }

        /// <summary>
        /// Copied from the peripheral at Start; used to filter frames and, as a byte, as the GATTC
        /// task instance.
        /// </summary>
        private ushort ConnectionHandle
        {
            set;
            get;
        }

        /// <summary>
        /// Holds the completion status for the failure log; null if the task ended without a read
        /// completion.
        /// </summary>
        private HostStackErrorCode? ResultCode
        {
            set;
            get;
        }

        internal TaskGattRead(Central central, Peripheral peripheral, ushort handle, int timeout, CancellationToken cancellationToken)
            : base(central, peripheral, timeout, cancellationToken)
        {
            Handle = handle;
            Value = null;
        }

        /// <summary>
        /// Handles every frame from the dongle while subscribed; the value indication is expected
        /// before the completion event that ends the task.
        /// </summary>
        private void ProtocolHandlerOnFrameReceived(object sender, FrameReceivedEventArgs args)
        {
            // If frame is directed to a connection task, ignore if connection index is different.
            if (args.Frame.SourceTask.Type == TaskType.TASK_ID_GAPC || args.Frame.SourceTask.Type == TaskType.TASK_ID_GATTC)
            {
                if (args.Frame.SourceTask.Instance != ConnectionHandle)
                {
                    return;
                }
            }

            switch (args.Frame.Id)
            {
                case MessageId.GATTC_CMP_EVT:
                    GattcCmpEvt gattcCmpEvt = args.Frame.ParameterObject as GattcCmpEvt;

                    if (gattcCmpEvt == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }

                    // Only read completions end the task; completion events for other GATTC
                    // operations are ignored.
                    if (gattcCmpEvt.Operation == GattcOperation.GATTC_READ)
                    {
                        ResultCode = gattcCmpEvt.Status;
                        Completed(Local.Central.HostStackResultToBleResult(gattcCmpEvt.Status));
                    }

                    break;

                case MessageId.GATTC_READ_IND:
                    GattcReadInd gattcReadInd = args.Frame.ParameterObject as GattcReadInd;

                    if (gattcReadInd == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }

                    // Indications for other handles are ignored; for a matching one, Length bytes
                    // are copied, e.g. length 3 copies the first three bytes of the buffer.
                    if (gattcReadInd.Handle == Handle)
                    {
                        Value = new byte[gattcReadInd.Length];
                        Array.Copy(gattcReadInd.Value.ArrayInst, 0, Value, 0, gattcReadInd.Length);
                    }

                    break;

                case MessageId.GAPC_DISCONNECT_IND:
                    GapcDisconnectInd gapcDisconnectInd = args.Frame.ParameterObject as GapcDisconnectInd;

                    if (gapcDisconnectInd == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }

                    // If this is for us.
                    if (gapcDisconnectInd.Conhdl == ConnectionHandle)
                    {
                        // A disconnection on this connection ends the task with the library's
                        // disconnected result.
                        Completed(LibraryResults.Disconnected);
                    }

                    break;
            }
        }

        protected override void Start()
        {
            ResultCode = null;

            // An unconnected peripheral ends the task before the handler is subscribed or any
            // command is sent.
            if (!Peripheral.IsConnected)
            {
                Completed(BleResult.DeviceNotConnected);
                return;
            }

            ConnectionHandle = Peripheral.ConnectionHandle;
            // The handler is subscribed before the read command is transmitted, so the reply
            // frames reach it.
            Central.Dongle.FrameReceived += ProtocolHandlerOnFrameReceived;

            Central.Dongle.TransmitFrame(new Frame(
                MessageId.GATTC_READ_CMD,
                new TaskId(TaskType.TASK_ID_APP),
                new TaskId(TaskType.TASK_ID_GATTC, (byte)ConnectionHandle),
                new GattcReadCmd(
                    GattcOperation.GATTC_READ,
                    0,
                    0,
                    new GattcReadReq(new GattcReadSimple(Handle, 0, 0))
                )));
        }

        /// <summary>
        /// Reports a conflict with service discovery, encryption, GATT read and GATT write tasks;
        /// other task types are not blocked.
        /// </summary>
        public override bool IsParallelExecutionProhibited(ITask task)
        {
            if ((task.GetType() == typeof(TaskDiscoverServices)) ||
                (task.GetType() == typeof(TaskEncrypt)) ||
                (task.GetType() == typeof(TaskGattRead)) ||
                (task.GetType() == typeof(TaskGattWrite)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        protected override void OnCompleted(BleResult result)
        {
            if (result == BleResult.Success)
            {
                // On success the read bytes are logged in hex along with the connection and
                // handle.
                Log.Debug(string.Format("GATT Read (Connection:0x{0:X2} Handle:0x{1:X4} Data:0x{2})", ConnectionHandle, Handle, BinaryString.ToString(Value)));
            }
            else
            {
                Log.Warn(string.Format("GATT Read failed (Connection:0x{0:X2} Handle:0x{1:X4} Result:{2}{3}", ConnectionHandle, Handle, result,
                    ResultCode.HasValue ? string.Format(" ({0})", ResultCode.Value) : ""));
            }
        }

        protected override void Cleanup()
        {
            // The handler is removed before base cleanup, so frames arriving later are no longer
            // processed by this task.
            Central.Dongle.FrameReceived -= ProtocolHandlerOnFrameReceived;

            base.Cleanup();
        }

        public override string ToString()
        {
            // Uses the peripheral's current connection handle, not the one stored at Start.
            return string.Format("GATT Read (Connection:0x{0:X2} Handle:0x{1:X4})", Peripheral.ConnectionHandle, Handle);
        }
    }
}
