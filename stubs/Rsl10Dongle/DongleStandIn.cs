// Stand-in for the RSL10 dongle and its firmware: answers the CEVA AHI commands the adapter sends
// on a pseudo-terminal, for one simulated peripheral. No radio, timing or stack logic beyond that.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BriraVo.RSL10.Driver;
using BriraVo.RSL10.Driver.Ceva;

namespace Rsl10Dongle
{
    public sealed class DongleStandIn : IDisposable
    {
        private const byte StatusOk = 0x00;
        private const byte StatusCommandDisallowed = 0x43;
        private const byte StatusCanceled = 0x44;

        private readonly PseudoTerminal terminal = new PseudoTerminal();
        private readonly object sendLock = new object();
        private readonly Thread receiveThread;
        private Timer advertising;
        private bool disposed;

        public DongleStandIn()
        {
            receiveThread = new Thread(Receive) { IsBackground = true, Name = "RSL10 dongle stand-in" };
            receiveThread.Start();
        }

        /// <summary>
        /// The serial port the adapter opens.
        /// </summary>
        public string PortName => terminal.PortName;

        /// <summary>
        /// The dongle's public address, LSB first.
        /// </summary>
        public byte[] Address { get; } = { 0x06, 0x05, 0x04, 0x37, 0x60, 0x00 };

        public SimulatedPeripheral Peripheral { get; } = new SimulatedPeripheral();

        /// <summary>
        /// The TX power last set, in dBm; null until set.
        /// </summary>
        public int? TxPower { get; private set; }

        /// <summary>
        /// Writes each line the simulated devices show (e.g. a passkey).
        /// </summary>
        public Action<string> Display { get; set; } = Console.WriteLine;

        private void Receive()
        {
            var buffer = new List<byte>();
            var chunk = new byte[1024];
            try
            {
                int count;
                while ((count = terminal.Stream.Read(chunk, 0, chunk.Length)) > 0)
                {
                    buffer.AddRange(chunk.Take(count));
                    while (buffer.Count >= 9 && buffer.Count >= 9 + Word(buffer, 7))
                    {
                        var id = (MessageId)Word(buffer, 1);
                        var destination = new TaskId((ushort)Word(buffer, 3));
                        byte[] parameters = buffer.Skip(9).Take(Word(buffer, 7)).ToArray();
                        buffer.RemoveRange(0, 9 + parameters.Length);
                        Handle(id, destination, parameters);
                    }
                }
            }
            catch (IOException)
            {
                // The terminal was closed
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private static int Word(IList<byte> data, int offset) => data[offset] | (data[offset + 1] << 8);

        private void Send(MessageId id, TaskType source, byte instance, params byte[] parameters)
        {
            var frame = new DataBlock { 0x05, (ushort)id, (ushort)TaskType.TASK_ID_APP, new TaskId(source, instance).Value, (ushort)parameters.Length, parameters };
            lock (sendLock)
            {
                if (!disposed)
                    terminal.Stream.Write(frame.ToArray(), 0, frame.Count);
            }
        }

        private void Handle(MessageId id, TaskId destination, byte[] p)
        {
            switch (id)
            {
                case MessageId.GAPM_RESET_CMD:
                    StopAdvertising();
                    Send(MessageId.GAPM_CMP_EVT, TaskType.TASK_ID_GAPM, 0, p[0], StatusOk);
                    break;
                case MessageId.APP_VERSION_CMD:
                    // app id, app version 1.2.0, RWIP firmware 8.4.11.0, RWIP hardware 9.0.2.0, system library 3.1.0, chip id, ROM version
                    Send(MessageId.APP_VERSION_RESP, TaskType.TASK_ID_APP, 0,
                        (byte)'R', (byte)'S', (byte)'L', (byte)'1', (byte)'0', (byte)'D', 0x00, 0x12, 0x00, 0x0B, 0x04, 0x08,
                        0x00, 0x02, 0x00, 0x09, 0x00, 0x31, 0x06, 0x01, 0x01, 0x00, 0x00, 0x00);
                    break;
                case MessageId.GAPM_GET_DEV_INFO_CMD:
                    if (p[0] == (byte)GapmOperationFlags.GAPM_GET_DEV_BDADDR)
                        Send(MessageId.GAPM_DEV_BDADDR_IND, TaskType.TASK_ID_GAPM, 0, Address.Append((byte)0).ToArray());
                    Send(MessageId.GAPM_CMP_EVT, TaskType.TASK_ID_GAPM, 0, p[0], StatusOk);
                    break;
                case MessageId.GAPM_SET_DEV_CONFIG_CMD:
                    Send(MessageId.GAPM_CMP_EVT, TaskType.TASK_ID_GAPM, 0, p[0], StatusOk);
                    break;
                case MessageId.GAPM_START_SCAN_CMD:
                    Send(MessageId.GAPM_CMP_EVT, TaskType.TASK_ID_GAPM, 0, p[0], StatusOk);
                    StopAdvertising();
                    advertising = new Timer(_ => Advertise(), null, 0, 50);
                    break;
                case MessageId.GAPM_CANCEL_CMD:
                    if (StopAdvertising())
                        Send(MessageId.GAPM_CMP_EVT, TaskType.TASK_ID_GAPM, 0, (byte)GapmOperationFlags.GAPM_SCAN_ACTIVE, StatusCanceled);
                    else
                        Send(MessageId.GAPM_CMP_EVT, TaskType.TASK_ID_GAPM, 0, p[0], StatusCommandDisallowed);
                    break;
                case MessageId.APP_TX_PWR_CMD:
                    // This firmware takes the power as one signed dBm byte, -18 to 6
                    bool accepted = p.Length == 1 && (sbyte)p[0] >= -18 && (sbyte)p[0] <= 6;
                    if (accepted)
                        TxPower = (sbyte)p[0];
                    Send(MessageId.APP_TX_PWR_RESP, TaskType.TASK_ID_APP, 0, accepted ? (byte)1 : (byte)0);
                    break;
                case MessageId.APP_PING_CMD:
                    Send(MessageId.APP_PING_RESP, TaskType.TASK_ID_APP, 0, p);
                    break;
            }
        }

        private void Advertise()
        {
            SendReport(AdvType.ADV_CONN_UNDIR, Peripheral.AdvertisingData());
            SendReport(AdvType.ADV_SCAN_RESPONSE, Peripheral.ScanResponseData());
        }

        private void SendReport(AdvType type, byte[] data)
        {
            var report = new byte[41];
            report[0] = (byte)type;
            report[1] = Peripheral.AddressType;
            Peripheral.Address.CopyTo(report, 2);
            report[8] = (byte)data.Length;
            data.CopyTo(report, 9);
            report[40] = (byte)Peripheral.Rssi;
            Send(MessageId.GAPM_ADV_REPORT_IND, TaskType.TASK_ID_GAPM, 0, report);
        }

        /// <returns>Whether a scan was running.</returns>
        private bool StopAdvertising()
        {
            var timer = Interlocked.Exchange(ref advertising, null);
            if (timer == null)
                return false;
            using (var stopped = new ManualResetEvent(false))
            {
                timer.Dispose(stopped);
                stopped.WaitOne();
            }
            return true;
        }

        public void Dispose()
        {
            lock (sendLock)
                disposed = true;
            StopAdvertising();
            terminal.Dispose();
        }
    }
}
