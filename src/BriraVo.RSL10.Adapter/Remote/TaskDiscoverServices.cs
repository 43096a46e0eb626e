/*
 * Runs GATT discovery on a connected peripheral in three phases that are driven by frames from the
 * dongle: all services, then the characteristics of each service, then the descriptors of only
 * those services that have a notify or indicate characteristic. Start subscribes to FrameReceived
 * and sends the first discovery command. After that, each GATTC_CMP_EVT in the handler moves the
 * state forward and sends the next command, while the indication messages add services,
 * characteristics and descriptors to Services. The field serviceIndex is shared by the handler,
 * DiscoverCharacteristics and DiscoverDescriptors, and names the service being worked on. Cleanup
 * unsubscribes the handler, and the discovered tree is read from Services, since Completed is
 * passed null.
 */
using Arendi.BleLibrary;
using Arendi.BleLibrary.Service;
using Arendi.BleLibrary.Utility;
using BriraVo.RSL10.Adapter.Local;
using BriraVo.RSL10.Adapter.Service;
using BriraVo.RSL10.Driver;
using BriraVo.RSL10.Driver.Ceva;
using System;
using System.Collections.Generic;
using System.Threading;

namespace BriraVo.RSL10.Adapter.Remote
{
    /// <summary>
    /// Task to discover services of the peripheral
    /// </summary>
    internal class TaskDiscoverServices : TaskPeripheral
    {                
        #region Level 4: Protected Methods
        /// <summary>
        /// Discovery substates
        /// </summary>
        private enum State
        {
            /// <summary>
            /// Each phase accepts only its own indication message; an indication that arrives while
            /// another phase is active is dropped.
            /// </summary>
            DiscoverServices,
            DiscoverCharacteristics,
            DiscoverDescriptors
        }

        /// <summary>
        /// GATT attribute types
        /// </summary>
        private enum GattAttributeTypes
        {
            /// <summary>
            /// Tracks the kind of the last SIG declaration seen during descriptor discovery, so the
            /// code can tell whether the attributes that follow belong to a characteristic.
            /// </summary>
            None,
            PrimaryService,
            SecondaryService,
            Include,
            Characteristic
        }
        #endregion Level 4: Protected Methods

        #region Level 3: Private Variables
        /// <summary>
        /// Set to DiscoverServices in Start and changed only when a completion event arrives, so
        /// indications from an earlier phase cannot leak into a later one.
        /// </summary>
        private State state;
        /// <summary>
        /// Index into Services of the service whose characteristics or descriptors are being
        /// discovered; characteristic and descriptor indications are attached to
        /// Services[serviceIndex].
        /// </summary>
        private int serviceIndex;
        /// <summary>
        /// Starts as None and is overwritten by each recognised declaration. It is not reset
        /// between services during the descriptor phase.
        /// </summary>
        private GattAttributeTypes attributeType;
        /// <summary>
        /// The characteristic that later descriptor indications are attached to. Each declaration
        /// clears it, and it is set when a value attribute's UUID matches a characteristic of the
        /// current service.
        /// </summary>
        private Characteristic attributeCharacteristic;
        #endregion Level 3: Private Variables

        #region Level 2: Properties
        /// <summary>
        /// The discovered services
        /// </summary>
        public List<Service.Service> Services { get; private set; }

        /// <summary>
        /// Local connection handle
        /// </summary>
        private ushort ConnectionHandle { get; set; }
        #endregion Level 2: Properties

        #region Level 1: Constructor/Destructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="central">Central device</param>
        /// <param name="peripheral">Peripheral device</param>
        /// <param name="timeout">Discovery timeout time in ms</param>
        /// <param name="cancellationToken">Cancellation token</param>
        internal TaskDiscoverServices(Central central, Peripheral peripheral, int timeout, CancellationToken cancellationToken) : base(central, peripheral, timeout, cancellationToken)
        {
            // prepare
            this.Services = new List<Service.Service>();
            // No declaration has been seen yet, so descriptor indications are ignored until a
            // characteristic declaration arrives.
            this.attributeType = TaskDiscoverServices.GattAttributeTypes.None;
            this.attributeCharacteristic = null;
        }
        #endregion Level 1: Constructor/Destructor

