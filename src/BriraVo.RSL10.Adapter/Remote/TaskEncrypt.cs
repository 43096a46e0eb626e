/*
 * Secures an existing connection to a peripheral, either by encrypting with a stored bond's LTK or
 * by running a new pairing. Start resets per-run state, snapshots the bond list, subscribes to the
 * dongle's frames and sends either the encrypt or the bond command. The frame handler filters
 * frames by connection handle, answers passkey and key requests, and records keys and the outcome
 * in ResultCode and Auth. The GAPC completion event for a bond or encrypt operation ends the task.
 * OnCompleted signals passkey completion and stores a new bond when the needed keys arrived, and
 * Cleanup unsubscribes from the dongle.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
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
    /// Task for bonding or encrypting.
    /// </summary>
    internal class TaskEncrypt : TaskPeripheral
    {
        /// <summary>
        /// Copy of the bond manager's list taken in Start; both FindBonding overloads search this
        /// snapshot rather than the live list.
        /// </summary>
        private IBond[] bondList;
        private IBond bond;
        /// <summary>
        /// Set whenever a passkey display, comparison or entry event is raised on the peripheral,
        /// so OnCompleted knows to signal that the passkey interaction has ended.
        /// </summary>
        private bool passkeyOperation;
        /// <summary>
        /// Keys delivered by the stack through GAPC_BOND_IND during this run. The LTK and CSRK are
        /// handed back when the stack later requests them, and the LTK plus IRK are required before
        /// a bond is stored.
        /// </summary>
        private GapcLtk gapcLtk;
        private GapcIrk gapcIrk;
        private GapSecKey gapcCsrk;

        /// <summary>
        /// True if bonding should be made persistent, false if only directly encrypted.
        /// </summary>
        public bool Bonding
        {
            get;
            private set;
        }

        /// <summary>
        /// The result of the authentication phase.
        /// </summary>
        public GapAuth Auth
        {
            get;
            private set;
        }

        /// <summary>
        /// Connection index captured in Start. It filters incoming GAPC/GATTC frames and, truncated
        /// to a byte, addresses the GAPC task instance of every outgoing frame.
        /// </summary>
        private ushort ConnectionHandle
        {
            set;
            get;
        }

        /// <summary>
        /// Null until the stack reports an outcome. If a bond or encrypt completion event arrives
        /// while it is still null, the run is treated as a timeout.
        /// </summary>
        private HostStackErrorCode? ResultCode
        {
            set;
            get;
        }

        /// <summary>
        /// Timeout and cancellation are handled by the base task; this constructor only records
        /// whether a persistent bond is wanted.
        /// </summary>
        internal TaskEncrypt(Central central, Peripheral peripheral, bool bonding, int timeout, CancellationToken cancellationToken)
            : base(central, peripheral, timeout, cancellationToken)
        {
            Bonding = bonding;
        }

        /// <summary>
        /// Runs for every dongle frame between the subscription in Start and Cleanup. Each case
        /// throws if the frame's parameter object is not the type its message id implies.
        /// </summary>
        private void ProtocolHandlerOnFrameReceived(object sender, FrameReceivedEventArgs args)
        {
            // If frame is directed to a connection task, ignore if connection index is different.
            if (args.Frame.SourceTask.Type == TaskType.TASK_ID_GAPC || args.Frame.SourceTask.Type == TaskType.TASK_ID_GATTC)
            {
                // Only frames from GAPC or GATTC tasks are filtered by instance; frames from other
                // task types reach the switch unfiltered.
                if (args.Frame.SourceTask.Instance != ConnectionHandle)
                {
                    return;
                }
            }

            switch (args.Frame.Id)
            {
                // A matching disconnect ends the task with Disconnected, whatever ResultCode holds
                // at that point.
                case MessageId.GAPC_DISCONNECT_IND:
                    GapcDisconnectInd gapcDisconnectInd = args.Frame.ParameterObject as GapcDisconnectInd;

                    if (gapcDisconnectInd == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }

                    // If this is for us.
                    if (gapcDisconnectInd.Conhdl == ConnectionHandle)
                    {
                        Completed(LibraryResults.Disconnected);
                    }

                    break;

                case MessageId.GAPC_BOND_REQ_IND:
                    GapcBondReqInd gapcBondReqInd = args.Frame.ParameterObject as GapcBondReqInd;

                    if (gapcBondReqInd == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }

                    switch (gapcBondReqInd.Request)
                    {
                        // These requests are only logged; no confirmation is sent for them here.
                        case GapcBond.GAPC_PAIRING_REQ:
                        case GapcBond.GAPC_PAIRING_RSP:
                        case GapcBond.GAPC_PAIRING_SUCCEED:
                        case GapcBond.GAPC_PAIRING_FAILED:
                        case GapcBond.GAPC_IRK_EXCH:
                        case GapcBond.GAPC_REPEATED_ATTEMPT:
                        case GapcBond.GAPC_OOB_EXCH:
                            Log.Debug(string.Format("GAPC_BOND_REQ_IND (Request:{0})", gapcBondReqInd.Request));
                            break;

                        // Numeric comparison: the first four bytes of NcData are read
                        // little-endian and shown as a decimal string. For example, bytes 40 E2 01
                        // 00 give 0x0001E240, which is 123456. matchRequest is true, so the value
                        // is offered for confirmation, and no GAPC_BOND_CFM is sent from this
                        // branch.
                        case GapcBond.GAPC_NC_EXCH:
                            Log.Debug(string.Format("Peripheral numeric code display request (Connection:0x{0:X2})", args.Frame.SourceTask.Instance));

                            uint passkeyUint32 = BufferAccess.ReadUInt32LittleEndian(gapcBondReqInd.Data.NcData.ArrayInst, 0);
                            string passkeyString = passkeyUint32.ToString();

                            passkeyOperation = true;
                            Peripheral.TriggerOnAuthenticationPasskeyDisplay(passkeyString, matchRequest: true);
                            break;

                        case GapcBond.GAPC_TK_EXCH:
                            switch (gapcBondReqInd.Data.TkType)
                            {
                                // Only a warning is logged and no confirmation is sent, so OOB
                                // pairing is not answered.
                                case GapTkType.GAP_TK_OOB:
                                    Log.Warn("OOB TK requested, but OOB not supported by BleLibrary");
                                    break;

                                // The local side chooses the passkey. Four random bytes are read
                                // as a uint and taken modulo 1,000,000, then padded to six digits,
                                // so 42 becomes "000042". The same string is displayed and also
                                // converted into the TK that is confirmed right away.
                                case GapTkType.GAP_TK_DISPLAY:
                                    Log.Debug(string.Format("Peripheral passkey display request (Connection:0x{0:X2})", args.Frame.SourceTask.Instance));

                                    byte[] randomBytes = new byte[4];
                                    using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                                    {
                                        rng.GetBytes(randomBytes);
                                    }
                                    uint passkey = BitConverter.ToUInt32(randomBytes, 0) % 1000000;
                                    string displayPasskey = passkey.ToString("D6");

                                    passkeyOperation = true;
                                    Peripheral.TriggerOnAuthenticationPasskeyDisplay(displayPasskey, matchRequest: false);

                                    // Send confirmation.
                                    Central.Dongle.TransmitFrame(new Frame(
                                        MessageId.GAPC_BOND_CFM,
                                        new TaskId(TaskType.TASK_ID_APP),
                                        new TaskId(TaskType.TASK_ID_GAPC, (byte)ConnectionHandle),
                                        new GapcBondCfm(
                                            gapcBondReqInd.Request,
                                            accept: 1,
                                            new GapcBondCfmData(
                                                new GapSecKey(Converter.BuildTkFromPasskey(displayPasskey))))));
                                    break;

                                // The passkey has to be entered by the user, so only the entry
                                // event is raised; no confirmation is sent from this branch.
                                case GapTkType.GAP_TK_KEY_ENTRY:
                                    Log.Debug(string.Format("Peripheral passkey entry request (Connection:0x{0:X2})", args.Frame.SourceTask.Instance));
                                    passkeyOperation = true;
                                    Peripheral.TriggerOnAuthenticationPasskeyEntry();
                                    break;
                            }

                            break;

                        // The stack asks for the local LTK. It is answered only if an LTK was
                        // already received through GAPC_BOND_IND in this run; otherwise the
                        // request is logged and left unanswered.
                        case GapcBond.GAPC_LTK_EXCH:
                            if (gapcLtk != null)
                            {
                                Central.Dongle.TransmitFrame(new Frame(
                                    MessageId.GAPC_BOND_CFM,
                                    new TaskId(TaskType.TASK_ID_APP),
                                    new TaskId(TaskType.TASK_ID_GAPC, (byte)ConnectionHandle),
                                    new GapcBondCfm(
                                        gapcBondReqInd.Request,
                                        accept: 1,
                                        new GapcBondCfmData(gapcLtk))));
                            }
                            else
                            {
                                Log.Warn("Unexpected LTK request");
                            }
                            break;

                        // Same pattern as the LTK request: the CSRK is answered only if one was
                        // received earlier in this run.
                        case GapcBond.GAPC_CSRK_EXCH:
                            if (gapcCsrk != null)
                            {
                                Central.Dongle.TransmitFrame(new Frame(
                                    MessageId.GAPC_BOND_CFM,
                                    new TaskId(TaskType.TASK_ID_APP),
                                    new TaskId(TaskType.TASK_ID_GAPC, (byte)ConnectionHandle),
                                    new GapcBondCfm(
                                        gapcBondReqInd.Request,
                                        accept: 1,
                                        new GapcBondCfmData(gapcCsrk))));
                            }
                            else
                            {
                                Log.Warn("Unexpected CSRK request");
                            }
                            break;

                        // Any other request kind makes the handler throw.
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    break;

                // Bond indications only collect keys and the outcome; the task is not completed
                // until GAPC_CMP_EVT arrives.
                case MessageId.GAPC_BOND_IND:
                    GapcBondInd gapcBondInd = args.Frame.ParameterObject as GapcBondInd;

                    if (gapcBondInd == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }

                    switch (gapcBondInd.Info)
                    {
                        case GapcBond.GAPC_PAIRING_REQ:
                        case GapcBond.GAPC_PAIRING_RSP:
                        case GapcBond.GAPC_TK_EXCH:
                        case GapcBond.GAPC_REPEATED_ATTEMPT:
                        case GapcBond.GAPC_OOB_EXCH:
                        case GapcBond.GAPC_NC_EXCH:
                            Log.Debug(string.Format("GAPC_BOND_IND (Info:{0})", gapcBondInd.Info));
                            break;

                        case GapcBond.GAPC_LTK_EXCH:
                            gapcLtk = gapcBondInd.Data.Ltk;
                            break;

                        case GapcBond.GAPC_IRK_EXCH:
                            gapcIrk = gapcBondInd.Data.Irk;
                            break;

                        case GapcBond.GAPC_CSRK_EXCH:
                            gapcCsrk = gapcBondInd.Data.Csrk;
                            break;

                        // On success, ResultCode is marked as no error and the negotiated
                        // authentication level is kept for OnCompleted's bond-storage check.
                        case GapcBond.GAPC_PAIRING_SUCCEED:
                            ResultCode = HostStackErrorCode.GAP_ERR_NO_ERROR;
                            Auth = gapcBondInd.Data.Auth.Info;
                            Log.Debug(string.Format("GAPC_BOND_IND (Info:{0} Auth:{1} LTK Present:{2})", gapcBondInd.Info, gapcBondInd.Data.Auth.Info, gapcBondInd.Data.Auth.LtkPresent));
                            break;

                        // The stack's failure reason becomes ResultCode and is mapped to a
                        // BleResult when the completion event arrives.
                        case GapcBond.GAPC_PAIRING_FAILED:
                            ResultCode = gapcBondInd.Data.Reason;
                            Log.Debug(string.Format("GAPC_BOND_IND (Info:{0} Reason:{1})", gapcBondInd.Info, gapcBondInd.Data.Reason));
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    break;

                // Reached on the stored-bond path. The reported authentication level replaces Auth
                // and the result is marked successful.
                case MessageId.GAPC_ENCRYPT_IND:
                    GapcEncryptInd gapcEncryptInd = args.Frame.ParameterObject as GapcEncryptInd;

                    if (gapcEncryptInd == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }

                    Log.Debug(string.Format("Encrypted connection (Connection:0x{0:X2} Auth:{1})", args.Frame.SourceTask.Instance, gapcEncryptInd.Auth));

                    Auth = gapcEncryptInd.Auth;
                    ResultCode = HostStackErrorCode.GAP_ERR_NO_ERROR;
                    break;

                // Only completions of GAPC_BOND or GAPC_ENCRYPT end the task; other operations are
                // ignored. The outcome comes from ResultCode as set by earlier indications, and
                // the event's own status is not read.
                case MessageId.GAPC_CMP_EVT:
                    GapcCmpEvt gapcCmpEvt = args.Frame.ParameterObject as GapcCmpEvt;

                    if (gapcCmpEvt == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }

                    switch (gapcCmpEvt.Operation)
                    {
                        case GapcOperation.GAPC_BOND:
                        case GapcOperation.GAPC_ENCRYPT:
                            // No ble or host stack error code was received, so the operation just timed out.
                            // Therefore, set the timeout error code.
                            if (!ResultCode.HasValue)
                            {
                                ResultCode = HostStackErrorCode.GAP_ERR_TIMEOUT;
                            }
                            // The cast is valid because ResultCode was given a value just above if
                            // it had none.
                            Completed(Local.Central.HostStackResultToBleResult((HostStackErrorCode)ResultCode));
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Per-run state is cleared first so keys, results and passkey flags from an earlier run
        /// cannot affect this one.
        /// </summary>
        protected override void Start()
        {
            ResultCode = null;
            gapcLtk = null;
            gapcIrk = null;
            gapcCsrk = null;
            passkeyOperation = false;

            bondList = Central.BondManager.BondList.ToArray();
            bond = null;

            // A disconnected peripheral completes at once, before any subscription or command is
            // made.
            if (!Peripheral.IsConnected)
            {
                Completed(BleResult.DeviceNotConnected);
                return;
            }

            // The handle must be set before subscribing, because the frame filter compares against
            // it.
            ConnectionHandle = Peripheral.ConnectionHandle;

            // The subscription precedes the command, so any reply the stack sends is seen by the
            // handler.
            Central.Dongle.FrameReceived += ProtocolHandlerOnFrameReceived;

            // Whether the peripheral already has a bond decides between the encrypt path and the
            // pairing path.
            bond = Peripheral.Bond;

            if (bond != null)
            {
                Log.Debug("Bonding information for this device available -> start encryption");
                SendEncryptCmd();
            }
            else
            {
                Log.Debug("No bonding information found for this device -> start bonding");
                SendBondCmd();
            }
        }

        /// <summary>
        /// Returns true for service discovery, another encrypt, GATT read or GATT write, and false
        /// otherwise. The exact type comparison means subclasses of these types do not match.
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

        private void SendBondCmd()
        {
            // The auth byte is built from the security manager's settings. The bonding bit is set
            // only if bonding is both supported and requested. With bonding, MITM and LESC all
            // enabled, the value is 0x01 | 0x04 | 0x08 = 0x0D.
            var rslIoCaps = Converter.ConvertIoCapabilities(Peripheral.MyCentral.SecurityManager.IoCapabilities);
            byte authVal = 0;
            if (Peripheral.MyCentral.SecurityManager.BondingSupported && Bonding)
            {
                authVal |= 0x01; // Bonding
            }

            if(Peripheral.MyCentral.SecurityManager.Mitm)
            {
                authVal |= (0x01 << 2); // MITM
            }

            if (Peripheral.MyCentral.SecurityManager.Lesc)
            {
                authVal |= (0x01 << 3); // SC
            }
            var rslAuthReqs = (GapAuth)authVal;

            // Sends a pairing request with no OOB data, a key size of up to 16 bytes, and a
            // request that both sides distribute encryption, identity and link keys.
            Central.Dongle.TransmitFrame(new Frame(
                MessageId.GAPC_BOND_CMD,
                new TaskId(TaskType.TASK_ID_APP),
                new TaskId(TaskType.TASK_ID_GAPC, (byte)ConnectionHandle),
                new GapcBondCmd(
                    GapcOperation.GAPC_BOND,
                    new GapcPairing(
                        rslIoCaps,
                        GapOob.GAP_OOB_AUTH_DATA_NOT_PRESENT, // No out-of-band key present
                        rslAuthReqs,
                        16, // Max encryption key size
                        GapKdist.GAP_KDIST_ENCKEY | GapKdist.GAP_KDIST_IDKEY | GapKdist.GAP_KDIST_LINKKEY, // Initiator/requester key distribution
                        GapKdist.GAP_KDIST_ENCKEY | GapKdist.GAP_KDIST_IDKEY | GapKdist.GAP_KDIST_LINKKEY, // Responder/acceptor key distribution
                        GapSecReq.GAP_NO_SEC))));
        }

        /// <summary>
        /// Uses the LTK of the bond found in Start, cast to the concrete Bond; it is only called
        /// when Peripheral.Bond is non-null.
        /// </summary>
        private void SendEncryptCmd()
        {
            Central.Dongle.TransmitFrame(new Frame(
                MessageId.GAPC_ENCRYPT_CMD,
                new TaskId(TaskType.TASK_ID_APP),
                new TaskId(TaskType.TASK_ID_GAPC, (byte)ConnectionHandle),
                new GapcEncryptCmd(
                    GapcOperation.GAPC_ENCRYPT,
                    ((Bond)bond).Ltk)));
        }

        /// <summary>
        /// Linear search of the snapshot that compares IRK bytes; returns the first match, or null
        /// if none matches.
        /// </summary>
        private Bond FindBonding(GapSecKey irk)
        {
            foreach (IBond iBond in bondList)
            {
                if (((Bond)iBond).Irk.Irk.ArrayInst.SequenceEqual(irk.ArrayInst))
                {
                    return (Bond)iBond;
                }
            }

            return null;
        }

        /// <summary>
        /// A match requires both the address type and the address bytes to be equal; returns the
        /// first match, or null if none matches.
        /// </summary>
        private Bond FindBonding(GapBdaddr bdaddr)
        {
            foreach (IBond iBond in bondList)
            {
                if ((((Bond)iBond).Irk.Addr.AddrType == bdaddr.AddrType) &&
                    (((Bond)iBond).Irk.Addr.Addr.ArrayInst.SequenceEqual(bdaddr.Addr.ArrayInst)))
                {
                    return (Bond)iBond;
                }
            }

            return null;
        }

        /// <summary>
        /// Passkey completion is signalled first, on success and on failure alike. A bond is stored
        /// only on success, when Auth contains every bit of GAP_AUTH_REQ_NO_MITM_BOND and both an
        /// IRK and an LTK arrived in this run.
        /// </summary>
        protected override void OnCompleted(BleResult result)
        {
            if (passkeyOperation)
            {
                Peripheral.TriggerOnAuthenticationPasskeyComplete();
            }

            if (result == BleResult.Success)
            {
                if (((Auth & GapAuth.GAP_AUTH_REQ_NO_MITM_BOND) == GapAuth.GAP_AUTH_REQ_NO_MITM_BOND) && 
                    (gapcIrk != null) && 
                    (gapcLtk != null))
                {
                    ((Local.BondManager)Central.BondManager).StoreBond(new Bond(Peripheral.Name, Auth, gapcIrk, gapcLtk));
                }

                Log.Debug(string.Format("Encrypted (Connection:0x{0:X2})", ConnectionHandle));
            }
            else
            {
                // Appends the host-stack code in parentheses when one was recorded, for example "
                // (GAP_ERR_TIMEOUT)" after a completion with no prior indication.
                Log.Error(string.Format("Encrypt failed (Connection:0x{0:X2} Result:{1}{2}", ConnectionHandle, result,
                    ResultCode.HasValue ? string.Format(" ({0})", ResultCode.Value) : ""));
            }
        }

        /// <summary>
        /// Unsubscribing before the base cleanup stops further frames from reaching the handler
        /// once the task has ended.
        /// </summary>
        protected override void Cleanup()
        {
            Central.Dongle.FrameReceived -= ProtocolHandlerOnFrameReceived;

            base.Cleanup();
        }

        /// <summary>
        /// Identifies the task in logs by the peripheral's extended address.
        /// </summary>
        public override string ToString()
        {
            return "Encrypt (Address:" + Peripheral.Address.ToExtendedString() + ")";
        }
    }
}
