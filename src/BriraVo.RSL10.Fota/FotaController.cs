/*
 * Runs a firmware update over BLE. Each pass of a loop connects, reads device info from the update
 * service, reboots the device into its bootloader if the data characteristic is missing, and
 * otherwise sends either the FOTA image or the application image. The loop then disconnects and
 * repeats until the application image has been sent. Outgoing data passes from FotaFrameHandler to
 * HdlcFlowControl, then to CobsFraming, and finally to this class's Transmit, which writes to the
 * data characteristic. Notifications come back through the IDataExchange DataReceived event. The
 * current peripheral, the step, the token and the characteristics are fields shared by all these
 * steps, so InitPeripheral must run before the device checks and InitializeDataCharacteristic must
 * run before SendFirmware.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Extention;
using Arendi.BleLibrary.Local;
using Arendi.BleLibrary.Remote;
using Arendi.BleLibrary.Service;
using Arendi.DotNETLibrary.Log;
using BriraVo.RSL10.Fota.Protocol;

namespace BriraVo.RSL10.Fota
{
    public class FotaController : IUpdateProvider, IDataExchange, IDisposable
    {
        private const string ServiceUuidDefault = "b2152466-d600-11e8-9f8b-f2801f1b9fd1";
        private const string DataCharacteristicUuid = "b2152466-d601-11e8-9f8b-f2801f1b9fd1";
        private const string DeviceIdCharacteristicUuid = "b2152466-d602-11e8-9f8b-f2801f1b9fd1";
        private const string BootloaderVersionCharacteristicUuid = "b2152466-d603-11e8-9f8b-f2801f1b9fd1";
        private const string BleStackVersionCharacteristicUuid = "b2152466-d604-11e8-9f8b-f2801f1b9fd1";
        private const string ApplicationVersionCharacteristicUuid = "b2152466-d605-11e8-9f8b-f2801f1b9fd1";
        private const string BleStackBuildIdCharacteristicUuid = "b2152466-d606-11e8-9f8b-f2801f1b9fd1";
        private const string EnterFotaCharacteristicUuid = "b2152466-d607-11e8-9f8b-f2801f1b9fd1";

        /// <summary>
        /// Time in ms (2 minutes) that SendFirmware waits for a response frame or a disconnect
        /// after the download starts.
        /// </summary>
        private const int FotaTimeout = 120000;

        #region Class variables

        /// <summary>
        /// The peripheral all BLE calls go to; RebootToBootloader replaces it with the peripheral
        /// found in bootloader mode.
        /// </summary>
        private IPeripheral selected;

        private FotaOptions fotaOptions;
        /// <summary>
        /// Decides whether the update loop repeats, and is sent with every progress event.
        /// </summary>
        private FotaUpdateStep updateStep;
        /// <summary>
        /// Token from the public Update call, used by most connection and transfer waits.
        /// </summary>
        private CancellationToken token;

        private HdlcFlowControl hdlcFlowControl;
        private CobsFraming lowerCobs;

        #endregion
        
        #region Connection services and characteristics

        /// <summary>
        /// Replaced by the FOTA image's service UUID when the file has one; otherwise it keeps its
        /// current value, which is the default on a new controller.
        /// </summary>
        private string ServiceUuid = ServiceUuidDefault;

        private ICharacteristic dataCharacteristic;
        private ICharacteristic deviceIdCharacteristic;

        private ICharacteristic bootloaderVersionCharacteristic;
        private ICharacteristic bleStackVersionCharacteristic;
        private ICharacteristic applicationVersionCharacteristic;
        private ICharacteristic bleStackBuildIdCharacteristic;
        private ICharacteristic enterFotaCharacteristic;

        #endregion

        #region Protocol

        private FotaFrameHandler fotaFrameHandler;

        /// <summary>
        /// Raised for each frame the frame handler delivers; it starts with an empty handler so it
        /// can be invoked without a null check.
        /// </summary>
        internal event EventHandler<DataReceivedEventArgs> FrameDataReceived = (d, e) => {};

        #endregion

        #region Public properties

        public byte[] DeviceId { get; private set; }
        public FirmwareVersion BootloaderVersion { get; private set; }
        public FirmwareVersion BleStackVersion { get; private set; }
        public FirmwareVersion ApplicationVersion { get; private set; }
        public byte[] FotaBuildId { get; private set; }
        public ILog Log { get; private set; }

        #endregion

        public event EventHandler<FotaProgressEventArgs> Progress = (d, e) => { };
        public event EventHandler<FotaCompletedEventArgs> Completed = (d, e) => { };

        #region Constructor

        /// <summary>
        /// The protocol stack is built once here and is reused for every transfer.
        /// </summary>
        public FotaController()
        {
            Log = LogManager.GetLogger(typeof(FotaController));
            InitProtocol();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The source must be a FotaFile, otherwise the update fails with GeneralError. A missing
        /// options object, or one of another type, becomes a default FotaOptions. Completed is
        /// raised once, with Success or with the failure's status, and the exception is then
        /// rethrown to the caller.
        /// </summary>
        public void Update(IEnhancedPeripheral peripheral, object source, object options, CancellationToken token)
        {
            try
            {
                var fotaSource = source as FotaFile;
                if (fotaSource == null)
                {
                    throw new FotaException("Invalid source. The source has to be from type FotaFile", FotaStatus.GeneralError);
                }

                var fotaOptions = options as FotaOptions;
                if (fotaOptions == null)
                {
                    fotaOptions = new FotaOptions(); // default options.
                }

                // The service UUID is taken from the FOTA image before any connection, because
                // both the service lookup and the bootloader scan use it.
                if (fotaSource.FotaImage.FotaServiceUuid != null)
                {
                    ServiceUuid = fotaSource.FotaImage.FotaServiceUuid.ToString();
                }

                // Stored before the private Update runs, because the helper methods read the field
                // rather than taking the token as a parameter.
                this.token = token;
                Update(peripheral, fotaSource, fotaOptions);

                OnCompleted(FotaStatus.Success);
            }
            catch (FotaException exception)
            {
                OnCompleted(exception.Status);
                throw;
            }
            catch (Exception)
            {
                OnCompleted(FotaStatus.GeneralError);
                throw;
            }
        }

        private void OnCompleted(FotaStatus status)
        {
            try
            {
                // Exceptions from handlers are logged and swallowed, so they cannot replace the
                // update's own outcome or rethrown exception.
                Completed(this, new FotaCompletedEventArgs(status));
            }
            catch (Exception exception)
            {
                Log.Error("Exception in FotaController.Completed handler: " + exception.Message);
            }
        }

        private void SetUpdateStep(FotaUpdateStep step)
        {
            updateStep = step;
            // A 0/0 progress event lets listeners see the new step before any transfer counts
            // arrive.
            OnProgress(0, 0);
        }
        
        /// <summary>
        /// A typical run for a device running its application takes three passes. On pass 1 there
        /// is no data characteristic, so the device is rebooted and selected becomes the bootloader
        /// peripheral. On pass 2 the build ids differ, so the FOTA image is sent and the step stays
        /// UpdateFotaImage. On pass 3 the build ids match, so the application image is sent and the
        /// step becomes Finished, which ends the loop.
        /// </summary>
        private void Update(IEnhancedPeripheral peripheral, FotaFile source, FotaOptions options)
        {
            // Copied to a local and cleared on first use, so a forced FOTA image is sent only once
            // per call and later passes compare build ids.
            bool forceUpdate = options.ForceUpdate;

            Log.Info("Start update");

            // The peripheral must be an IManagedPeripheral; its wrapped Peripheral is the one
            // connected and driven.
            selected = (peripheral as IManagedPeripheral).Peripheral;
            selected.Central.StopScan();
            
            fotaOptions = options;

            do
            {
                SetUpdateStep(FotaUpdateStep.Establish); // first step

                if (!selected.IsConnected)
                {
                    Log.Info("Peripheral is not connected, connect");
                    Connect(selected);
                }
                else
                {
                    Log.Info("DiscoverServices");
                    selected.DiscoverServices(15 * 1000, token);
                    Log.Info("Ready");
                }

                InitPeripheral(selected, options, CancellationToken.None /* Not the update token */);

                // The bootloader is recognized by its data characteristic, which the application
                // firmware does not expose.
                if (!IsInBootloader())
                {
                    Log.Info("Peripheral is not in bootloader, reboot");

                    SetUpdateStep(FotaUpdateStep.RebootToBootloader);
                    RebootToBootloader();
                }
                else
                {
                    // Asks for a 251-byte data length and a 247-byte ATT MTU; if the MTU is
                    // granted, MaxDataLength becomes 247 - 3 = 244 bytes per write.
                    selected.UpdateDataLength(new DataLengthSet(251, 251), 2000, token);

                    // increase attmtu.
                    selected.ExchangeAttMtu(247, 2000, token);

                    // set in connection parameter
                    selected.UpdateParameter(new ParameterSet(12, 0, 100), 2000, token);
                    
                    if (BootloaderVersion != null)
                    {
                        Log.Info(string.Format("BootloaderVersion: {0}", BootloaderVersion));
                    }

                    if (BleStackVersion != null)
                    {
                        Log.Info(string.Format("BleStackVersion: {0}", BleStackVersion));
                    }

                    if (ApplicationVersion != null)
                    {
                        Log.Info(string.Format("ApplicationVersion: {0}", ApplicationVersion));
                    }

                    // Throws before any firmware is sent if the device id does not fit the file.
                    CheckDeviceId(source);

                    // A null build id means the characteristic was missing or could not be read,
                    // so there is nothing to compare against.
                    if (FotaBuildId == null)
                    {
                        Log.Error("FotaBuildId is null, update not permitted");
                        throw new FotaException("Failed to read FotaBuildId", FotaStatus.GeneralError);
                    }

                    if (forceUpdate)
                    {
                        forceUpdate = false;
                        Log.Info("Update of bootloader forced");
                        SetUpdateStep(FotaUpdateStep.UpdateFotaImage);
                        OnProgress(0, 0);
                    }
                    else if (!FotaBuildId.SequenceEqual(source.FotaImage.BuildId))
                    {
                        Log.Info("FotaBuildIds not equal, update fota image first");
                        SetUpdateStep(FotaUpdateStep.UpdateFotaImage);
                        OnProgress(0, 0);
                    }
                    else
                    {
                        Log.Info(string.Format("FotaBuildIds are equal, update app image: {0}", source.AppImage.Version));
                        SetUpdateStep(FotaUpdateStep.UpdateAppImage);
                        OnProgress(0, 0);
                    }

                    try
                    {
                        InitializeDataCharacteristic(selected);
                        // After the FOTA image is sent the step stays UpdateFotaImage, so the loop
                        // reconnects and re-reads the build id on the next pass.
                        if (updateStep == FotaUpdateStep.UpdateFotaImage)
                        {
                            Log.Info(string.Format("Update fota image: {0}", source.FotaImage.Version));
                            SendFirmware(source.FotaImage.ImageData);
                            OnProgress(0, 0);
                        }
                        else
                        {
                            SendFirmware(source.AppImage.ImageData);
                            SetUpdateStep(FotaUpdateStep.Finished);
                        }
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception.Message);
                        throw;
                    }
                    finally
                    {
                        // This runs whether or not the transfer succeeded, so each pass ends
                        // disconnected and with the notification handler removed.
                        if (selected.IsConnected)
                        {
                            try
                            {
                                // A 200 ms pause before disconnecting; the token can cancel it.
                                Task.Delay(200 /* ms */, token).Wait(token);
                                selected.Disconnect(3 * 1000, token);
                            }
                            catch (Exception)
                            {
                                Log.Warn("Teardonw failed");
                            }
                        }
                        DeinitializeDataCharacteristic(selected);
                    }
                }
            } while (updateStep != FotaUpdateStep.Finished);

            Log.Info("Update finished with success");
        }

        /// <summary>
        /// The device id read from the device must equal the FOTA image's id and, if an application
        /// image is present, the application image's id as well. A device id of 16 zero bytes skips
        /// both comparisons. A missing FOTA image or a missing id on either side fails with
        /// GeneralError, and a mismatch fails with DeviceIdMismatch.
        /// </summary>
        private void CheckDeviceId(FotaFile file)
        {
            if (file.FotaImage == null)
            {
                throw new FotaException("No fota image provided, update not permitted", FotaStatus.GeneralError);
            }

            if (DeviceId == null || file.FotaImage.DeviceId == null)
            {
                throw new FotaException("Device id not set, update not permitted", FotaStatus.GeneralError);
            }

            if (DeviceId.SequenceEqual(new byte[16]))
            {
                Log.Info("Device id is 0, update permitted");
                return;
            }

            if (!DeviceId.SequenceEqual(file.FotaImage.DeviceId))
            {
                throw new FotaException("Device ids are not equal, update not permitted", FotaStatus.DeviceIdMismatch);
            }

            if (file.AppImage != null)
            {
                if (file.AppImage.DeviceId == null || !DeviceId.SequenceEqual(file.AppImage.DeviceId))
                {
                    throw new FotaException("Device ids are not equal, update not permitted", FotaStatus.DeviceIdMismatch);
                }
            }

            Log.Info("Device ids match, update permitted");
        }

        /// <summary>
        /// Triggers a reboot through the options callback or by writing 1 to the enter-FOTA
        /// characteristic, then waits up to 10 s for the link to drop, forcing a disconnect
        /// otherwise, and waits DelayAfterDisconnect ms. Any failure in that phase, cancellation
        /// included, becomes a FotaException with GeneralError. If the callback gave no peripheral,
        /// a scan filtered on ServiceUuid takes the first device found within 5 s. The result
        /// becomes selected.
        /// </summary>
        private void RebootToBootloader()
        {
            SemaphoreSlim disconnected = new SemaphoreSlim(0);

            EventHandler<DisconnectedEventArgs> onDisconnected = (d, e) =>
            {
                disconnected.Release();
            };

            IPeripheral dfuPeripheral = null;

            try
            {
                // Subscribed before the reboot is triggered, so a disconnect that happens during
                // the write is still counted.
                selected.Disconnected += onDisconnected;

                if (fotaOptions.RebootToBootloaderFunc != null)
                {
                    dfuPeripheral = fotaOptions.RebootToBootloaderFunc(selected);
                }
                else
                {
                    if (enterFotaCharacteristic == null)
                    {
                        throw new FotaException("Failed to reboot into bootloader, enter fota characteristic not available", FotaStatus.GeneralError);
                    }

                    try
                    {
                        // Written without response; a ConnectionTimeout from this write is
                        // ignored, while any other BLE error is rethrown.
                        enterFotaCharacteristic.WriteData(new byte[] { 1 }, WriteType.WithoutResponse, 4 * 1000, default(CancellationToken));
                    }
                    catch (BleException exception)
                    {
                        if (exception.Result != BleResult.ConnectionTimeout)
                        {
                            throw;
                        }
                    }
                }

                if (!disconnected.Wait(10 * 1000, token))
                {
                    Log.Info("Disconnect timeout, force disconnect");
                    try
                    {
                        selected.Disconnect(3 * 1000, token);
                    }
                    catch (Exception exception)
                    {
                        Log.Info("Disconnect failed, " + exception.Message);
                    }
                }
                else
                {
                    Log.Info("Device properly disconnected");
                }

                Task.Delay(fotaOptions.DelayAfterDisconnect, token).Wait(token);
            }
            catch (Exception exception)
            {
                Log.Warn("Failed to reboot to bootloader, " + exception.Message);
                throw new FotaException("Failed to reboot to bootloader", FotaStatus.GeneralError);
            }
            finally
            {
                selected.Disconnected -= onDisconnected;
            }

            if (dfuPeripheral == null)
            {
                Log.Info("Search for device in FOTA mode");

                var dfuPeripheralFound = new SemaphoreSlim(0);

                selected.Central.StopScan();
                EventHandler<PeripheralDiscoveredEventArgs> onPeripheralDiscovered = (sender, args) =>
                {
                    // The lock and the null check make sure only the first discovered peripheral
                    // is kept and the semaphore is released only once.
                    lock (dfuPeripheralFound)
                    {
                        if (dfuPeripheral == null)
                        {
                            dfuPeripheral = args.Peripheral;
                            dfuPeripheralFound.Release();
                        }
                    }
                };

                try
                {
                    selected.Central.PeripheralDiscovered += onPeripheralDiscovered;
                    // Only devices advertising the update service UUID are reported.
                    selected.Central.StartScan(new Uuid[] { new Uuid(ServiceUuid) });

                    if (!dfuPeripheralFound.Wait(5 * 1000, token))
                    {
                        Log.Warn("Device in FOTA mode not found!");
                        throw new FotaException("No device in FOTA mode found", FotaStatus.GeneralError);
                    }
                    Task.Delay(100 /* ms */).Wait(token);
                }
                catch (FotaException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    Log.Warn("Exception while searching for peripheral: " + exception.Message);
                    throw exception;
                }
                finally
                {
                    // The handler is removed and the scan stopped whether or not a device was
                    // found.
                    selected.Central.PeripheralDiscovered -= onPeripheralDiscovered;
                    selected.Central.StopScan();
                }
            }

            selected = dfuPeripheral;
        }

        /// <summary>
        /// Tries up to 3 times, each with a 10 s connect and a 15 s service discovery, pausing 500
        /// ms after each failed try, including the last. Cancellation is rethrown at once; after
        /// three failures the last exception is rethrown.
        /// </summary>
        private void Connect(IPeripheral peripheral)
        {
            Exception connectException = null;

            for (int i = 0; i < 3; i++)
            {
                try
                {
                    Log.Info("Connect");
                    peripheral.Connect(10 * 1000, token);
                    Log.Info("DiscoverServices");
                    peripheral.DiscoverServices(15 * 1000, token);
                    Log.Info("Ready");
                    return;
                }
                catch (OperationCanceledException)
                {
                    Log.Warn("Connect cancelled");
                    throw;
                }
                catch (Exception exception)
                {
                    connectException = exception;
                }

                Task.Delay(500 /* ms */, token).Wait(token);
            }
            Log.Info("Failed to connect to device");
            if (connectException != null)
            {
                throw connectException;
            }
        }

        private bool IsInBootloader()
        {
            // A peripheral that is not connected is never treated as being in the bootloader.
            if (selected.State != State.Connected)
            {
                return false;
            }
            if (selected.FindCharacteristic(new Uuid(DataCharacteristicUuid)) != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A local token source is cancelled on disconnect and again once the wait ends, so the
        /// download work passed this token stops in either case. The reply frame must have at least
        /// 6 bytes, and byte 1 is read as a FotaStatus; any status other than Success throws with
        /// that status. If the link drops before a reply arrives, outframe stays null and the
        /// result is "No response received".
        /// </summary>
        private void SendFirmware(byte[] data)
        {            
            using (CancellationTokenSource tokenSource = new CancellationTokenSource())
            {
                CancellationToken token = tokenSource.Token;
                AutoResetEvent disconnectedAutoResetEvent = new AutoResetEvent(false);
                AutoResetEvent frameReceivedAutoResetEvent = new AutoResetEvent(false);

                byte[] outframe = null;
                EventHandler<DataReceivedEventArgs> onFrameReceived = (sender, args) =>
                {
                    outframe = args.Data;
                    frameReceivedAutoResetEvent.Set();
                };

                EventHandler<DisconnectedEventArgs> onDisconnected = (sender, args) =>
                {
                    tokenSource.Cancel();
                    disconnectedAutoResetEvent.Set();
                };

                try
                {
                    selected.Disconnected += onDisconnected;
                    fotaFrameHandler.DataReceived += onFrameReceived;
                    
                    fotaFrameHandler.ImageDownload(data, token);
                    
                    // Returns when a frame arrives or the peripheral disconnects, whichever
                    // happens first; after FotaTimeout it throws TimeoutException.
                    int ret = WaitHandle.WaitAny(new WaitHandle[] { disconnectedAutoResetEvent, frameReceivedAutoResetEvent }, FotaTimeout);

                    tokenSource.Cancel();

                    if (ret == WaitHandle.WaitTimeout)
                    {
                        throw new TimeoutException("Failed to transmit firmware file");
                    }
                }
                catch (Exception exception)
                {
                    Log.Error(exception.Message);
                    throw;
                }
                finally
                {
                    fotaFrameHandler.DataReceived -= onFrameReceived;
                    selected.Disconnected -= onDisconnected;
                }
                if (outframe == null || outframe.Length < 6)
                {
                    throw new FotaException("No response received", FotaStatus.GeneralError);
                }
                var status = (FotaStatus) outframe[1];
                if (status != FotaStatus.Success)
                {
                    throw new FotaException(string.Format("{0}", status), status);
                }
            }
        }

        #endregion

        #region Fota protocol

        /// <summary>
        /// Builds the stack bottom-up: COBS framing with an inverted CCITT CRC on top of this
        /// controller, HDLC flow control with a window of 4 frames, 2 retries and 500 ms
        /// acknowledge timeout, and the frame handler on top. The null checks keep existing layers
        /// if the method is called again.
        /// </summary>
        private void InitProtocol()
        {
            if (lowerCobs == null)
            {
                lowerCobs = new CobsFraming(this, new CcittCrcProvider { Invert = true })
                {
                    MaxDataLength = 258
                };
            }

            if (hdlcFlowControl == null)
            {
                HdlcConfiguration configuration = new HdlcConfiguration
                {
                    MaxDataLength = 160,
                    TransmitWindowSize = 4,
                    TransmitMaxRetryCount = 2,
                    TransmitAcknowledgeTimeout = 500
                };

                hdlcFlowControl = new HdlcFlowControl(lowerCobs, configuration);
            }

            if (fotaFrameHandler == null)
            {
                fotaFrameHandler = new FotaFrameHandler(hdlcFlowControl);
                fotaFrameHandler.DataReceived += FotaFrameHandlerOnDataReceived;
                fotaFrameHandler.ProgressChanged += FotaFrameHandlerOnProgressChanged;
            }
        }

        private void FotaFrameHandlerOnProgressChanged(int current, int total)
        {
            OnProgress(current, total);
        }

        /// <summary>
        /// Exceptions from handlers are logged and swallowed, so a faulty listener cannot abort the
        /// transfer.
        /// </summary>
        private void OnProgress(int current, int total)
        {
            try
            {
                Progress(this, new FotaProgressEventArgs(current, total, updateStep));
            }
            catch (Exception exception)
            {
                Log.Error("Exception in FotaController.Progress handler: " + exception.Message);
            }
        }

        #endregion

        #region Peripheral initialization

        /// <summary>
        /// Each characteristic is optional. Each read has a 4 s timeout and no cancellation, and a
        /// failed read is only logged, leaving the property unchanged. A version record that is not
        /// exactly 8 bytes makes FirmwareVersion throw, which is caught here too. Only a missing
        /// service is fatal.
        /// </summary>
        private void InitPeripheral(IPeripheral peripheral, FotaOptions options, CancellationToken token)
        {
            IService fotaService = peripheral.FindService(ServiceUuid.ToLower());
            if (fotaService == null)
            {
                Log.Error("Update service not found!");
                throw new Exception("Service not found");
            }
            deviceIdCharacteristic = fotaService.GetCharacteristic(DeviceIdCharacteristicUuid);
            bootloaderVersionCharacteristic = fotaService.GetCharacteristic(BootloaderVersionCharacteristicUuid);
            bleStackVersionCharacteristic = fotaService.GetCharacteristic(BleStackVersionCharacteristicUuid);
            applicationVersionCharacteristic = fotaService.GetCharacteristic(ApplicationVersionCharacteristicUuid);
            bleStackBuildIdCharacteristic = fotaService.GetCharacteristic(BleStackBuildIdCharacteristicUuid);
            enterFotaCharacteristic = fotaService.GetCharacteristic(EnterFotaCharacteristicUuid);

            try
            {
                if (deviceIdCharacteristic != null)
                {
                    DeviceId = deviceIdCharacteristic.ReadData(4 * 1000, default(CancellationToken));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message);
            }

            try
            {
                if (bootloaderVersionCharacteristic != null)
                {
                    BootloaderVersion = new FirmwareVersion(bootloaderVersionCharacteristic.ReadData(4 * 1000, default(CancellationToken)));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message);
            }

            try
            {
                if (bleStackVersionCharacteristic != null)
                {
                    BleStackVersion = new FirmwareVersion(bleStackVersionCharacteristic.ReadData(4 * 1000, default(CancellationToken)));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message);
            }

            try
            {
                if (applicationVersionCharacteristic != null)
                {
                    ApplicationVersion = new FirmwareVersion(applicationVersionCharacteristic.ReadData(4 * 1000, default(CancellationToken)));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message);
            }

            try
            {
                if (bleStackBuildIdCharacteristic != null)
                {
                    FotaBuildId = bleStackBuildIdCharacteristic.ReadData(4 * 1000, default(CancellationToken));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message);
            }
        }

        /// <summary>
        /// The characteristic must be writable. Notifications are enabled before the COBS and HDLC
        /// layers reset their exchange state, so replies to the first frames can be received.
        /// </summary>
        private void InitializeDataCharacteristic(IPeripheral peripheral)
        {
            IService fotaService = peripheral.FindService(ServiceUuid.ToLower());
            if (fotaService == null)
            {
                Log.Error("Update service not found!");
                throw new Exception("Service not found");
            }

            dataCharacteristic = fotaService.GetCharacteristic(DataCharacteristicUuid);

            if ((dataCharacteristic.Permission & Permission.Write) != Permission.Write)
            {
                Log.Error("Data characteristic is not writable");
                throw new Exception("Data characteristic is not writable");
            }

            dataCharacteristic.Log.Level = LogLevel.Trace;
            dataCharacteristic.NotificationReceived += OnDataNotificationReceived;
            dataCharacteristic.ChangeNotification(true, 4 * 1000, token);

            lowerCobs.InitializeDataExchange();
            hdlcFlowControl.InitializeDataExchange();
        }

        private void DeinitializeDataCharacteristic(IPeripheral peripheral)
        {
            // Only the notification handler is removed; the characteristic reference stays in
            // place.
            dataCharacteristic.NotificationReceived -= OnDataNotificationReceived;
        }

        #endregion

        #region IDataExchange implementation

        /// <summary>
        /// Explicit interface event that routes subscribers, the COBS layer among them, to the
        /// private dataReceived event.
        /// </summary>
        event EventHandler<DataReceivedEventArgs> IDataExchange.DataReceived
        {
            add { dataReceived += value; }
            remove { dataReceived -= value; }
        }

        int IDataExchange.MaxDataLength
        {
            get
            {
                IPeripheral peripheral = selected;
                // The 3 bytes of ATT write header are subtracted from the MTU; before any
                // peripheral is set, 20 bytes is used, matching the 23-byte minimum MTU.
                return peripheral == null ? 20 : peripheral.AttMtu - 3;
            }
        }

        private event EventHandler<DataReceivedEventArgs> dataReceived = (d, e) => {};

        public void InitializeDataExchange()
        {
        }

        /// <summary>
        /// Each chunk from the COBS layer becomes one write without response, with a 4 s timeout
        /// and the update's token.
        /// </summary>
        public void Transmit(byte[] data)
        {
            dataCharacteristic.WriteData(data, WriteType.WithoutResponse, 4 * 1000, token);
        }

        private void FotaFrameHandlerOnDataReceived(object sender, DataReceivedEventArgs e)
        {
            FrameDataReceived(this, e);
        }

        private void OnDataNotificationReceived(object sender, NotificationReceivedEventArgs args)
        {
            // Passes the raw notification payload up to the protocol layers.
            dataReceived(this, new DataReceivedEventArgs(args.Data));
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            // Disposes the COBS and HDLC layers and clears the fields.
            if (lowerCobs != null)
            {
                lowerCobs.Dispose();
                lowerCobs = null;
            }

            if (hdlcFlowControl != null)
            {
                hdlcFlowControl.Dispose();
                hdlcFlowControl = null;
            }
        }

        #endregion
    }
}
