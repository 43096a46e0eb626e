/*
 * Represents one remote BLE peripheral behind an RSL10 dongle and turns each PeripheralBase
 * operation into a task object that runs on the central's shared TaskController. The task started
 * and completed events update this object's state, connection handle, service list and link
 * properties. While a connection is being made or is open, the object also listens to raw dongle
 * frames, filtered by its connection handle, to track disconnects, parameter, data length, ATT MTU
 * and PHY changes. Bond manager events keep the bond record current, and Dispose removes every
 * subscription made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Local;
using Arendi.BleLibrary.Remote;
using Arendi.BleLibrary.Service;
using Arendi.BleLibrary.Utility;
using Arendi.DotNETLibrary.Log;
using Arendi.DotNETLibrary.Utility;
using BriraVo.RSL10.Adapter.Local;
using BriraVo.RSL10.Driver;
using BriraVo.RSL10.Driver.Ceva;

namespace BriraVo.RSL10.Adapter.Remote
{
    /// <summary>
    /// Peripheral bound to a Local.Central. Its operations block on the central's task controller,
    /// and its link properties change only through task completions and dongle indication frames.
    /// </summary>
    public class Peripheral : PeripheralBase
    {
        /// <summary>
        /// Stored by ResetPeripheralToDisconnected. Until a connect succeeds, frames from GAPC or
        /// GATTC tasks will not match this handle.
        /// </summary>
        private const ushort InvalidConnectionHandle = 0xFFFF;

        /// <summary>
        /// Cast of the base Central. The constructor only accepts a Local.Central, so the cast
        /// holds for this class.
        /// </summary>
        internal Local.Central MyCentral { get { return (Local.Central)Central; } }
        /// <summary>
        /// Shared by every peripheral of the central, which is why the task handlers below check
        /// which peripheral a task belongs to.
        /// </summary>
        internal TaskControllerParallel TaskController { get { return MyCentral.TaskController; } }
        /// <summary>
        /// Taken from TaskConnect on success. Outgoing frames use it, truncated to a byte, as the
        /// GAPC task instance, and incoming frames are filtered on it.
        /// </summary>
        internal UInt16 ConnectionHandle { get; private set; }

        #region Constructor, terminator
        /// <summary>
        /// The identifier UUID encodes the address type and the six address bytes in hex. For
        /// example, type 1 and bytes 01 02 03 04 05 06 give 00000000-0000-0000-0001-010203040506.
        /// </summary>
        internal Peripheral(Local.Central central, BluetoothAddress address, string name)
            : base(central, new Uuid(String.Format("00000000-0000-0000-00{0:X2}-{1:X2}{2:X2}{3:X2}{4:X2}{5:X2}{6:X2}", (byte)address.Type, address.Address[0], address.Address[1], address.Address[2], address.Address[3], address.Address[4], address.Address[5])), address, name, "BriraVo.RSL10.Adapter.Remote.Peripheral")
        {
            // Every bond change triggers a fresh search for this address, so the bond record
            // follows the bond manager.
            MyCentral.BondManager.BondAdded += BondManagerOnBondAdded;
            MyCentral.BondManager.BondRemoved += BondManagerOnBondRemoved;
            MyCentral.BondManager.BondUpdated += BondManagerOnBondUpdated;

            // Starts with unknown link properties and the minimum ATT MTU. After a disconnect, the
            // reset sets the MTU to 0 instead.
            OnParameterChanged(null);
            OnSecurityChanged(null);
            OnDataLengthChanged(null);
            OnPhyChanged(null);
            OnAttMtuChanged(PeripheralBase.AttMtuMinimum);
            // These events fire for the tasks of all peripherals, and the handlers filter them.
            TaskController.TaskStarted += TaskControllerOnTaskStarted;
            TaskController.TaskCompleted += TaskControllerOnTaskCompleted;

            // Picks up a bond that already exists for this address before any bond event arrives.
            UpdateBond(((Local.BondManager)MyCentral.BondManager).BondSearch(Address));
        }

        #endregion Constructor, terminator

        #region PeripheralBase implementation

        /// <summary>
        /// The state changes to Connecting and Connected through TaskControllerOnTaskStarted and
        /// TaskControllerOnTaskCompleted, not here.
        /// </summary>
        protected override void ConnectImpl(int timeout, CancellationToken cancellationToken)
        {
            TaskConnect taskConnect = new TaskConnect(MyCentral, this, timeout, cancellationToken);
            TaskController.Run(taskConnect, cancellationToken);
        }

        /// <summary>
        /// The final Disconnected state comes from the GAPC_DISCONNECT_IND frame, not from this
        /// task's completion.
        /// </summary>
        protected override void DisconnectImpl(int timeout, CancellationToken cancellationToken)
        {
            TaskDisconnect taskDisconnect = new TaskDisconnect(MyCentral, this, timeout, cancellationToken);
            TaskController.Run(taskDisconnect, cancellationToken);
        }

        /// <summary>
        /// Reads the task's Services after Run returns. The completion handler has already replaced
        /// the stored service list on success.
        /// </summary>
        protected override List<IService> DiscoverServicesImpl(int timeout, CancellationToken cancellationToken)
        {
            TaskDiscoverServices taskDiscoverServices = new TaskDiscoverServices(MyCentral, this, timeout, cancellationToken);
            TaskController.Run(taskDiscoverServices, cancellationToken);
            return new List<IService>(taskDiscoverServices.Services);
        }

        protected override int ReadRssiImpl(int timeout, CancellationToken cancellationToken)
        {
            TaskReadRssi taskReadRssi = new TaskReadRssi(MyCentral, this, timeout, cancellationToken);
            TaskController.Run(taskReadRssi, cancellationToken);
            return taskReadRssi.Rssi;
        }

        /// <summary>
        /// The resulting security level and the Encrypted event are produced in the task completed
        /// handler.
        /// </summary>
        protected override void EncryptImpl(bool bonding, int timeout, CancellationToken cancellationToken)
        {
            TaskEncrypt taskEncrypt = new TaskEncrypt(MyCentral, this, bonding, timeout, cancellationToken);
            TaskController.Run(taskEncrypt, cancellationToken);
        }

        protected override void UpdateParameterImpl(ParameterSet requestedParameter, int timeout, CancellationToken cancellationToken)
        {
            // Values are copied into a new ParameterSet as ushort fields. The task itself gets
            // CancellationToken.None, while Run receives the caller's token.
            TaskUpdateParameter taskUpdateParameter = new TaskUpdateParameter(MyCentral, this, new ParameterSet((ushort)requestedParameter.Interval, (ushort)requestedParameter.SlaveLatency, (ushort)requestedParameter.SupervisionTimeout), timeout, CancellationToken.None);
            TaskController.Run(taskUpdateParameter, cancellationToken);
        }

        protected override void UpdateDataLengthImpl(DataLengthSet requestedDataLength, int timeout, CancellationToken cancellationToken)
        {
            // Max RX is passed before max TX, and both are cast to ushort.
            TaskUpdateDataLength taskUpdateDataLength = new TaskUpdateDataLength(MyCentral, this, (ushort)requestedDataLength.MaxRxOctets, (ushort)requestedDataLength.MaxTxOctets, timeout, CancellationToken.None);
            TaskController.Run(taskUpdateDataLength, cancellationToken);
        }

        protected override void UpdatePhyImpl(PhySet requestedPhy, int timeout, CancellationToken cancellationToken)
        {
            TaskUpdatePhy taskUpdatePhy = new TaskUpdatePhy(MyCentral, this, requestedPhy, timeout, CancellationToken.None);
            TaskController.Run(taskUpdatePhy, cancellationToken);
        }

        /// <summary>
        /// clientRxMtu is ignored apart from the warning. The task always uses
        /// BleConfiguration.MaxAttMtu, and the returned value is whatever MTU the task reports.
        /// </summary>
        protected override int ExchangeAttMtuImpl(int clientRxMtu, int timeout, CancellationToken cancellationToken)
        {
            if (BleConfiguration.MaxAttMtu != clientRxMtu)
            {
                Log.Warn(@"The ATT MTU exchange will always use the preconfigured max ATT MTU value (see BleConfiguration.MaxAttMtu)");
            }

            TaskAttMtuExchange taskAttMtuExchange = new TaskAttMtuExchange(MyCentral, this, timeout, CancellationToken.None);
            TaskController.Run(taskAttMtuExchange, cancellationToken);
            return taskAttMtuExchange.Mtu;
        }

        protected override void AuthenticationPasskeyEntryReplyImpl(string passkey)
        {
            // A null passkey sends no bond confirmation frame at all. Only the log entry records
            // it.
            if (passkey == null)
            {
                Log.InfoFormat("No passkey has been entered");
                return;
            }

            // Confirms the TK exchange with the accept flag set to 1 and a TK built from the
            // passkey. The frame goes to the GAPC task instance of this connection.
            MyCentral.Dongle.TransmitFrame(new Frame(MessageId.GAPC_BOND_CFM, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GAPC, (byte)ConnectionHandle), new GapcBondCfm(GapcBond.GAPC_TK_EXCH, 1, new GapcBondCfmData(new GapSecKey(Converter.BuildTkFromPasskey(passkey))))));
        }

        protected override void AuthenticationDisplayMatchReplyImpl(bool match)
        {
            // Numeric comparison answer: the accept flag is 1 when the values match and 0
            // otherwise.
            MyCentral.Dongle.TransmitFrame(new Frame(MessageId.GAPC_BOND_CFM, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GAPC, (byte)ConnectionHandle), new GapcBondCfm(GapcBond.GAPC_NC_EXCH, (byte)(match ? 1 : 0), new GapcBondCfmData(new GapSecKey(new byte[16])))));
        }

        #endregion PeripheralBase implementation

        /// <summary>
        /// Frame handlers are removed first so that no indication can change properties during the
        /// reset. State is set to Disconnected last, so state listeners already see the cleared
        /// services, the invalid handle and the reset properties.
        /// </summary>
        private void ResetPeripheralToDisconnected()
        {
            DeregisterEventHandlers();
            ServiceListClear();
            ConnectionHandle = InvalidConnectionHandle;

            OnParameterChanged(null);
            OnSecurityChanged(null);
            OnDataLengthChanged(null);
            OnPhyChanged(null);
            OnAttMtuChanged(0);

            SetState(State.Disconnected);
        }

        /// <summary>
        /// Called when a connect task starts, so indications that arrive during the connection
        /// setup are handled.
        /// </summary>
        private void RegisterEventHandlers()
        {
            MyCentral.Dongle.FrameReceived += ProtocolHandlerOnFrameReceived;
        }

        /// <summary>
        /// Removing a delegate that is not subscribed does nothing, so calling this from both the
        /// reset and Dispose is harmless.
        /// </summary>
        private void DeregisterEventHandlers()
        {
            MyCentral.Dongle.FrameReceived -= ProtocolHandlerOnFrameReceived;
        }

        /// <summary>
        /// Only 1M and 2M map to a Phy. GAP_RATE_ANY and unknown values throw, and the exception
        /// propagates out of the frame handler.
        /// </summary>
        private Phy ConvertPhy(GapRate rate)
        {
            switch (rate)
            {
                case GapRate.GAP_RATE_ANY: throw new Exception("Phy ANY is not expected as phy");
                case GapRate.GAP_RATE_LE_1MBPS: return Arendi.BleLibrary.Remote.Phy.Le1M;
                case GapRate.GAP_RATE_LE_2MBPS: return Arendi.BleLibrary.Remote.Phy.Le2M;
                default: throw new ArgumentOutOfRangeException("rate", rate, null);
            }
        }


        #region Task Handlers

        private void TaskControllerOnTaskStarted(object sender, TaskStartedEventArgs e)
        {
            // A task that is not a TaskPeripheral passes this filter, but only TaskConnect and
            // TaskDisconnect lead to any action.
            TaskPeripheral taskPeripheral = e.Task as TaskPeripheral;
            if (taskPeripheral != null && taskPeripheral.Peripheral != this) return;

            if (e.Task is TaskConnect)
            {
                // Registration happens before Connecting so that no frame for the new link is
                // missed.
                RegisterEventHandlers();
                SetState(State.Connecting);
            }

            if (e.Task is TaskDisconnect)
            {
                // A disconnect on a peripheral that is already disconnected leaves the state as it
                // is.
                if (State != State.Disconnected)
                {
                    SetState(State.Disconnecting);
                }
            }
        }

        private void TaskControllerOnTaskCompleted(object sender, TaskCompletedEventArgs e)
        {
            TaskPeripheral taskPeripheral = e.Task as TaskPeripheral;
            if (taskPeripheral != null && taskPeripheral.Peripheral != this) return;

            TaskConnect taskConnect = e.Task as TaskConnect;
            if (taskConnect != null)
            {
                // On success the handle is stored first, then the link properties are set to the
                // connection defaults: security (1,1), 27-octet data length, LE 1M PHY and the
                // minimum MTU. Connected is set last.
                if (e.Result == BleResult.Success)
                {
                    ConnectionHandle = taskConnect.ConnectionHandle;

                    OnParameterChanged(taskConnect.Parameter);
                    OnSecurityChanged(new SecuritySet(1, 1));
                    OnDataLengthChanged(new DataLengthSet(27, 27));
                    OnPhyChanged(new PhySet(Arendi.BleLibrary.Remote.Phy.Le1M, Arendi.BleLibrary.Remote.Phy.Le1M));
                    OnAttMtuChanged(PeripheralBase.AttMtuMinimum);
                    SetState(State.Connected);
                }
                else if (e.Result == BleResult.AlreadyConnected)
                {
                    // Only the state changes. The handle and link properties keep their previous
                    // values.
                    Log.InfoFormat("The peripheral is already connected");
                    SetState(State.Connected);
                }
                else
                {
                    // The reset also removes the frame handler that was added when the task
                    // started.
                    Log.Error(string.Format("Connect failed (Result:{0})", e.Result));
                    ResetPeripheralToDisconnected();
                }
                // Connected is raised only on Success, after the state is Connected, so
                // AlreadyConnected raises no event.
                if (e.Result == BleResult.Success)
                {
                    OnConnected(this, new ConnectedEventArgs());
                }
                // Restart the scanning engine (if it's scanning).
                MyCentral.RecoverScan();
            }

            // Failures are only logged. The state stays as set by the start handler until a
            // disconnect indication arrives.
            TaskDisconnect taskDisconnect = e.Task as TaskDisconnect;
            if (taskDisconnect != null)
            {
                if (e.Result != BleResult.Success)
                {
                    Log.Error(string.Format("Disconnect failed (Result:{0})", e.Result));
                }
            }

            TaskDiscoverServices taskDiscoverServices = e.Task as TaskDiscoverServices;
            if (taskDiscoverServices != null)
            {
                if (e.Result == BleResult.Success)
                {
                    // The list is replaced only on success. A failed discovery keeps the previous
                    // services.
                    ServiceListClear();
                    ServiceListAdd(taskDiscoverServices.Services);
                }
            }

            TaskEncrypt taskEncrypt = e.Task as TaskEncrypt;
            if (taskEncrypt != null)
            {
                if (e.Result == BleResult.Success)
                {
                    // Security is recomputed from the task's Auth only on success, while Encrypted
                    // is raised for every result.
                    OnSecurityChanged(Converter.ConnectionSecurityFromAuth(true, taskEncrypt.Auth));
                }

                OnEncrypted(this, new EncryptedEventArgs(e.Result));
            }
        }
        #endregion

        /// <summary>
        /// Called by other adapter code so that authentication prompts are raised through the base
        /// class events of this peripheral.
        /// </summary>
        internal void TriggerOnAuthenticationPasskeyDisplay(string passkey, bool matchRequest)
        {
            OnAuthenticationPasskeyDisplay(this, new AuthenticationPasskeyDisplayEventArgs(passkey, matchRequest));
        }

        internal void TriggerOnAuthenticationPasskeyEntry()
        {
            OnAuthenticationPasskeyEntry(this, new AuthenticationPasskeyEntryEventArgs());
        }

        internal void TriggerOnAuthenticationPasskeyComplete()
        {
            OnAuthenticationPasskeyComplete(this, new AuthenticationPasskeyCompleteEventArgs());
        }


        private void BondManagerOnBondAdded(object sender, BondAddedEventArgs args)
        {
            // The bond is searched again by this peripheral's address regardless of which bond was
            // added.
            UpdateBond(((Local.BondManager)Central.BondManager).BondSearch(Address));
        }

        private void BondManagerOnBondRemoved(object sender, BondRemovedEventArgs args)
        {
            UpdateBond(((Local.BondManager)Central.BondManager).BondSearch(Address));
        }

        private void BondManagerOnBondUpdated(object sender, BondUpdatedEventArgs args)
        {
            UpdateBond(((Local.BondManager)Central.BondManager).BondSearch(Address));
        }

        private void ProtocolHandlerOnFrameReceived(object sender, FrameReceivedEventArgs args)
        {
            // GAPC and GATTC frames for another connection instance are dropped. Frames from other
            // task types pass through.
            if ((args.Frame.SourceTask.Type == TaskType.TASK_ID_GAPC || args.Frame.SourceTask.Type == TaskType.TASK_ID_GATTC) && args.Frame.SourceTask.Instance != ConnectionHandle) return;

            switch (args.Frame.Id)
            {
                case MessageId.GAPC_DISCONNECT_IND:
                    {
                        GapcDisconnectInd parameter = args.Frame.ParameterObject as GapcDisconnectInd;
                        // A parameter of the wrong type throws inside the dongle's FrameReceived
                        // event.
                        if (parameter == null) throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));

                        // Captured before the reset forces Disconnected. It decides the reason:
                        // Disconnecting means LocalRequest, any other state means RemoteRequest.
                        State prevState = State;

                        // Checks the handle in the payload as well as the source instance.
                        if (parameter.Conhdl != ConnectionHandle) return;

                        Log.Info(string.Format("Peripheral disconnected (Connection: 0x{0:X2} Reason: 0x{1:X2})", parameter.Conhdl, parameter.Reason));
                        ResetPeripheralToDisconnected();

                        OnDisconnected(this, new DisconnectedEventArgs(prevState == State.Disconnecting ? DisconnectReason.LocalRequest : DisconnectReason.RemoteRequest));
                        break;
                    }

                case MessageId.GAPC_PARAM_UPDATE_REQ_IND:
                    {
                        GapcParamUpdateReqInd parameter = args.Frame.ParameterObject as GapcParamUpdateReqInd;
                        if (parameter == null) throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));

                        // Intervals are in 1.25 ms units and the timeout is in 10 ms units. For
                        // example, IntvMin 24 gives 30 ms and TimeOut 400 gives 4000 ms.
                        Log.Info(string.Format("Connection parameter update request (Connection:0x{0:X2} Min Interval:{1}ms Max Interval:{2}ms Latency:{3} Timeout:{4}ms)", ConnectionHandle, 1.25f * parameter.IntvMin, 1.25f * parameter.IntvMax, parameter.Latency, 10 * parameter.TimeOut));
                        // Every request is accepted with accept flag 1 and the configured
                        // connection event lengths. The requested values are not checked.
                        MyCentral.Dongle.TransmitFrame(new Frame(MessageId.GAPC_PARAM_UPDATE_CFM, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GAPC, (byte)ConnectionHandle), new GapcParamUpdateCfm(1, BleConfiguration.MinConnectionEventLength, BleConfiguration.MaxConnectionEventLength)));

                        break;
                    }

                case MessageId.GAPC_PARAM_UPDATED_IND:
                    {
                        GapcParamUpdatedInd parameter = args.Frame.ParameterObject as GapcParamUpdatedInd;
                        if (parameter == null) throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));

                        Log.Info(string.Format("Connection parameter update (Connection:0x{0:X2} Interval:{1}ms Latency:{2} Timeout:{3}ms)", ConnectionHandle, 1.25f * parameter.ConInterval, parameter.ConLatency, 10 * parameter.SupTo));
                        // ParameterSet receives the raw units from the indication, not
                        // milliseconds.
                        OnParameterChanged(new ParameterSet(parameter.ConInterval, parameter.ConLatency, parameter.SupTo));

                        break;
                    }

                case MessageId.GAPC_LE_PKT_SIZE_IND:
                    {
                        GapcLePktSizeInd parameter = args.Frame.ParameterObject as GapcLePktSizeInd;
                        if (parameter == null) throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));

                        // DataLengthSet takes RX first, then TX, matching the order used by
                        // UpdateDataLengthImpl.
                        DataLengthSet dataLength = new DataLengthSet(parameter.MaxRxOctets, parameter.MaxTxOctets);

                        Log.Info(string.Format("Connection data length update (Connection:0x{0:X2} TX:{1}Bytes,{2}us RX:{3}Bytes,{4}us)", ConnectionHandle, parameter.MaxTxOctets, parameter.MaxTxTime, parameter.MaxRxOctets, parameter.MaxRxTime));
                        OnDataLengthChanged(dataLength);

                        break;
                    }

                case MessageId.GATTC_MTU_CHANGED_IND:
                    {
                        GattcMtuChangedInd parameter = args.Frame.ParameterObject as GattcMtuChangedInd;
                        if (parameter == null) throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));

                        Log.Info(string.Format("ATT MTU exchanged (Connection:0x{0:X2} MTU:{1})", ConnectionHandle, parameter.Mtu));
                        // The MTU agreed with the peer replaces the value set at connect.
                        OnAttMtuChanged(parameter.Mtu);

                        break;
                    }

                case MessageId.GAPC_LE_PHY_IND:
                    {
                        GapcLePhyInd parameter = args.Frame.ParameterObject as GapcLePhyInd;
                        if (parameter == null) throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));

                        // PhySet takes RX first, then TX, even though the log line below prints TX
                        // first.
                        PhySet phy = new PhySet(ConvertPhy(parameter.RxRate), ConvertPhy(parameter.TxRate));

                        Log.Info(string.Format("Connection phy update (Connection:0x{0:X2} TX:{1} RX:{2})", ConnectionHandle, parameter.TxRate, parameter.RxRate));
                        OnPhyChanged(phy);
                        break;
                    }
            }
        }

        /// <summary>
        /// Frame handlers are removed before base disposal, and the bond and task subscriptions
        /// afterwards, which undoes every subscription made in the constructor.
        /// </summary>
        public override void Dispose()
        {
            DeregisterEventHandlers();

            base.Dispose();

            MyCentral.BondManager.BondAdded -= BondManagerOnBondAdded;
            MyCentral.BondManager.BondRemoved -= BondManagerOnBondRemoved;
            MyCentral.BondManager.BondUpdated -= BondManagerOnBondUpdated;

            TaskController.TaskStarted -= TaskControllerOnTaskStarted;
            TaskController.TaskCompleted -= TaskControllerOnTaskCompleted;
        }

    }
}