        #region Level 2: Methods        
        /// <summary>
        /// Start the task
        /// </summary>
        protected override void Start()
        {
            // The check runs before the handler is subscribed, so an early completion leaves no
            // event subscription behind.
            if (!this.Peripheral.IsConnected)
            {
                // connection lost
                this.Completed(BleResult.OperationCanceled, null);
                return;
            }

            // The handle is captured once so incoming frames can be filtered by connection
            // instance. The first command then asks for all services over the whole ATT handle
            // range 0x0001 to 0xFFFF.
            this.ConnectionHandle = this.Peripheral.ConnectionHandle;

            // start discovery
            this.state = State.DiscoverServices;

            // enable event handler
            this.Central.Dongle.FrameReceived += this.ProtocolHandlerOnFrameReceived;

            // start discovering
            this.Central.Dongle.TransmitFrame(
                new Frame( 
                    MessageId.GATTC_DISC_CMD, 
                    new TaskId( TaskType.TASK_ID_APP ), 
                    new TaskId( TaskType.TASK_ID_GATTC, (byte)this.Peripheral.ConnectionHandle ),
                    new GattcDiscCmd(
                        GattcOperation.GATTC_DISC_ALL_SVC,
                        2,  
                        0,
                        0x0001,
                        0xFFFF,
                        new ByteArray(new byte[2]))));
        }

        /// <summary>
        /// Returns true, if execution of another task is not allowed in parallel to this task
        /// </summary>
        /// <param name="task">Task to execute</param>
        /// <returns>True: Parallel execution not allowed</returns>
        public override bool IsParallelExecutionProhibited(ITask task)
        {
            // all other GATT tasks are not allowed
            if (task.GetType() == typeof(TaskDiscoverServices) || task.GetType() == typeof(TaskEncrypt) || task.GetType() == typeof(TaskGattRead) || task.GetType() == typeof(TaskGattWrite))
            {
                // Another discovery, an encryption, or a GATT read or write may not run at the
                // same time. The exact type is compared, so a subclass of these tasks would not
                // match.
                return true;
            }

            // Any other task type may run alongside discovery.
            return false;
        }

        /// <summary>
        /// Cleanup after task ended
        /// </summary>
        protected override void Cleanup()
        {
            // disable event handler
            this.Central.Dongle.FrameReceived -= this.ProtocolHandlerOnFrameReceived;

            // call base method
            base.Cleanup();
        }

