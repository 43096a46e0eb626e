using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using BriraVo.RSL10.Driver.App;
using BriraVo.RSL10.Driver.Ceva;
using log4net;

namespace BriraVo.RSL10.Driver
{
    /// <summary>
    /// The RSL10 dongle reached over a serial port: frames go both ways in the CEVA AHI layout
    /// (byte 0x05, message id, destination task, source task, parameter length, each 16-bit little-endian, then the parameters).
    /// </summary>
    public class Dongle : IDisposable
    {
        private const byte MessageType = 0x05;
        /// <summary>
        /// One type byte plus four 16-bit fields: 1 + 4 × 2 = 9.
        /// </summary>
        private const int HeaderLength = 9;

        private static readonly ILog Log = LogManager.GetLogger(typeof(Dongle));

        /// <summary>
        /// The message class that decodes the parameters of each message id the adapter handles.
        /// </summary>
        private static readonly Dictionary<MessageId, Type> Decoders = new Dictionary<MessageId, Type>
        {
            { MessageId.GAPM_CMP_EVT, typeof(GapmCmpEvt) },
            { MessageId.GAPM_DEV_BDADDR_IND, typeof(GapmDevBdaddrInd) },
            { MessageId.GAPM_ADV_REPORT_IND, typeof(GapmAdvReportInd) },
            { MessageId.GAPC_CMP_EVT, typeof(GapcCmpEvt) },
            { MessageId.GAPC_CONNECTION_REQ_IND, typeof(GapcConnectionReqInd) },
            { MessageId.GAPC_DISCONNECT_IND, typeof(GapcDisconnectInd) },
            { MessageId.GAPC_CON_RSSI_IND, typeof(GapcConRssiInd) },
            { MessageId.GAPC_PARAM_UPDATE_REQ_IND, typeof(GapcParamUpdateReqInd) },
            { MessageId.GAPC_PARAM_UPDATED_IND, typeof(GapcParamUpdatedInd) },
            { MessageId.GAPC_LE_PKT_SIZE_IND, typeof(GapcLePktSizeInd) },
            { MessageId.GAPC_LE_PHY_IND, typeof(GapcLePhyInd) },
            { MessageId.GAPC_BOND_REQ_IND, typeof(GapcBondReqInd) },
            { MessageId.GAPC_BOND_IND, typeof(GapcBondInd) },
            { MessageId.GAPC_ENCRYPT_IND, typeof(GapcEncryptInd) },
            { MessageId.GATTC_CMP_EVT, typeof(GattcCmpEvt) },
            { MessageId.GATTC_MTU_CHANGED_IND, typeof(GattcMtuChangedInd) },
            { MessageId.GATTC_DISC_SVC_IND, typeof(GattcDiscSvcInd) },
            { MessageId.GATTC_DISC_CHAR_IND, typeof(GattcDiscCharInd) },
            { MessageId.GATTC_DISC_CHAR_DESC_IND, typeof(GattcDiscCharDescInd) },
            { MessageId.GATTC_READ_IND, typeof(GattcReadInd) },
            { MessageId.GATTC_EVENT_IND, typeof(GattcEventInd) },
            { MessageId.GATTC_EVENT_REQ_IND, typeof(GattcEventReqInd) },
            { MessageId.APP_VERSION_RESP, typeof(AppVersionResp) },
            { MessageId.APP_TX_PWR_RESP, typeof(AppTxPwrResp) },
        };

        private readonly SerialPort serialPort;
        private readonly object transmitLock = new object();
        private readonly Thread receiveThread;

        /// <summary>
        /// Opens the dongle on the specified serial port.
        /// </summary>
        /// <param name="port">The serial port name, e.g. COM3 or /dev/ttyACM0.</param>
        public Dongle(string port)
        {
            // 115200 baud, 8 data bits, no parity and one stop bit. The dongle's port must use the
            // same settings.
            serialPort = new SerialPort(port, 115200, Parity.None, 8, StopBits.One);
            serialPort.Open();
            // A background thread, so a blocked read does not keep the process alive. It runs
            // until the port closes or the stream ends.
            receiveThread = new Thread(Receive) { IsBackground = true, Name = "Dongle " + port };
            receiveThread.Start();
        }

        /// <summary>
        /// Occurs when a frame is received from the dongle.
        /// </summary>
        public event EventHandler<FrameReceivedEventArgs> FrameReceived;

