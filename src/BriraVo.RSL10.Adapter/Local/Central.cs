using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Adapter;
using Arendi.BleLibrary.Local;
using Arendi.BleLibrary.Remote;
using Arendi.BleLibrary.Utility;
using Arendi.DotNETLibrary.Log;
using BriraVo.RSL10.Adapter.Remote;
using BriraVo.RSL10.Driver;
using BriraVo.RSL10.Driver.Ceva;
using ILog = Arendi.DotNETLibrary.Log.ILog;
using LogManager = Arendi.DotNETLibrary.Log.LogManager;
using EventHelper = BriraVo.RSL10.Adapter.Utility.EventHelper;

namespace BriraVo.RSL10.Adapter.Local
{
	/// <summary>
	/// Provides access to the Bluetooth capabilities of the local device (where the BriraVo dongle is plugged-in).
	/// For the API's overview please see <see cref="ICentral"/> interface.
	/// </summary>
	public class Central : ICentral, IDisposable
	{
		/// <summary>
		/// The central's adapter provides all the other central's methods.
		/// </summary>
		public IAdapter Adapter { get; private set; }

		/// <summary>
		/// Gets the state of the underlying Bluetooth® device.
		/// </summary>
		public BluetoothState BluetoothState { get { return BluetoothState.On; } }

		/// <summary>
		/// Indicates whether scanning ist started.
		/// </summary>
		private bool scanEnabled;

        /// <summary>
        /// Custom Service UUID used for filtering discovered peripherals.
        /// </summary>
        private Uuid[] uuidFilter;

        /// <summary>
        /// Currently used security manager (Bluetooth v4.2)
        /// </summary>
        public ISecurityManager SecurityManager { get; private set; }
		
        /// <summary>
        /// The manager for bondings
        /// </summary>
        public IBondManager BondManager { get; private set; }

        /// <summary>
		/// Creates a central that communicates with the dongle on the specified serial port.
		/// </summary>
		/// <param name="port">Serial port</param>
		/// <param name="bondFolder">Folder with bond's informations</param>
		internal Central(string port, string bondFolder)
        {
			Log = LogManager.GetLogger("BriraVo.RSL10.Adapter.Local.Central");
			Adapter = new Adapter();
            SystemInformation = new Dictionary<string, string>();
			scanEnabled = false;
            uuidFilter = null;
		
            advertiseReportList = new List<AdvertiseReportElement>();

			Dongle = new Dongle(port);

		    TaskController = new TaskControllerParallel(Adapter);
		    TaskController.TaskStarted += TaskControllerOnTaskStarted;
		    TaskController.TaskCompleted += TaskControllerOnTaskCompleted;

		    SecurityManager = new SecurityManager(this);
            BondManager = new BondManager(this, bondFolder);

		    TaskController.Enqueue(new TaskInitialize(this));
		    TaskController.Enqueue(new TaskConfigure(this));
        }

        ///<summary>
        /// Asynchronously starts scanning of remote peripherals
        /// No peripherals of interest are specified.    
        ///</summary>
        public void StartScan()
		{
            lock (this)
            {
                uuidFilter = null;
                Log.Info("Scan for peripheral started");
                scanEnabled = true;
                TaskController.Enqueue(new TaskStartScan(this));
            }
		}

        ///<summary>
        /// Asynchronously starts scanning of remote peripherals, specifying service UUIDs of peripherals of interest.
        ///</summary>
        ///<param name="uuids">The UUIDs of the services which are supported by the peripherals of interest.In the format "0000xxxx-0000-1000-8000-00805f9b34fb", where "xxxx" contains the 16-bit value of the UUID. If empty no services are used for filtering.  </param>
        public void StartScan(string[] uuids)
		{
            lock (this)
            {
                uuidFilter = new Uuid[uuids.Length];

                for (int i = 0; i < uuids.Length; ++i)
                {
                    uuidFilter[i] = new Uuid(uuids[i]);
                }
                Log.Info("Scan for peripheral started");
                scanEnabled = true;
                TaskController.Enqueue(new TaskStartScan(this));
            }
		}

        ///<summary>
        /// Asynchronously starts scanning of remote peripherals, specifying service UUIDs of peripherals of interest.
        ///</summary>
        ///<param name="uuids">The UUIDs of the services which are supported by the peripherals of interest. If empty no services are used for filtering.  </param>
        public void StartScan(Uuid[] uuids)
		{
            lock (this)
            {
                uuidFilter = uuids;
                Log.Info("Scan for peripheral started");
                scanEnabled = true;
                TaskController.Enqueue(new TaskStartScan(this));
            }
		}