        /// <summary>
        /// Frame received
        /// </summary>
        /// <param name="o"></param>
        /// <param name="args"></param>                        
        private void ProtocolHandlerOnFrameReceived(object o, FrameReceivedEventArgs args)
        {
            // Frames from the GATTC and GAPC tasks carry the connection index as the task
            // instance. Such frames for other connections are dropped, while frames from other
            // task types skip this check.
            if (args.Frame.SourceTask.Type == TaskType.TASK_ID_GATTC || args.Frame.SourceTask.Type == TaskType.TASK_ID_GAPC)
            {
                if (args.Frame.SourceTask.Instance != this.ConnectionHandle)
                {
                    // wrong connection instance                
                    return;
                }
            }

            // Message ids not listed here are ignored.
            switch (args.Frame.Id)
            {
                case MessageId.GATTC_CMP_EVT:
                {
                    // A payload of the wrong type gives null from the as-cast, and the code throws
                    // rather than ignoring it; the exception leaves the event handler.
                    GattcCmpEvt evt = args.Frame.ParameterObject as GattcCmpEvt;
                    if (evt == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }

                    // transform to BleResult
                    BleResult result = Central.HostStackResultToBleResult(evt.Status);

                    // The Operation field of the completion tells which of the three discovery
                    // commands has finished.
                    if (evt.Operation == GattcOperation.GATTC_DISC_ALL_SVC)
                    {
                        // service discovery ended
                        switch (result)
                        {
                            // Discovery ends when the queried range has no more attributes, which
                            // is reported as Attribute Not Found, so that result counts as success
                            // just like Success.
                            case BleResult.Success:
                            case BleResult.GattErrorAttributeNotFound:
                                TaskBase.Log.Debug(string.Format("Service discovery successful (Connection:0x{0:X2} Services discovered:{1})", this.ConnectionHandle, this.Services.Count));
                                // With no services there is nothing to query further, so the task
                                // completes successfully and Services stays empty.
                                if (this.Services.Count == 0)
                                {
                                    this.Completed(BleResult.Success, null);
                                    return;
                                }

                                // next step: discover characteristics
                                TaskBase.Log.Debug("Characteristic discovery...");
                                // The state is switched before the command is sent, so
                                // characteristic indications are accepted. Characteristics are
                                // then discovered one service at a time, starting at index 0.
                                this.state = State.DiscoverCharacteristics;
                                this.serviceIndex = 0;
                                this.DiscoverCharacteristics();
                                break;

                            // Any other result ends the task with that host stack result.
                            default:
                                TaskBase.Log.Warn(string.Format("Service discovery failed (Connection:0x{0:X2} Result:{1})", ConnectionHandle, evt.Status));
                                this.Completed(result, null);
                                break;
                        }
                    }
                    else if (evt.Operation == GattcOperation.GATTC_DISC_ALL_CHAR)
                    {
                        // characteristic discovery ended
                        switch (result)
                        {
                            case BleResult.Success:
                            case BleResult.GattErrorAttributeNotFound:
                                // Example: with 3 services, a completion while serviceIndex is 2
                                // gives 3 >= 3, so the descriptor phase starts. A completion at
                                // index 0 instead advances to index 1 and queries that service.
                                if (this.serviceIndex + 1 >= this.Services.Count)
                                {
                                    // discovery successful
                                    TaskBase.Log.Debug(string.Format("Characteristic discovery successful (Connection:0x{0:X2})", this.ConnectionHandle));

                                    // next step: discover descriptors
                                    TaskBase.Log.Debug("Descriptor discovery...");
                                    // Descriptor indications are accepted only from this point on.
                                    // Passing true makes DiscoverDescriptors restart from the
                                    // first service.
                                    this.state = State.DiscoverDescriptors;
                                    this.DiscoverDescriptors(true);
                                    break;
                                }

                                // discover other services
                                this.serviceIndex++;
                                this.DiscoverCharacteristics();
                                break;

                            // A failure on any one service ends the whole task, so the services
                            // queried before it stay in Services without their descriptors.
                            default:
                                // discovery failed
                                TaskBase.Log.Warn(string.Format("Characteristic discovery failed (Connection:0x{0:X2} Result:{1})", this.ConnectionHandle, evt.Status));
                                this.Completed(result, null);
                                break;
                        }
                    }
                    else if (evt.Operation == GattcOperation.GATTC_DISC_DESC_CHAR)
                    {
                        // descriptor discovery ended
                        switch (result)
                        {
                            // Each finished descriptor query moves to the next service that still
                            // needs one; DiscoverDescriptors completes the task once none remain.
                            case BleResult.Success:
                            case BleResult.GattErrorAttributeNotFound:
                                this.DiscoverDescriptors(false);
                                break;

                            default:
                                // discovery failed
                                TaskBase.Log.Warn(string.Format("Descriptor discovery failed (Connection:0x{0:X2} Result:{1})", this.ConnectionHandle, evt.Status));
                                this.Completed(result, null);
                                break;
                        }
                    }
                    else
                    {
                        // A completion for an operation this task never sends ends it with an
                        // unexpected host stack response.
                        TaskBase.Log.Error("Unexpected message in service discovery");
                        this.Completed(BleResult.ErrorUnexpectedHostStackResponse, null);
                    }

                    break;
                }

                case MessageId.GATTC_DISC_SVC_IND:
                {
                    GattcDiscSvcInd evt = args.Frame.ParameterObject as GattcDiscSvcInd;
                    if (evt == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }
                    // The type check above runs before this state check, so a payload of the wrong
                    // type throws even when the frame would be dropped here.
                    if (this.state != State.DiscoverServices)
                    {
                        // wrong state
                        break;
                    }

                    // Only the first UuidLen bytes of the UUID buffer are copied, so the same path
                    // handles 16-bit and 128-bit UUIDs. The bytes are reversed because BLE carries
                    // UUIDs least significant byte first.
                    byte[] uuidData = new byte[evt.UuidLen];
                    Array.Copy(evt.Uuid.ArrayInst, 0, uuidData, 0, uuidData.Length);

                    // reverse UUID arrays (!)
                    Array.Reverse(uuidData);

                    // create service UUID
                    Uuid uuid = new Uuid(uuidData);

                    // add service
                    TaskBase.Log.Debug(string.Format("Service discovered (Connection:0x{0:X2} UUID:{1} Start:0x{2:X4} End:0x{3:X4})", this.ConnectionHandle, uuid, evt.StartHdl, evt.EndHdl));
                    // The service's start and end handles later bound both its characteristic
                    // query and its descriptor query.
                    this.Services.Add(new Service.Service(uuid, evt.StartHdl, evt.EndHdl));
                    break;
                }

                case MessageId.GATTC_DISC_CHAR_IND:
                {
                    GattcDiscCharInd evt = args.Frame.ParameterObject as GattcDiscCharInd;
                    if (evt == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }
                    if (this.state != State.DiscoverCharacteristics)
                    {
                        // wrong state
                        break;
                    }

                    // The raw property byte is cast to the flags enum; DiscoverDescriptors later
                    // tests its Notify and Indicate bits.
                    CharacteristicProperties prop = (CharacteristicProperties) evt.Prop;

                    byte[] uuidData = new byte[evt.UuidLen];
                    Array.Copy(evt.Uuid.ArrayInst, 0, uuidData, 0, uuidData.Length);

                    // reverse UUID arrays (!)
                    Array.Reverse( uuidData );

                    // create characteristic UUID
                    Uuid uuid = new Uuid(uuidData);

                    // add characteristic
                    TaskBase.Log.Debug(string.Format("Characteristic discovered (Connection:0x{0:X2} Service:{1} Characteristic:{2} ValueHandle:0x{3:X4})", this.ConnectionHandle, this.Services[this.serviceIndex].Uuid, uuid, evt.PointerHdl));
                    // Attaching to Services[serviceIndex] is correct only because characteristic
                    // discovery queries one service's handle range at a time.
                    this.Services[this.serviceIndex].AddCharacteristic(new Characteristic(this.Peripheral, prop, evt.PointerHdl, uuid));
                    break;
                }
                case MessageId.GATTC_DISC_CHAR_DESC_IND:
                {
                    GattcDiscCharDescInd evt = args.Frame.ParameterObject as GattcDiscCharDescInd;
                    if (evt == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }
                    // Descriptor discovery returns every attribute in the service's handle range,
                    // including declarations and value attributes, so the code below has to sort
                    // them.
                    if (this.state != State.DiscoverDescriptors)
                    {
                        // wrong state
                        break;
                    }

                    byte[] uuidData = new byte[evt.UuidLen];
                    Array.Copy(evt.Uuid.ArrayInst, 0, uuidData, 0, uuidData.Length);

                    // reverse UUID arrays (!)
                    Array.Reverse(uuidData);

                    // create attribute UUID
                    Uuid uuid = new Uuid(uuidData);

                    // add descriptor
                    TaskBase.Log.Debug(string.Format("Descriptor discovered (Connection:0x{0:X2} Handle:0x{1:X4} UUID:{2})", this.ConnectionHandle, evt.AttrHdl, uuid));

                    // in case of the SIG short version store the current type
                    if (uuid.IsSigShortDeclaration())
                    {
                        // a GATT attribute stands for itself
                        if (uuid.Equals(new Uuid("2800")))
                        {
                            // 0x2800, 0x2801, 0x2802 and 0x2803 are the standard GATT declarations
                            // for primary service, secondary service, include and characteristic.
                            // Each one records its kind and clears the current characteristic, so
                            // later descriptors are not attached to a stale one. The break leaves
                            // the case, and any other SIG short declaration is discarded.
                            this.attributeType = TaskDiscoverServices.GattAttributeTypes.PrimaryService;
                            this.attributeCharacteristic = null;
                            break;
                        }
                        if (uuid.Equals(new Uuid("2801")))
                        {
                            this.attributeType = TaskDiscoverServices.GattAttributeTypes.SecondaryService;
                            this.attributeCharacteristic = null;
                            break;
                        }
                        if (uuid.Equals(new Uuid("2802")))
                        {
                            this.attributeType = TaskDiscoverServices.GattAttributeTypes.Include;
                            this.attributeCharacteristic = null;
                            break;
                        }
                        if (uuid.Equals(new Uuid("2803")))
                        {
                            // After a characteristic declaration, the next non-descriptor
                            // attribute, the value attribute, picks the characteristic, and the
                            // SIG descriptors after it attach to that characteristic.
                            this.attributeType = TaskDiscoverServices.GattAttributeTypes.Characteristic;
                            this.attributeCharacteristic = null;
                            break;
                        }

                        // unknown attribute, discard
                        break;
                    }

                    // Attributes seen while the last declaration was a service or an include are
                    // ignored.
                    if (this.attributeType == TaskDiscoverServices.GattAttributeTypes.Characteristic)
                    {
                        // as descriptors are discovered sequently, we can save the current last characteristic
                        // but in case of a separate characteristic the last match is wrong, hence the uuid shortcut
                        if (uuid.IsSigShortDescriptor() && this.attributeCharacteristic != null)
                        {
                            // A SIG short descriptor UUID is turned into its 16-bit value and cast
                            // to DescriptorType.
                            DescriptorType type = (DescriptorType) (ushort) uuid;

                            // For this one descriptor type, the handle is also stored on the
                            // characteristic itself, and the descriptor is still added to
                            // Descriptors below.
                            if ((int) type == 10498)
                            {
                                this.attributeCharacteristic.HandleClientCharacteristicConfiguration = evt.AttrHdl;
                            }

                            // Descriptors are keyed by their type, so each characteristic holds
                            // one entry per descriptor type.
                            this.attributeCharacteristic.Descriptors.Add(type, new BriraVo.RSL10.Adapter.Service.Descriptor(this.attributeCharacteristic, type, evt.AttrHdl));
                            break;
                        }

                        // find in list of characteristics
                        foreach (ICharacteristic entry in this.Services[this.serviceIndex].Characteristics)
                        {
                            // Uuid is compared with ==, and the loop stops at the first match, so
                            // when two characteristics in a service share a UUID, the first one
                            // wins.
                            if (entry.Uuid == uuid)
                            {
                                this.attributeCharacteristic = entry as Characteristic;
                                break;
                            }
                        }

                        // invalid uuid, discard
                        break;
                    }
                    // Reached for any attribute that does not follow a characteristic declaration.
                    break;
                }

                // A disconnect for this connection ends discovery in any phase.
                case MessageId.GAPC_DISCONNECT_IND:
                {
                    GapcDisconnectInd evt = args.Frame.ParameterObject as GapcDisconnectInd;
                    if (evt == null)
                    {
                        throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
                    }
                    // Conhdl is compared with the handle captured in Start, not with the current
                    // value on the peripheral.
                    if( evt.Conhdl != this.ConnectionHandle )
                    {
                        // wrong instance
                        break;
                    }

                    // finished
                    this.Completed( BleResult.ConnectionLost, null );
                    // Services keeps whatever was discovered before the link dropped.
                    break;
                }
            }
        }
        #endregion Level 2: Methods

