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
        private readonly Queue<byte[]> indications = new Queue<byte[]>();
        private Timer advertising;
        private bool disposed;
        private bool connecting;
        private byte[] bondRequest;
        private byte[] pairing;

        public DongleStandIn()
        {
            NewFotaTarget();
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
        /// The indications the host has confirmed.
        /// </summary>
        public int IndicationsConfirmed { get; private set; }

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
                        var destination = new TaskId(Word(buffer, 3));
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

        private static ushort Word(IList<byte> data, int offset) => (ushort)(data[offset] | (data[offset + 1] << 8));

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
            var peripheral = Peripheral;
            if (id >= MessageId.GATTC_CMP_EVT && id < MessageId.GAPM_CMP_EVT || id >= MessageId.GAPC_CMP_EVT && id < MessageId.APP_VERSION_CMD)
            {
                // A command of a connection: only connection 0 exists, while the peripheral is connected
                if (!peripheral.Connected || destination.Instance != 0)
                    return;
            }

            switch (id)
            {
                case MessageId.GAPM_RESET_CMD:
                    StopAdvertising();
                    peripheral.Connected = false;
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
                    // The stack takes a maximal ATT MTU from 23 to 512
                    ushort maxMtu = Word(p, 38);
                    Send(MessageId.GAPM_CMP_EVT, TaskType.TASK_ID_GAPM, 0, p[0], maxMtu >= 23 && maxMtu <= 512 ? StatusOk : (byte)HostStackErrorCode.GAP_ERR_INVALID_PARAM);
                    break;
                case MessageId.GAPM_START_SCAN_CMD:
                    Send(MessageId.GAPM_CMP_EVT, TaskType.TASK_ID_GAPM, 0, p[0], StatusOk);
                    StopAdvertising();
                    // Reports go out every 100 ms whatever scan interval, window or filter the
                    // command carries, as this stub ignores those parameters, while a real scan
                    // follows them and the advertiser's own interval.
                    advertising = new Timer(_ => Advertise(), null, 0, 100);
                    break;
                case MessageId.GAPM_CANCEL_CMD:
                    if (StopAdvertising())
                        Send(MessageId.GAPM_CMP_EVT, TaskType.TASK_ID_GAPM, 0, (byte)GapmOperationFlags.GAPM_SCAN_ACTIVE, StatusCanceled);
                    else if (connecting)
                        Send(MessageId.GAPM_CMP_EVT, TaskType.TASK_ID_GAPM, 0, (byte)GapmOperationFlags.GAPM_CONNECTION_DIRECT, StatusCanceled);
                    else
                        Send(MessageId.GAPM_CMP_EVT, TaskType.TASK_ID_GAPM, 0, p[0], StatusCommandDisallowed);
                    connecting = false;
                    break;
                case MessageId.GAPM_START_CONNECTION_CMD:
                    // The connection is made when the peer is the advertising peripheral; else it waits until cancelled
                    connecting = true;
                    if (peripheral.Connected || !p.Skip(21).Take(6).SequenceEqual(peripheral.Address) || p[27] != peripheral.AddressType)
                        break;
                    connecting = false;
                    peripheral.Connect();
                    Send(MessageId.GAPC_CONNECTION_REQ_IND, TaskType.TASK_ID_GAPC, 0,
                        new DataBlock { (ushort)0, Word(p, 10), Word(p, 12), Word(p, 14), 0, peripheral.AddressType, peripheral.Address }.ToArray());
                    break;
                case MessageId.GAPC_CONNECTION_CFM:
                    Send(MessageId.GAPM_CMP_EVT, TaskType.TASK_ID_GAPM, 0, (byte)GapmOperationFlags.GAPM_CONNECTION_DIRECT, StatusOk);
                    Send(MessageId.GAPC_PARAM_UPDATE_REQ_IND, TaskType.TASK_ID_GAPC, 0, new DataBlock { peripheral.PreferredParameters }.ToArray());
                    break;
                case MessageId.GAPC_PARAM_UPDATE_CFM:
                    if (p[0] == 1)
                        Send(MessageId.GAPC_PARAM_UPDATED_IND, TaskType.TASK_ID_GAPC, 0, new DataBlock { peripheral.PreferredParameters.Skip(1).ToArray() }.ToArray());
                    break;
                case MessageId.GAPC_DISCONNECT_CMD:
                    Disconnect(0x16);
                    if (Fota.ReceivedImage != null)
                    {
                        peripheral.Apply(Fota.ReceivedImage);
                        NewFotaTarget();
                    }
                    break;
                case MessageId.GAPC_GET_INFO_CMD:
                    if (p[0] == (byte)GapcOperation.GAPC_GET_CON_RSSI)
                        Send(MessageId.GAPC_CON_RSSI_IND, TaskType.TASK_ID_GAPC, 0, (byte)peripheral.Rssi);
                    Send(MessageId.GAPC_CMP_EVT, TaskType.TASK_ID_GAPC, 0, p[0], StatusOk);
                    break;
                case MessageId.GAPC_PARAM_UPDATE_CMD:
                    // The peripheral takes the highest interval asked for
                    Send(MessageId.GAPC_PARAM_UPDATED_IND, TaskType.TASK_ID_GAPC, 0, p.Skip(4).Take(6).ToArray());
                    Send(MessageId.GAPC_CMP_EVT, TaskType.TASK_ID_GAPC, 0, p[0], StatusOk);
                    break;
                case MessageId.GAPC_SET_PHY_CMD:
                    Send(MessageId.GAPC_LE_PHY_IND, TaskType.TASK_ID_GAPC, 0, p[1], p[2]);
                    Send(MessageId.GAPC_CMP_EVT, TaskType.TASK_ID_GAPC, 0, p[0], StatusOk);
                    break;
                case MessageId.GAPC_SET_LE_PKT_SIZE_CMD:
                    // The peripheral receives up to 251 octets
                    Send(MessageId.GAPC_LE_PKT_SIZE_IND, TaskType.TASK_ID_GAPC, 0, new DataBlock { Word(p, 2), Word(p, 4), (ushort)251, (ushort)2120 }.ToArray());
                    Send(MessageId.GAPC_CMP_EVT, TaskType.TASK_ID_GAPC, 0, p[0], StatusOk);
                    break;
                case MessageId.GAPC_BOND_CMD:
                    Bond(p);
                    break;
                case MessageId.GAPC_BOND_CFM:
                    if (p[0] == (byte)GapcBond.GAPC_TK_EXCH && pairing != null)
                        Pair(p[1] == 1 && p.Skip(2).Take(16).SequenceEqual(pairing));
                    else if (p[0] == (byte)GapcBond.GAPC_NC_EXCH && pairing != null)
                        Pair(p[1] == 1);
                    break;
                case MessageId.GAPC_ENCRYPT_CMD:
                    if (peripheral.Ltk != null && p.Skip(2).Take(16).SequenceEqual(peripheral.Ltk) && p.Skip(18).Take(2).SequenceEqual(peripheral.Ediv) && p.Skip(20).Take(8).SequenceEqual(peripheral.Rand))
                    {
                        Send(MessageId.GAPC_ENCRYPT_IND, TaskType.TASK_ID_GAPC, 0, peripheral.Auth);
                        Send(MessageId.GAPC_CMP_EVT, TaskType.TASK_ID_GAPC, 0, p[0], StatusOk);
                    }
                    else
                        Send(MessageId.GAPC_CMP_EVT, TaskType.TASK_ID_GAPC, 0, p[0], (byte)HostStackErrorCode.LL_ERR_PIN_MISSING);
                    break;
                case MessageId.GATTC_EXC_MTU_CMD:
                    Send(MessageId.GATTC_MTU_CHANGED_IND, TaskType.TASK_ID_GATTC, 0, new DataBlock { Math.Min((ushort)247, peripheral.Mtu), Word(p, 2) }.ToArray());
                    Send(MessageId.GATTC_CMP_EVT, TaskType.TASK_ID_GATTC, 0, p[0], StatusOk, p[2], p[3]);
                    break;
                case MessageId.GATTC_DISC_CMD:
                    Discover(p[0], Word(p, 4), Word(p, 6));
                    Send(MessageId.GATTC_CMP_EVT, TaskType.TASK_ID_GATTC, 0, p[0], StatusOk, p[2], p[3]);
                    break;
                case MessageId.GATTC_READ_CMD:
                    var read = peripheral.Find(Word(p, 4));
                    if (read != null)
                        Send(MessageId.GATTC_READ_IND, TaskType.TASK_ID_GATTC, 0, new DataBlock { read.Handle, (ushort)0, (ushort)read.Value.Length, read.Value }.ToArray());
                    Send(MessageId.GATTC_CMP_EVT, TaskType.TASK_ID_GATTC, 0, p[0], read != null ? StatusOk : (byte)HostStackErrorCode.ATT_ERR_INVALID_HANDLE, p[2], p[3]);
                    break;
                case MessageId.GATTC_WRITE_CMD:
                    var written = peripheral.Find(Word(p, 4));
                    if (written != null)
                        written.Value = p.Skip(12).Take(Word(p, 8)).ToArray();
                    Send(MessageId.GATTC_CMP_EVT, TaskType.TASK_ID_GATTC, 0, p[0], written != null ? StatusOk : (byte)HostStackErrorCode.ATT_ERR_INVALID_HANDLE, p[2], p[3]);
                    if (written == peripheral.FotaData)
                        Fota.Write(written.Value);
                    else if (written == peripheral.FotaEnter && written.Value.SequenceEqual(new byte[] { 1 }))
                    {
                        Disconnect((byte)DisconnectionReason.CO_ERROR_REMOTE_USER_TERM_CON);
                        peripheral.EnterBootloader();
                    }
                    else if (written != null && written.Properties != 0)
                        Written(written);
                    break;
                case MessageId.GATTC_EVENT_CFM:
                    IndicationsConfirmed++;
                    // The next indication waits for the confirmation of the one before
                    if (indications.Count > 0)
                        indications.Dequeue();
                    if (indications.Count > 0)
                        Send(MessageId.GATTC_EVENT_REQ_IND, TaskType.TASK_ID_GATTC, 0, indications.Peek());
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

        /// <summary>
        /// The receiving side of a firmware update.
        /// </summary>
        public FotaTarget Fota { get; private set; }

        private void NewFotaTarget()
        {
            Fota = new FotaTarget(SimulatedPeripheral.DeviceId, data =>
                Send(MessageId.GATTC_EVENT_IND, TaskType.TASK_ID_GATTC, 0,
                    new DataBlock { (byte)GattcOperation.GATTC_NOTIFY, 0, (ushort)data.Length, Peripheral.FotaData.Handle, data }.ToArray()));
        }

        /// <summary>
        /// The peripheral drops the connection, e.g. out of range.
        /// </summary>
        public void Disconnect(byte reason = 0x08)
        {
            if (!Peripheral.Connected)
                return;
            Peripheral.Connected = false;
            pairing = null;
            indications.Clear();
            Send(MessageId.GAPC_DISCONNECT_IND, TaskType.TASK_ID_GAPC, 0, 0, 0, reason);
        }

        private void Discover(byte operation, int start, int end)
        {
            var range = Peripheral.Attributes.Where(attribute => attribute.Handle >= start && attribute.Handle <= end).ToList();
            foreach (var attribute in range)
            {
                bool isService = attribute.Service == attribute;
                bool isDeclaration = attribute.Type.SequenceEqual(SimulatedPeripheral.Uuid16(0x2803));
                if (operation == (byte)GattcOperation.GATTC_DISC_ALL_SVC && isService)
                    Send(MessageId.GATTC_DISC_SVC_IND, TaskType.TASK_ID_GATTC, 0,
                        new DataBlock { attribute.Handle, Peripheral.EndHandle(attribute), (byte)attribute.Value.Length, attribute.Value }.ToArray());
                else if (operation == (byte)GattcOperation.GATTC_DISC_ALL_CHAR && isDeclaration)
                    Send(MessageId.GATTC_DISC_CHAR_IND, TaskType.TASK_ID_GATTC, 0,
                        new DataBlock { attribute.Handle, attribute.Value.Skip(1).Take(2).ToArray(), attribute.Value[0], (byte)(attribute.Value.Length - 3), attribute.Value.Skip(3).ToArray() }.ToArray());
                else if (operation == (byte)GattcOperation.GATTC_DISC_DESC_CHAR)
                    Send(MessageId.GATTC_DISC_CHAR_DESC_IND, TaskType.TASK_ID_GATTC, 0,
                        new DataBlock { attribute.Handle, (byte)attribute.Type.Length, attribute.Type }.ToArray());
            }
        }

        /// <summary>
        /// A value written to a characteristic is sent back on each characteristic whose notifications or indications are on.
        /// </summary>
        private void Written(GattAttribute characteristic)
        {
            foreach (var value in Peripheral.Attributes.Where(attribute => attribute.Properties != 0))
            {
                var configuration = Peripheral.Configuration(value);
                if (configuration == null || configuration.Value[0] == 0)
                    continue;
                bool indicate = (configuration.Value[0] & 0x02) != 0;
                byte[] parameters = new DataBlock { (byte)(indicate ? GattcOperation.GATTC_INDICATE : GattcOperation.GATTC_NOTIFY), 0, (ushort)characteristic.Value.Length, value.Handle, characteristic.Value }.ToArray();
                if (!indicate)
                    Send(MessageId.GATTC_EVENT_IND, TaskType.TASK_ID_GATTC, 0, parameters);
                else
                {
                    indications.Enqueue(parameters);
                    if (indications.Count == 1)
                        Send(MessageId.GATTC_EVENT_REQ_IND, TaskType.TASK_ID_GATTC, 0, parameters);
                }
            }
        }

        /// <summary>
        /// Pairing as a peripheral with a display and yes/no that asks for MITM protection: with LESC, a central with
        /// a display and yes/no compares the number both display (the peripheral's user confirms); else a central
        /// with a keyboard enters the passkey the peripheral displays; any other pairs without (just works).
        /// </summary>
        private void Bond(byte[] p)
        {
            bondRequest = p;
            var ioCapabilities = (GapIoCap)p[1];
            bool numericComparison = (p[3] & (byte)GapAuth.GAP_AUTH_REQ_SEC_CON_NO_MITM_NO_BOND) != 0 &&
                (ioCapabilities == GapIoCap.GAP_IO_CAP_DISPLAY_YES_NO || ioCapabilities == GapIoCap.GAP_IO_CAP_KB_DISPLAY);
            if (!numericComparison && ioCapabilities != GapIoCap.GAP_IO_CAP_KB_ONLY && ioCapabilities != GapIoCap.GAP_IO_CAP_KB_DISPLAY)
            {
                Pair(true);
                return;
            }
            // The number for numeric comparison is a random value sent straight to the host in
            // this stub; in LE Secure Connections both devices compute it from the exchanged
            // public keys and nonces, so it cannot be chosen by one side.
            uint passkey = (uint)Random.Shared.Next(1000000);
            pairing = BitConverter.GetBytes(passkey).Concat(new byte[12]).ToArray();
            Display($"Passkey: {passkey:D6}");
            if (numericComparison)
                Send(MessageId.GAPC_BOND_REQ_IND, TaskType.TASK_ID_GAPC, 0, pairing.Take(4).Prepend((byte)GapcBond.GAPC_NC_EXCH).ToArray());
            else
                Send(MessageId.GAPC_BOND_REQ_IND, TaskType.TASK_ID_GAPC, 0, (byte)GapcBond.GAPC_TK_EXCH, (byte)GapTkType.GAP_TK_KEY_ENTRY);
        }

        /// <summary>
        /// Ends the pairing: on success the peripheral distributes its keys when bonding was asked for.
        /// </summary>
        private void Pair(bool confirmed)
        {
            var peripheral = Peripheral;
            bool mitm = pairing != null;
            pairing = null;
            if (!confirmed)
            {
                SendBondIndication(GapcBond.GAPC_PAIRING_FAILED, (byte)HostStackErrorCode.SMP_ERROR_REM_CONF_VAL_FAILED);
                Send(MessageId.GAPC_CMP_EVT, TaskType.TASK_ID_GAPC, 0, (byte)GapcOperation.GAPC_BOND, (byte)HostStackErrorCode.SMP_ERROR_REM_CONF_VAL_FAILED);
                return;
            }
            byte auth = (byte)((bondRequest[3] & (byte)GapAuth.GAP_AUTH_REQ_NO_MITM_BOND) | (mitm ? (byte)GapAuth.GAP_AUTH_REQ_MITM_NO_BOND : 0));
            if ((auth & (byte)GapAuth.GAP_AUTH_REQ_NO_MITM_BOND) != 0)
            {
                // The distributed keys are fresh random bytes, unrelated to the pairing; under LE
                // Secure Connections the LTK is derived from the Diffie-Hellman key with EDIV and
                // Rand set to zero, unlike here, where all three are random whatever pairing
                // method was used.
                peripheral.Ltk = RandomBytes(16);
                peripheral.Ediv = RandomBytes(2);
                peripheral.Rand = RandomBytes(8);
                peripheral.Auth = auth;
                SendBondIndication(GapcBond.GAPC_LTK_EXCH, peripheral.Ltk.Concat(peripheral.Ediv).Concat(peripheral.Rand).Append((byte)16).ToArray());
                SendBondIndication(GapcBond.GAPC_IRK_EXCH, RandomBytes(16).Concat(peripheral.Address).Append(peripheral.AddressType).ToArray());
            }
            SendBondIndication(GapcBond.GAPC_PAIRING_SUCCEED, auth, (byte)((auth & (byte)GapAuth.GAP_AUTH_REQ_NO_MITM_BOND) != 0 ? 1 : 0));
            Send(MessageId.GAPC_CMP_EVT, TaskType.TASK_ID_GAPC, 0, (byte)GapcOperation.GAPC_BOND, StatusOk);
        }

        private void SendBondIndication(GapcBond info, params byte[] data)
        {
            var parameters = new byte[30];
            parameters[0] = (byte)info;
            data.CopyTo(parameters, 2);
            Send(MessageId.GAPC_BOND_IND, TaskType.TASK_ID_GAPC, 0, parameters);
        }

        private static byte[] RandomBytes(int count)
        {
            var bytes = new byte[count];
            Random.Shared.NextBytes(bytes);
            return bytes;
        }

        private void Advertise()
        {
            if (Peripheral.Connected)
                return;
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
            // The RSSI is the fixed value the peripheral holds, so every report carries the same
            // number, unlike a real radio, which measures signal strength for each received
            // packet.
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