        ///<summary>
        /// Stops scanning of remote peripherals.    
        ///</summary>
        public void StopScan()
		{
            lock (this)
            {
                uuidFilter = null;
                Log.Info("Scan for peripheral stopped");
                scanEnabled = false;
                TaskController.Enqueue(new TaskStopScan(this));
            }
        }

        /// <summary>
        /// Is bluetooth stack always enabled on the BriraVo dongle.
        /// </summary>
        public bool IsEnabled()
        {
            return true;
        }

        ///<summary>
        /// Creates a new peripheral instance for the remote peripheral uniquely identified by the specified UUID.
        /// The UUID must be the same as received with the PeripheralDiscoveredEventArgs event.
        ///</summary>
        ///<param name="uuid">The peripheral's UUID to identify the remote peripheral.</param>
        ///<param name="name">The name if the remote peripheral.</param>
        ///<returns>A new peripheral instance for the specified remote peripheral.</returns> 
        public IPeripheral CreatePeripheralByUuid(Uuid uuid, string name)
		{
			var addrType = (BluetoothAddressType)uuid.Data[9];
			var addr = new byte[6];
			Array.Copy(uuid.Data, 10, addr, 0, 6);

			var bluetoothAddress = new BluetoothAddress(addr, addrType);
			return new Peripheral(this, bluetoothAddress, name);
		}

		/// <summary>
		/// Sets the dongle's TX power to the specified value.
		/// </summary>
		/// <param name="txPower">The TX power in dBm.</param>
		public void SetTxPower(int txPower)
		{
			TaskController.Enqueue(new TaskTxPwr(this, txPower));
		}

        ///<summary>
        ///Event fired for advertising peripherals. The event delegate returns the peripheral, the signal strength,
        ///the advertisement data and the mode of the advertisement.
        ///</summary>
        public event EventHandler<PeripheralDiscoveredEventArgs> PeripheralDiscovered = (e, o) => {};

		///<summary>
		/// Restarts scanning if it is enabled.
		///</summary>
		internal void RecoverScan()
		{
            lock (this)
            {
                if (scanEnabled)
                {
                    Log.Info("Scan for peripheral restarted");
                    TaskController.Enqueue(new TaskStartScan(this));
                }
            }
		}

		/// <summary>
		/// Maps the Driver's result codes to the library's result codes.
		/// </summary>
		/// <param name="result">Driver result code.</param>
		/// <returns>Library result code.</returns>
		internal static BleResult HostStackResultToBleResult(HostStackErrorCode result)
		{
			switch (result)
			{
                case HostStackErrorCode.GAP_ERR_NO_ERROR:
					return BleResult.Success;
                case HostStackErrorCode.GAP_ERR_NOT_SUPPORTED:
					return BleResult.NotPermitted;
                case HostStackErrorCode.GAP_ERR_INVALID_PARAM:
					return BleResult.RequestNotSupported;
                case HostStackErrorCode.LL_ERR_CON_TIMEOUT:
                case HostStackErrorCode.GAP_ERR_TIMEOUT:
					return BleResult.UnreachableDevice;
                case HostStackErrorCode.GAP_ERR_COMMAND_DISALLOWED:
		            return BleResult.InvalidState;
                case HostStackErrorCode.GAP_ERR_CANCELED:
		            return BleResult.Cancelled;
                case HostStackErrorCode.GAP_ERR_REJECTED:
					return BleResult.Failed;
				default:
					return BleResult.UnknownError;
			}
		}

		private void RemoveObsoleteReports()
		{
			var now = DateTime.UtcNow;
			var elementsToRemove = new List<AdvertiseReportElement>();

			foreach (var element in advertiseReportList)
			{
				if (now - element.Time > new TimeSpan(0, 0, 0, 0, 10))
				{
					elementsToRemove.Add(element);
				}
			}

			foreach (var element in elementsToRemove)
			{
				advertiseReportList.Remove(element);
			}
		}