        #region Level 2: Protected Methods
        /// <summary>
        /// Description of the task
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Reads the peripheral's current handle rather than the one captured in Start, so the
            // text can differ after a reconnect.
            return string.Format("Discover Services (Connection:0x{0:X2})", this.Peripheral.ConnectionHandle);
        }
        #endregion Level 2: Protected Methods

        #region Level 1: Private Methods
        /// <summary>
        /// Queries all characteristics inside the handle range of Services[serviceIndex]; the
        /// caller must first set serviceIndex to a valid index. The answer arrives as indications
        /// and a final GATTC_CMP_EVT with operation GATTC_DISC_ALL_CHAR.
        /// </summary>
        private void DiscoverCharacteristics()
        {
            // start discovery
            TaskBase.Log.Debug(string.Format("Characteristic discovery (Connection:0x{0:X2} StartHandle:0x{1:X4} EndHandle:0x{2:X4})", this.ConnectionHandle, this.Services[this.serviceIndex].StartHandle, this.Services[this.serviceIndex].EndHandle));
            this.Central.Dongle.TransmitFrame(
                new Frame( 
                    MessageId.GATTC_DISC_CMD, 
                    new TaskId( TaskType.TASK_ID_APP ), 
                    new TaskId( TaskType.TASK_ID_GATTC, (byte)Peripheral.ConnectionHandle ),
                    new GattcDiscCmd(
                        GattcOperation.GATTC_DISC_ALL_CHAR,
                        2,  
                        0,
                        this.Services[this.serviceIndex].StartHandle,
                        this.Services[this.serviceIndex].EndHandle,
                        new ByteArray(new byte[2]))));
        }