        /// <summary>
        /// Writes a frame to the dongle.
        /// </summary>
        public void TransmitFrame(Frame frame)
        {
            // The length field counts only the parameter bytes, not the 9-byte header.
            var data = new DataBlock
            {
                MessageType,
                (ushort)frame.Id,
                frame.DestinationTask.Value,
                frame.SourceTask.Value,
                (ushort)frame.ParameterData.Length,
                frame.ParameterData
            };
            // Serializes writes so frames sent from different threads do not interleave their
            // bytes on the port.
            lock (transmitLock)
                serialPort.BaseStream.Write(data.ToArray(), 0, data.Count);
        }

        /// <summary>
        /// Decodes a received frame's parameters with the message class of its id.
        /// </summary>
        /// <returns>The decoded message, or null where the id has no decoder or the parameters do not decode.</returns>
        public static object DecodeParameter(MessageId id, byte[] parameter)
        {
            Type type;
            if (!Decoders.TryGetValue(id, out type))
                return null;
            try
            {
                // Every decoder type needs a constructor taking (byte[], ref int). Decoding starts
                // at offset 0 of the parameters.
                var constructor = type.GetConstructor(new[] { typeof(byte[]), typeof(int).MakeByRefType() });
                return constructor.Invoke(new object[] { parameter, 0 });
            }
            catch (TargetInvocationException exception)
            {
                // A decoder that throws, e.g. on parameters shorter than it reads, is logged and
                // yields null. The frame is still raised.
                Log.Warn("Parameters of " + id + " not decoded", exception.InnerException);
                return null;
            }
        }

        private void Receive()
        {
            // Holds bytes across reads, since one read may carry part of a frame or several
            // frames.
            var buffer = new List<byte>();
            var chunk = new byte[1024];
            try
            {
                while (true)
                {
                    int count = serialPort.BaseStream.Read(chunk, 0, chunk.Length);
                    // A read of zero bytes means the stream ended, and the thread stops.
                    if (count <= 0)
                        return;
                    buffer.AddRange(chunk.Take(count));
                    while (true)
                    {
                        // Skip to the start of a message
                        int start = buffer.IndexOf(MessageType);
                        // Bytes before the first 0x05 are dropped. With no 0x05 at all, the whole
                        // buffer is dropped.
                        buffer.RemoveRange(0, start < 0 ? buffer.Count : start);
                        // A partial header or partial parameters stay in the buffer until a later
                        // read completes them.
                        if (buffer.Count < HeaderLength)
                            break;
                        byte[] header = buffer.Take(HeaderLength).ToArray();
                        // Header layout: type at 0, id at 1, destination task at 3, source task at
                        // 5, length at 7.
                        int length = Utility.ReadUInt16LittleEndian(header, 7);
                        if (buffer.Count < HeaderLength + length)
                            break;
                        byte[] parameter = buffer.Skip(HeaderLength).Take(length).ToArray();
                        // The frame is removed before it is raised, so the inner loop always
                        // starts on unconsumed bytes.
                        buffer.RemoveRange(0, HeaderLength + length);

                        var id = (MessageId)Utility.ReadUInt16LittleEndian(header, 1);
                        var frame = new Frame(id, new TaskId(Utility.ReadUInt16LittleEndian(header, 5)),
                            new TaskId(Utility.ReadUInt16LittleEndian(header, 3)), parameter);
                        // Ids not in Decoders get a null ParameterObject but are raised all the
                        // same.
                        frame.ParameterObject = DecodeParameter(id, parameter);
                        OnFrameReceived(frame);
                    }
                }
            }
            catch (Exception exception) when (!serialPort.IsOpen || exception is System.IO.IOException || exception is ObjectDisposedException || exception is OperationCanceledException)
            {
                // The port was closed
            }
        }

        private void OnFrameReceived(Frame frame)
        {
            try
            {
                // A handler exception is logged here rather than escaping, which would end the
                // receive thread.
                FrameReceived?.Invoke(this, new FrameReceivedEventArgs(frame));
            }
            catch (Exception exception)
            {
                Log.Error("Handling of " + frame.Id + " failed", exception);
            }
        }

        /// <summary>
        /// Closes the serial port.
        /// </summary>
        public void Dispose()
        {
            // Closing the port makes the blocked read throw, and the exception filter in Receive
            // then ends the thread quietly.
            serialPort.Close();
            serialPort.Dispose();
        }
    }
}