		private void HandleAdvertisement(AdvertiseReportElement advertisementReport, AdvertiseReportElement scanReport)
		{
			AdvertiseInfoList infos;

			// Check that it is an advertisement or scan response and not a direct packet
			if (advertisementReport.Report.EvtType == AdvType.ADV_CONN_DIR)
			{
				// Don't parse direct info
				infos = new AdvertiseInfoList();
			}
			else
			{
                infos = new AdvertiseInfoList(advertisementReport.Report.Data.ArrayInst.ToArray(), 0, advertisementReport.Report.DataLen);
			}

            if (scanReport != null)
			{
				infos.AddRange(new AdvertiseInfoList(scanReport.Report.Data.ArrayInst.ToArray(), 0, scanReport.Report.DataLen));
			}

            // Check if services are in the report if filter is active
            if (uuidFilter != null)
            {
                bool found = false;

                var uuid128List = infos.Find(AdvertiseInfoType.CompleteListServices128Bit) as AdvertiseInfoUuid128List;
                var shortUuid128List = infos.Find(AdvertiseInfoType.IncompleteListServices128Bit) as AdvertiseInfoUuid128List;

                var uuid16List = infos.Find(AdvertiseInfoType.CompleteListServices16Bit) as AdvertiseInfoUuid16List;
                var shortUuid16List = infos.Find(AdvertiseInfoType.IncompleteListServices16Bit) as AdvertiseInfoUuid16List;

                foreach (var uuid in uuidFilter)
                {
                    if (uuid128List != null && uuid128List.Contains(uuid))
                        found = true;
                    if (uuid16List != null && uuid16List.Contains(uuid))
                        found = true;
                    if (shortUuid128List != null && shortUuid128List.Contains(uuid))
                        found = true;
                    if (shortUuid16List != null && shortUuid16List.Contains(uuid))
                        found = true;

                   if (found)
                        break;
                }

                if (!found)
                    return;
            }

            string name;

			var completeName = infos.Find<AdvertiseInfoUtf8>(AdvertiseInfoType.CompleteLocalName);
			if (completeName != null)
			{
				name = completeName.Text;
			}
			else
			{
				var shortName = infos.Find<AdvertiseInfoUtf8>(AdvertiseInfoType.ShortenedLocalName);
				name = shortName != null ? shortName.Text : "";
			}

		    var rssi = (sbyte)advertisementReport.Report.Rssi;
			var bluetoothAddress = new BluetoothAddress(advertisementReport.Report.AdvAddr.ArrayInst.Reverse().ToArray(),
				advertisementReport.Report.AdvAddrType != 0);

			var isUndirected = advertisementReport.Report.EvtType != AdvType.ADV_DISC_UNDIR &&
							advertisementReport.Report.EvtType != AdvType.ADV_CONN_UNDIR;

			EventHelper.TriggerEvent(PeripheralDiscovered, this, new PeripheralDiscoveredEventArgs(
				new Remote.Peripheral(this, bluetoothAddress, name), rssi,
				infos, isUndirected));
		}

		private void ProtocolHandlerOnFrameReceived(object sender, FrameReceivedEventArgs args)
		{
			switch (args.Frame.Id)
			{
				case MessageId.GAPM_CMP_EVT:
					var gapmCmpEvt = args.Frame.ParameterObject as GapmCmpEvt;
					if (gapmCmpEvt == null)
					{
						throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
					}

					if (gapmCmpEvt.Operation == GapmOperationFlags.GAPM_SCAN_ACTIVE & gapmCmpEvt.Status == HostStackErrorCode.GAP_ERR_REJECTED)
					{
						lock (this)
						{
							if (scanEnabled)
							{
								TaskController.Enqueue(new TaskStartScan(this));
							}
						}
					}

					break;

				case MessageId.GAPM_DEVICE_READY_IND:
					Log.Fatal("DEVICE RESET");
					break;

				case MessageId.GAPM_ADV_REPORT_IND:
					if (!scanEnabled)
					{
						break;
					}

					var advReportInd = args.Frame.ParameterObject as GapmAdvReportInd;
					if (advReportInd == null)
					{
						throw new Exception(string.Format("Unexpected object type for message {0}", args.Frame.Id));
					}

					lock (advertiseReportList)
					{
						var newElement = new AdvertiseReportElement(advReportInd.Report);

					    if (newElement.Report.EvtType != AdvType.ADV_SCAN_RESPONSE)
					    {
					        if (newElement.Report.EvtType == AdvType.ADV_CONN_UNDIR || newElement.Report.EvtType == AdvType.ADV_DISC_UNDIR)
					        {
					            advertiseReportList.Add(newElement);
					        }
					        else
					        {
					            HandleAdvertisement(newElement, null);
					        }
					    }
					    else
					    {
					        AdvertiseReportElement elementFound = null;

					        var savedReports = advertiseReportList.ToArray();
					        foreach (var savedReport in savedReports)
					        {
					            if (savedReport.Report.AdvAddr.ArrayInst.SequenceEqual(newElement.Report.AdvAddr.ArrayInst) &&
					                savedReport.Report.AdvAddrType == newElement.Report.AdvAddrType)
					            {
					                if (elementFound == null || savedReport.Time > elementFound.Time)
					                {
					                    elementFound = savedReport;
					                }
					            }
					        }

					        if (elementFound != null)
					        {
					            advertiseReportList.Remove(elementFound);
					            HandleAdvertisement(elementFound, newElement);
					        }
					    }

					    RemoveObsoleteReports();
					}

					break;
			}
		}