        /// <summary>
        /// True starts at service 0, and false moves past the service whose descriptor query has
        /// just finished. The loop sends at most one command and then returns to wait for its
        /// completion. Example: with services A (notify), B (none) and C (indicate), the call with
        /// true queries A; the next call skips B and queries C; the call after that finds no
        /// services left and completes with Success.
        /// </summary>
        private void DiscoverDescriptors( bool startDiscovery )
        {
            if (startDiscovery)
            {
                this.serviceIndex = 0;
            }
            else
            {
                this.serviceIndex++;
            }

            // need a new discovery?
            while (this.serviceIndex < this.Services.Count)
            {
                // see if the service has characteristics with CCCD
                bool foundCccd = false;

                foreach( ICharacteristic characteristic in this.Services[this.serviceIndex].Characteristics )
                {
                    // Only characteristics that can notify or indicate are of interest, as those
                    // are the ones with a configuration descriptor.
                    if( ( characteristic.Property & ( CharacteristicProperties.Notify | CharacteristicProperties.Indicate ) ) != 0 )
                    {
                        foundCccd = true;
                        break;
                    }
                }

                // The query covers the whole service range, not only the characteristic, and the
                // handler sorts the attributes that come back.
                if( foundCccd )
                {
                    // start discovering
                    TaskBase.Log.DebugFormat(string.Format("Descriptor discovery for service {0} (Connection:0x{1:X2} StartHandle:0x{2:X4} EndHandle:0x{3:X4})", this.Services[this.serviceIndex].Uuid, this.ConnectionHandle, this.Services[this.serviceIndex].StartHandle, this.Services[this.serviceIndex].EndHandle));
                    this.Central.Dongle.TransmitFrame(
                        new Frame( 
                            MessageId.GATTC_DISC_CMD, 
                            new TaskId( TaskType.TASK_ID_APP ), 
                            new TaskId( TaskType.TASK_ID_GATTC, (byte)this.Peripheral.ConnectionHandle ),
                            new GattcDiscCmd(
                                GattcOperation.GATTC_DISC_DESC_CHAR,
                                2,  
                                0,
                                this.Services[this.serviceIndex].StartHandle,
                                this.Services[this.serviceIndex].EndHandle,
                                new ByteArray(new byte[2]))));

                    // wait for the event handler to proceed
                    return;
                }
                else
                {
                    // skip this service
                    TaskBase.Log.Debug(string.Format("Descriptor discovery for service {0} skipped (StartHandle:0x{1:X4} EndHandle:0x{2:X4})", this.Services[this.serviceIndex].Uuid, this.Services[this.serviceIndex].StartHandle, this.Services[this.serviceIndex].EndHandle));
                    // A service with no notify or indicate characteristic sends no command, so the
                    // loop moves on to the next service.
                    this.serviceIndex++;
                }
            }

            // the end (of descriptor discovery, too)
            TaskBase.Log.Debug(string.Format("Descriptor discovery successful (Connection:0x{0})", this.ConnectionHandle));
            // Completed gets null; the discovered services, characteristics and descriptors are
            // read from Services.
            this.Completed(BleResult.Success, null);
        }
        #endregion Level 1: Private Methods
    }
}