		private void DoPing()
		{
			var random = new Random();
			var txBytes = new byte[random.Next(200, 300)];
			random.NextBytes(txBytes);
			TaskController.Enqueue(new TaskPing(this, txBytes));
		}

		private void TaskControllerOnTaskStarted(object sender, TaskStartedEventArgs e)
		{
			// Nothing to do for now
		}

		private void TaskControllerOnTaskCompleted(object sender, TaskCompletedEventArgs e)
		{
			var initTask = e.Task as TaskInitialize;
			if (initTask != null)
			{
				if (e.Result == BleResult.Success)
				{
					SystemInformation = initTask.InfoDictionary;
					EventHelper.TriggerEvent(SystemInformationUpdated, this, new System.EventArgs());
				}
				else
				{
					EventHelper.TriggerEvent(FatalError, this, new FatalErrorEventArgs("Failed to initialize dongle"));
				}
			}

			if (e.Task is TaskConfigure)
			{
				if (e.Result == BleResult.Success)
				{
					Dongle.FrameReceived += ProtocolHandlerOnFrameReceived;
				}
				else
				{
					EventHelper.TriggerEvent(FatalError, this, new FatalErrorEventArgs("Failed to configure dongle"));
				}
			}

			var txPwrTask = e.Task as TaskTxPwr;
			if (txPwrTask != null)
			{
				var txPowerSigned = (sbyte)txPwrTask.TxPower;
				if (e.Result == BleResult.Success)
				{
					Log.Info(string.Format( "TX-Power set to {0}dBm", txPowerSigned));
				}
				else
				{
					Log.Error(string.Format("Failed to set TX-Power to {0}dBm", txPowerSigned));
				}
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
            if (TaskController != null)
		    {
                TaskController.TaskStarted -= TaskControllerOnTaskStarted;
                TaskController.TaskCompleted -= TaskControllerOnTaskCompleted;
                TaskController.Dispose();
                TaskController = null;
		    }

            if (Dongle != null)
		    {
                Dongle.FrameReceived -= ProtocolHandlerOnFrameReceived;
                Dongle.Dispose();
                Dongle = null;
		    }
        }

		#endregion

		#region Additional Helper Classes and Members

        internal class AdvertiseReportElement
        {
			internal AdvReport Report { get; }
			internal DateTime Time { get; set; }

            internal AdvertiseReportElement(AdvReport report)
            {
                Time = DateTime.UtcNow;
                Report = report;
            }
        }

        /// <summary>
        /// The logger instance.
        /// </summary>
        public ILog Log { get; }

        /// <summary>
        /// The dongle HAL.
        /// </summary>
        public Dongle Dongle { get; private set; }

        /// <summary>
        /// The serialized task queue.
        /// </summary>
        internal TaskControllerParallel TaskController { get; private set; }

		/// <summary>
		/// Contains the central's name as well as its firmware and file revision.
		/// </summary>
		public IDictionary<string, string> SystemInformation { get; private set; }

	    /// <summary>
		/// Collected Report Events from older and newly peripherals
		/// </summary>
		private readonly List<AdvertiseReportElement> advertiseReportList;

	    /// <summary>
	    /// The central has encountered a permanent error and should be restarted.
	    /// </summary>
		public event EventHandler<FatalErrorEventArgs> FatalError = (e, o) => { };

        /// <summary>
        /// Fired if the <see cref="ICentral.BluetoothState"/> changed.
        /// </summary>
	    public event EventHandler<BluetoothStateChangedEventArgs> BluetoothStateChanged = (e, o) => { };

		/// <summary>
		/// Gets fired when the system information (what can be retrieved by the <see cref="SystemInformation"/> property) is updated.
		/// </summary>
        public event EventHandler<System.EventArgs> SystemInformationUpdated = (e, o) => { };

        #endregion /////////////////////////////////////////
    }
}
