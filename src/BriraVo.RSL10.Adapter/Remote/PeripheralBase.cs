using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Local;
using Arendi.BleLibrary.Remote;
using Arendi.BleLibrary.Service;
using Arendi.BleLibrary.Utility;
using Arendi.DotNETLibrary.Log;
using BriraVo.RSL10.Adapter.Utility;

namespace BriraVo.RSL10.Adapter.Remote
{
    /// <summary>
    /// Peripheral that represents a physical BLE peripheral (device). Can be used to discover services.
    /// </summary>
    public abstract class PeripheralBase : IPeripheral, IDisposable
    {
        #region Private constants

        private const string RestrictedExceptionString = "This library is restricted to use with a certain number of services. " +
                      "Please contact Example Vendor Ltd if you wish to have a more open version of this library";

        /// <summary>
        /// The minimum ATT MTU of BLE.
        /// </summary>
        internal const int AttMtuMinimum = 23;

        #endregion
        
        #region Private fields

        private string name;
        private readonly object servicesAccessLock = new object();
        private ParameterSet parameter;
        private bool parameterSupported;
        private SecuritySet security;
        private bool securitySupported;
        private DataLengthSet dataLength;
        private bool dataLengthSupported;
        private PhySet phy;
        private bool phySupported;
        private int attMtu;
        private bool attMtuSupported;

        #endregion

        #region Protected properties
        
        /// <summary>
        /// Collection of BLE services representing the peripheral's service database
        /// </summary>
        protected List<IService> Services { get; private set; }

        #endregion

        #region Public properties

        /// <summary>
        /// Logger used by peripheral and its services
        /// </summary>
        public ILog Log { get; }

        /// <summary>
        /// Local central
        /// </summary>
        public ICentral Central { get; private set; }

        /// <summary>
        /// Peripheral UUID (temporary UUID dependent on the platform e.g. iOS and macOS)
        /// </summary>
        public Uuid Uuid { get; private set; }
        
        /// <summary>
        /// Human readable name of the peripheral. If no name could be found, "(null)" will be returned.
        /// </summary>
        public string Name
        {
            // Only null is mapped to "(null)"; an empty name is returned as it is.
            get { return name ?? "(null)"; }
            set { name = value; }
        }

        /// <summary>
        /// Address of the peripheral. This is the address that is advertised, but not the real address that is used. Needed for example for bonding.
        /// </summary>
        public BluetoothAddress Address { get; }

        /// <summary>
        /// Connection state of the peripheral
        /// </summary>
        public bool IsConnected => State == State.Connected;

        /// <summary>
        /// Current peripheral state (disconnected, connecting, connected or disconnecting)
        /// </summary>
        public State State { get; private set; }

        /// <summary>
        /// Maximum length of the data that can be written to a characteristic without signal as an array of bytes 
        /// </summary>
        public virtual int MaxWriteLength
        {
            get
            {
                try
                {
                    // AttMtu throws a BleException until OnAttMtuChanged has been called at least
                    // once, so the catch yields 20 bytes before any MTU is known. Three bytes of
                    // each ATT packet go to the opcode and the attribute handle. An MTU of 247
                    // gives 244 bytes and the minimum MTU of 23 gives 20; any smaller or zero MTU
                    // is raised back to 20 by Math.Max.
                    return Math.Max(20, AttMtu - 3);
                }
                catch (Exception)
                {
                    return 20;
                }
            }
        }

        /// <summary>
        /// Bond that was last discovered to the peripheral
        /// </summary>
        public IBond Bond { get; private set; }
        
        /// <summary>
        /// Connection parameter that were last discovered from or configured for the peripheral
        /// </summary>
        public virtual ParameterSet Parameter
        {
            get
            {
                // This throws until OnParameterChanged has been called once. After that it can
                // return null.
                if (!parameterSupported)
                {
                    throw new BleException(BleResult.NotSupported, "Connection parameters not supported");
                }
                return parameter;
            }
        }

        /// <summary>
        /// Security that was negotiated with the peripheral
        /// </summary>
        public virtual SecuritySet Security
        {
            get
            {
                if (!securitySupported)
                {
                    throw new BleException(BleResult.NotSupported, "Security not supported");
                }
                return security;
            }
        }

        /// <summary>
        /// Data length that was negotiated with the peripheral
        /// </summary>
        public virtual DataLengthSet DataLength
        {
            get
            {
                if (!dataLengthSupported)
                {
                    throw new BleException(BleResult.NotSupported, "Data length not supported");
                }
                return dataLength;
            }
        }
        
        /// <summary>
        /// PHY that was used to received the connection event (throws BleException if not available)
        /// </summary>
        public virtual PhySet Phy
        {
            get
            {
                if (!phySupported)
                {
                    throw new BleException(BleResult.NotSupported, "Phys not supported");
                }
                return phy;
            }
        }

        /// <summary>
        /// MTU that was negotiated with the peripheral
        /// </summary>
        public int AttMtu
        {
            get
            {
                // This throws until OnAttMtuChanged has been called once. After that it can return
                // 0.
                if (!attMtuSupported)
                {
                    throw new BleException(BleResult.NotSupported, "ATT MTU not supported");
                }
                return attMtu;
            }
        }

        /// <summary>
        /// Gets a thread-safe list of all current services (last discovered service list).
        /// </summary>
        public IEnumerable<IService> ServiceList
        {
            get
            {
                lock (servicesAccessLock)
                {
                    // ToList copies the list under the lock. Callers get a snapshot they can
                    // enumerate while services are cleared or added on another thread; later
                    // changes do not show up in it.
                    return Services.ToList();
                }
            }
        }

        #endregion

        #region Internal standard constructor

        internal PeripheralBase(ICentral central, Uuid uuid, BluetoothAddress address, string name, string loggerName)
        {
            // The logger name includes the extended address, or the upper-case UUID when no
            // address is given, followed by the name as passed in (which may be null).
            Log = LogManager.GetLogger(loggerName + " [" + (address != null ? address.ToExtendedString() : uuid.ToStringUpper()) + ", " + name + "]");
            Central = central;
            this.Uuid = uuid;
            this.Address = address;
            this.name = name;
            parameter = null;
            security = null;
            dataLength = null;
            attMtu = 0;
            // All optional link values start as unsupported, so their getters throw until the
            // matching On…Changed method is called.
            Services = new List<IService>();
            parameterSupported = false;
            securitySupported = false;
            dataLengthSupported = false;
            phySupported = false;
            attMtuSupported = false;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// This methods attempts to connect to the peripheral.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <param name="timeout">Connection timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the connect operation. If no cancellation support is needed, don't specify this parameter</param>
        public void Connect(int timeout, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only the Connected state short-circuits. In Connecting or Disconnecting, ConnectImpl
            // is still called.
            if (State == State.Connected)
            {
                Log.Info("The peripheral is already connected");
                return;
            }
            Log.Info("Connect...");
            try
            {
                ConnectImpl(timeout, cancellationToken);
            }
            catch (Exception e)
            {
                Log.Warn("Unable to connect peripheral", e);
                throw;
            }
        }
        
        /// <summary>
        /// This methods attempts to disconnect from the peripheral.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <param name="timeout">Disconnection timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the disconnect operation. If no cancellation support is needed, don't specify this parameter</param>
        public void Disconnect(int timeout, CancellationToken cancellationToken = default(CancellationToken))
        {
            // There is no state check here, so DisconnectImpl runs even when already disconnected
            // and decides for itself what that means.
            Log.Info("Disconnect...");
            try
            {
                DisconnectImpl(timeout, cancellationToken);
            }
            catch (Exception e)
            {
                Log.Warn("Unable to disconnect peripheral", e);
                throw;
            }
        }

        /// <summary>
        /// This methods attempts to discover the peripheral's service database.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <param name="timeout">Discovery timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the operation. If no cancellation support is needed, don't specify this parameter</param>
        /// <returns>Discovery result list of discovered services</returns>
        public List<IService> DiscoverServices(int timeout, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The check runs before DisconnectImpl or any other Impl call, so nothing is sent
            // while not connected. The same guard appears in every operation below that needs a
            // link.
            if (!IsConnected)
            {
                Log.Error("Failed to discover services, peripheral is not connected");
                throw ExceptionHelper.ResultToException(BleResult.NotConnected, "Discover services only possible if peripheral is connected");
            }
            Log.Info("Discover services...");
            try
            {
                // The log loop below walks every characteristic and descriptor. An exception
                // thrown while logging is caught and rethrown like a discovery failure, and the
                // discovered list is then not returned.
                List<IService> services = DiscoverServicesImpl(timeout, cancellationToken);
                foreach (IService service in services)
                {
                    Log.Info("  Service " + service.ToString());
                    foreach (ICharacteristic characteristic in service.Characteristics)
                    {
                        Log.Info("  - " + characteristic.ToString());
                        foreach (KeyValuePair<DescriptorType, IDescriptor> kvp in characteristic.Descriptors)
                        {
                            Log.Info("    > " + kvp.Value.ToString());
                        }
                    }
                }
                Log.Info($"Services discovered ({services.Count} services)");
                return services;
            }
            catch (Exception e)
            {
                Log.Warn("Unable to discover services from peripheral", e);
                throw;
            }
        }
        
        /// <summary>
        /// This methods attempts to read the peripheral's RSSI.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <param name="timeout">Discovery timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the operation. If no cancellation support is needed, don't specify this parameter</param>
        /// <returns>RSSI in dBm</returns>
        public int ReadRssi(int timeout, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!IsConnected)
            {
                Log.Error("Failed to read RSSI, peripheral is not connected");
                throw ExceptionHelper.ResultToException(BleResult.NotConnected, "Read RSSI only possible if peripheral is connected");
            }

            try
            {
                return ReadRssiImpl(timeout, cancellationToken);
            }
            catch (Exception e)
            {
                Log.Warn("Unable to read RSSI from peripheral", e);
                throw;
            }
        }

        /// <summary>
        /// This methods attempts to encrypt/bond the connection to the peripheral.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <param name="bonding">Enable/disable bonding</param>
        /// <param name="timeout">Encryption timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the encryption operation. If no cancellation support is needed, don't specify this parameter</param>
        public void Encrypt(bool bonding = true, int timeout = 60000, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!IsConnected)
            {
                Log.Error("Failed to encrypt, peripheral is not connected");
                throw ExceptionHelper.ResultToException(BleResult.NotConnected, "Encrypt only possible if peripheral is connected");
            }

            // This is logged before EncryptImpl runs, so it does not confirm that encryption
            // succeeded.
            Log.Info(bonding ? "Bond Saved" : "Encrypt...");
            try
            {
                EncryptImpl(bonding, timeout, cancellationToken);
            }
            catch (Exception e)
            {
                Log.Warn("Unable to encrypt connection to peripheral", e);
                throw;
            }
        }
        
        /// <summary>
        /// This methods attempts to update the connection parameters.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <param name="requestedParameter">Requested connection parameters</param>
        /// <param name="timeout">Timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the operation. If no cancellation support is needed, don't specify this parameter</param>
        public void UpdateParameter(ParameterSet requestedParameter, int timeout = 2000, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!IsConnected)
            {
                Log.Error("Failed to update connection parameters, peripheral is not connected");
                throw ExceptionHelper.ResultToException(BleResult.NotConnected, "Update of the connection parameters only possible if peripheral is connected");
            }
            Log.Info($"Request parameter update... ({requestedParameter})");
            try
            {
                UpdateParameterImpl(requestedParameter, timeout, cancellationToken);
            }
            catch (Exception e)
            {
                Log.Warn("Failed to update connection parameter", e);
                throw;
            }
        }

        /// <summary>
        /// This methods attempts to update the data length.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <param name="requestedDataLength">Requested data length</param>
        /// <param name="timeout">Timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the operation. If no cancellation support is needed, don't specify this parameter</param>
        public void UpdateDataLength(DataLengthSet requestedDataLength, int timeout = 2000, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!IsConnected)
            {
                Log.Error("Failed to update data length, peripheral is not connected");
                throw ExceptionHelper.ResultToException(BleResult.NotConnected, "Update of the data length only possible if peripheral is connected");
            }
            Log.Info($"Request data length update... ({requestedDataLength})");
            try
            {
                UpdateDataLengthImpl(requestedDataLength, timeout, cancellationToken);
            }
            catch (Exception e)
            {
                Log.Warn("Failed to update data length parameter", e);
                throw;
            }
        }

        /// <summary>
        /// This methods attempts to update the phy.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <param name="requestedPhy">Requested phy</param>
        /// <param name="timeout">Timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the operation. If no cancellation support is needed, don't specify this parameter</param>
        public void UpdatePhy(PhySet requestedPhy, int timeout = 2000, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!IsConnected)
            {
                Log.Error("Failed to update phy, peripheral is not connected");
                throw ExceptionHelper.ResultToException(BleResult.NotConnected, "Update of the phy only possible if peripheral is connected");
            }
            Log.Info($"Request phy update... ({requestedPhy})");
            try
            {
                UpdatePhyImpl(requestedPhy, timeout, cancellationToken);
            }
            catch (Exception e)
            {
                Log.Warn("Failed to update phy", e);
                throw;
            }
        }

        /// <summary>
        /// This methods attempts negotiate the ATT MTU.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <param name="clientRxMtu">Maximum number of bytes the gatt client can receive</param>
        /// <param name="timeout">Timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the operation. If no cancellation support is needed, don't specify this parameter</param>
        public int ExchangeAttMtu(int clientRxMtu, int timeout = 2000, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!IsConnected)
            {
                Log.Error("Failed to exchange ATT MTU, peripheral is not connected");
                throw ExceptionHelper.ResultToException(BleResult.NotConnected, "Exchange of ATT MTU only possible if peripheral is connected");
            }
            Log.Info($"Exchange ATT MTU... (Client RX MTU:{clientRxMtu}Bytes)");
            try
            {
                // The return value is the Impl's own result. The stored AttMtu only changes if the
                // implementation also calls OnAttMtuChanged.
                return ExchangeAttMtuImpl(clientRxMtu, timeout, cancellationToken);
            }
            catch (Exception e)
            {
                Log.Warn("Failed to exchange ATT MTU", e);
                throw;
            }
        }

        /// <summary>
        /// This methods attempts to connect to the peripheral.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <param name="timeout">Connection timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the connect operation. If no cancellation support is needed, don't specify this parameter</param>
        public virtual Task ConnectAsync(int timeout, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The token is passed both to Task.Run and to the operation. If it is already
            // cancelled before the task starts, the task ends as cancelled without calling Connect
            // at all. The same applies to every async wrapper below.
            return Task.Run(() => Connect(timeout, cancellationToken), cancellationToken);
        }
        
        /// <summary>
        /// This methods attempts to disconnect from the peripheral.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <param name="timeout">Disconnection timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the disconnect operation. If no cancellation support is needed, don't specify this parameter</param>
        public Task DisconnectAsync(int timeout, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.Run(() => Disconnect(timeout, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// This methods attempts to discover the peripheral's service database.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <param name="timeout">Discovery timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the operation. If no cancellation support is needed, don't specify this parameter</param>
        /// <returns>Discovery result list of discovered services (awaitable task)</returns>
        public Task<List<IService>> DiscoverServicesAsync(int timeout, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.Run(() => DiscoverServices(timeout, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// This methods attempts to read the peripheral's RSSI.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <param name="timeout">Discovery timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the operation. If no cancellation support is needed, don't specify this parameter</param>
        /// <returns>RSSI in dBm (awaitable task)</returns>
        public Task<int> ReadRssiAsync(int timeout, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.Run(() => ReadRssi(timeout, cancellationToken), cancellationToken);
        }
        
        /// <summary>
        /// This methods attempts to encrypt/bond the connection to the peripheral.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <param name="bonding">Enable/disable bonding</param>
        /// <param name="timeout">Encryption timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the encryption operation. If no cancellation support is needed, don't specify this parameter</param>
        public Task EncryptAsync(bool bonding = true, int timeout = 60000, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.Run(() => Encrypt(bonding, timeout, cancellationToken), cancellationToken);
        }
        
        /// <summary>
        /// This methods attempts to update the connection parameters.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <param name="requestedParameter">Requested connection parameters</param>
        /// <param name="timeout">Timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the operation. If no cancellation support is needed, don't specify this parameter</param>
        public Task UpdateParameterAsync(ParameterSet requestedParameter, int timeout = 2000, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.Run(() => UpdateParameter(requestedParameter, timeout, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// This methods attempts to update the data length.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <param name="requestedDataLength">Requested data length</param>
        /// <param name="timeout">Timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the operation. If no cancellation support is needed, don't specify this parameter</param>
        public Task UpdateDataLengthAsync(DataLengthSet requestedDataLength, int timeout = 2000, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.Run(() => UpdateDataLength(requestedDataLength, timeout, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// This methods attempts to update the phy.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <param name="requestedPhy">Requested phy</param>
        /// <param name="timeout">Timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the operation. If no cancellation support is needed, don't specify this parameter</param>
        public Task UpdatePhyAsync(PhySet requestedPhy, int timeout = 2000, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.Run(() => UpdatePhy(requestedPhy, timeout, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// This methods attempts to negotiate the ATT MTU.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <param name="clientRxMtu">Maximum number of bytes the gatt client can receive</param>
        /// <param name="timeout">Timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the operation. If no cancellation support is needed, don't specify this parameter</param>
        public Task<int> ExchangeAttMtuAsync(int clientRxMtu, int timeout = 2000, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.Run(() => ExchangeAttMtu(clientRxMtu, timeout, cancellationToken), cancellationToken);
        }
        
        /// <summary>
        /// This method finds a service based on a given UUID. Any previously discovered services will be returned immediately.
        /// Returns the service or null if service wasn't found.
        /// </summary>
        /// <param name="uuid">UUID to search for ("7d2a4bda-d29b-4152-b725-2491478c5cd7" for example)</param>
        /// <returns>Service that was looked for or null if service wasn't found</returns>
        public virtual IService FindService(string uuid)
        {
            return FindService(new Uuid(uuid));
        }
        
        /// <summary>
        /// This method finds a service based on a given UUID. Any previously discovered services will be returned immediately.
        /// Returns the service or null if service wasn't found.
        /// </summary>
        /// <param name="uuid">UUID to search for</param>
        /// <returns>Service that was looked for or null if service wasn't found</returns>
        public virtual IService FindService(Uuid uuid)
        {
            lock (servicesAccessLock)
            {
                // Services are kept in the order they were added, and ServiceListAdd does not
                // filter duplicates, so the same UUID can appear more than once.
                IEnumerable<IService> matchedServices = Services.Where(x => x.Uuid == uuid).Select(x => x);
                // The matches are materialised while the lock is held, so Count and First below
                // work on a fixed list.
                IList<IService> serviceList = matchedServices as IList<IService> ?? matchedServices.ToList();
                if (serviceList.Count() != 0)
                {
                    // Services found, get only first element as the same service might exist multiple times
                    return serviceList.First();
                }
            }
            // The log is written outside the lock so it does not hold up other service list
            // access.
            Log.InfoFormat("Service with UUID '{0}' not found", uuid);
            return null;
        }

        /// <summary>
        /// This method finds a characteristic based on a given UUID. Any previously discovered services with their characteristics will be returned.
        /// Returns the characteristic or null if characteristic wasn't found.
        /// Do not use this method for characteristics with duplicate UUIDs. For duplicate characteristics, get the service object and find the characteristic within this service. A characteristic is uniquely identified by its service and its UUID.
        /// </summary>
        /// <param name="uuid">UUID to search for ("e6c9540c-62dd-4f12-93f7-c84bd2005032" for example)</param>
        /// <returns>Characteristic that was looked for or null if service wasn't found</returns>
        public virtual ICharacteristic FindCharacteristic(string uuid)
        {
            return FindCharacteristic(new Uuid(uuid));
        }

        /// <summary>
        /// This method finds a characteristic based on a given UUID. Any previously discovered services with their characteristics will be returned.
        /// Returns the characteristic or null if characteristic wasn't found.
        /// Do not use this method for characteristics with duplicate UUIDs. For duplicate characteristics, get the service object and find the characteristic within this service. A characteristic is uniquely identified by its service and its UUID.
        /// </summary>
        /// <param name="uuid">UUID to search for</param>
        /// <returns>Characteristic that was looked for or null if service wasn't found</returns>
        public virtual ICharacteristic FindCharacteristic(Uuid uuid)
        {
            lock (servicesAccessLock)
            {
                // The search runs across services in list order and returns the first
                // characteristic with this UUID. When several services contain the same
                // characteristic UUID, only the one from the earliest service is found.
                foreach (IService service in Services)
                {
                    ICharacteristic characteristic = service.GetCharacteristic(uuid);
                    if (characteristic != null)
                    {
                        // Characteristic found
                        return characteristic;
                    }
                }
            }
            Log.InfoFormat("Characteristic with UUID '{0}' not found", uuid);
            return null;
        }

        /// <summary>
        /// Update peripheral with data from another device object (uuid etc.)
        /// </summary>
        /// <param name="peripheral">Other peripheral object</param>
        public void Update(IPeripheral peripheral)
        {
            // The name is copied only from an object with the same Uuid and a non-empty name, so
            // an update can never clear or blank an existing name.
            if (peripheral.Uuid == Uuid && !String.IsNullOrEmpty(peripheral.Name))
            {
                Name = peripheral.Name;
            }
        }
        
        /// <summary>
        /// This methods replies to pass key request with given passkey.
        /// </summary>
        /// <param name="passkey">Passkey consisting of six digits</param>
        public void AuthenticationPasskeyEntryReply(string passkey)
        {
            if (passkey == null)
            {
                throw new ArgumentNullException(nameof(passkey));
            }
            // Exactly six characters are required; leading zeros must be included, as in "000123".
            if (passkey.Length != 6)
            {
                throw new ArgumentException("Passkey must have a length of 6", nameof(passkey));
            }
            // char.IsDigit accepts any Unicode decimal digit, not only the ASCII digits 0 to 9.
            if (!passkey.All(char.IsDigit))
            {
                throw new ArgumentException("Passkey must only contain digits", nameof(passkey));
            }
            AuthenticationPasskeyEntryReplyImpl(passkey);
        }

        /// <summary>
        /// This methods replies passkeys match question with given value.
        /// </summary>
        /// <param name="match">Display passkeys match or not</param>
        public void AuthenticationDisplayMatchReply(bool match)
        {
            AuthenticationDisplayMatchReplyImpl(match);
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Platform specific connect
        /// </summary>
        /// <param name="timeout">Connection timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the connect operation</param>
        protected abstract void ConnectImpl(int timeout, CancellationToken cancellationToken);

        /// <summary>
        /// Platform specific disconnect
        /// </summary>
        /// <param name="timeout">Disconnection timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the disconnect operation</param>
        protected abstract void DisconnectImpl(int timeout, CancellationToken cancellationToken);

        /// <summary>
        /// Platform specific service discovery
        /// </summary>
        /// <param name="timeout">Discovery timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the operation</param>
        /// <returns>List of discovered services</returns>
        protected abstract List<IService> DiscoverServicesImpl(int timeout, CancellationToken cancellationToken);
        
        /// <summary>
        /// Used to set peripheral state
        /// </summary>
        /// <param name="newState">New peripheral state</param>
        protected void SetState(State newState)
        {
            // Repeating the current state is a no-op: no event, no log, and no second service
            // clear.
            if (newState == State)
            {
                return;
            }
            
            State oldState = State;
            // The property is updated before the event fires, so handlers that read State or
            // IsConnected already see the new state.
            State = newState;
            // StateChanged fires before the services are cleared below. Handlers reacting to
            // Disconnected can therefore still read the old ServiceList, but the service objects
            // are disposed right afterwards.
            EventHelper.TriggerEvent(StateChanged, this, new StateChangedEventArgs(this, oldState, newState));
            
            switch (newState)
            {
                case State.Disconnected:
                    // Every transition into Disconnected disposes and drops all discovered
                    // services, so FindService and FindCharacteristic return null until services
                    // are added again.
                    ServiceListClear();
                    Log.InfoFormat("Disconnected (Device:{0})", Uuid);
                    break;
                case State.Connecting:
                    Log.InfoFormat("Connecting... (Device:{0})", Uuid);
                    break;
                case State.Connected:
                    Log.InfoFormat("Connected (Device:{0})", Uuid);
                    break;
                case State.Disconnecting:
                    Log.InfoFormat("Disconnecting... (Device:{0})", Uuid);
                    break;
                default:
                    // This is reached only after State has already been changed and StateChanged
                    // has fired, so an unknown value still takes effect before the exception.
                    throw new ArgumentOutOfRangeException(nameof(newState));
            }
        }

        /// <summary>
        /// Used to update bond with new bond
        /// </summary>
        /// <param name="bond">New bond</param>
        protected void UpdateBond(IBond bond)
        {
            // Comparison is by reference on the interface, so assigning the same bond object again
            // raises no event. Null is accepted and raises BondChanged when a bond was set before.
            if (Bond == bond)
            {
                return;
            }
            Bond = bond;
            EventHelper.TriggerEvent(BondChanged, this, new BondChangedEventArgs(bond));
        }

        /// <summary>
        /// Clears the service list (and disposes all contained services to ensure all local characteristic event handlers are properly removed)
        /// </summary>
        protected void ServiceListClear()
        {
            lock (servicesAccessLock)
            {
                // Each service is disposed before the list is emptied, so its local characteristic
                // event handlers are removed. The lock keeps FindService, FindCharacteristic and
                // ServiceList from seeing a half-cleared list.
                foreach (IService service in Services)
                {
                    service.Dispose();
                }
                Services.Clear();
            }
        }

        /// <summary>
        /// Adds the given services to the service list
        /// </summary>
        /// <param name="services">Services to add</param>
        protected void ServiceListAdd(IEnumerable<IService> services)
        {
            lock (servicesAccessLock)
            {
                // Services are appended without checking for duplicates. Calling this twice with
                // the same services doubles the entries, and the first copy wins in the find
                // methods.
                Services.AddRange(services);
            }
        }

        /// <summary>
        /// Used to handle connect
        /// </summary>
        /// <param name="sender">Event sender (not used)</param>
        /// <param name="e">Connected event arguments</param>
        protected void OnConnected(object sender, ConnectedEventArgs e)
        {
            // The event is raised with the original sender, not with this peripheral.
            EventHelper.TriggerEvent(Connected, sender, e);
        }

        /// <summary>
        /// Used to handle disconnect
        /// </summary>
        /// <param name="sender">Event sender (not used)</param>
        /// <param name="e">Disconnected event arguments</param>
        protected void OnDisconnected(object sender, DisconnectedEventArgs e)
        {
            EventHelper.TriggerEvent(Disconnected, sender, e);
        }

        /// <summary>
        /// Used to handle an encrypt/bond
        /// </summary>
        /// <param name="sender">Event sender (not used)</param>
        /// <param name="e">Encrypted event arguments</param>
        protected void OnEncrypted(object sender, EncryptedEventArgs e)
        {
            EventHelper.TriggerEvent(Encrypted, sender, e);
        }

        /// <summary>
        /// Stores the new parameter and triggers event if required
        /// </summary>
        /// <param name="newParameter">New parameter (null if parameter isn't supported)</param>
        protected void OnParameterChanged(ParameterSet newParameter)
        {
            // An event is raised only when a non-null value differs from the stored one. A null
            // argument still marks parameters as supported and stores null, so the getter then
            // returns null instead of throwing, and no event fires. After a null, the next
            // non-null value always raises an event, even if it equals the value held before the
            // null.
            bool updateRequired = (newParameter != null && (parameter == null || !parameter.Equals(newParameter)));
            // The flag is never reset in this class, so once any value has arrived the getter
            // stops throwing for the lifetime of the object, including after a disconnect.
            parameterSupported = true;
            parameter = newParameter;
            if (updateRequired)
            {
                Log.Info($"Parameter update ({newParameter})");
                EventHelper.TriggerEvent(ParameterChanged, this, new ParameterChangedEventArgs(newParameter));
            }
        }

        /// <summary>
        /// Stores the new security and triggers event if required
        /// </summary>
        /// <param name="newSecurity">New security (null if security isn't supported)</param>
        protected void OnSecurityChanged(SecuritySet newSecurity)
        {
            // Same rule as for parameters: a null argument stores null, marks security as
            // supported and raises no event; a change to any non-null value raises
            // SecurityChanged.
            bool updateRequired = (newSecurity != null && (security == null || !security.Equals(newSecurity)));
            securitySupported = true;
            security = newSecurity;
            if (updateRequired)
            {
                Log.Info($"Security update ({newSecurity})");
                EventHelper.TriggerEvent(SecurityChanged, this, new SecurityChangedEventArgs(newSecurity));
            }
        }

        /// <summary>
        /// Stores the new data length and triggers event if required
        /// </summary>
        /// <param name="newDataLength">New data length (null if data length isn't supported)</param>
        protected void OnDataLengthChanged(DataLengthSet newDataLength)
        {
            // Same rule as for parameters. The log line below reads MaxTxOctets and MaxRxOctets,
            // which is only reached when newDataLength is non-null.
            bool updateRequired = (newDataLength != null && (dataLength == null || !dataLength.Equals(newDataLength)));
            dataLengthSupported = true;
            dataLength = newDataLength;
            if (updateRequired)
            {
                Log.Info($"Data length update (TX:{newDataLength.MaxTxOctets}Bytes RX:{newDataLength.MaxRxOctets}Bytes)");
                EventHelper.TriggerEvent(DataLengthChanged, this, new DataLengthChangedEventArgs(newDataLength));
            }
        }

        /// <summary>
        /// Stores the new phy and triggers event if required
        /// </summary>
        /// <param name="newPhy">New phy (null if phy isn't supported)</param>
        protected void OnPhyChanged(PhySet newPhy)
        {
            // Same rule as for parameters. The log text is only built for a non-null newPhy, so Tx
            // and Rx are never read from null.
            bool updateRequired = (newPhy != null && (phy == null || !phy.Equals(newPhy)));
            phySupported = true;
            phy = newPhy;
            if (updateRequired)
            {
                Log.Info($"Phy update (TX:{TextConverter.GetText(newPhy.Tx)} RX:{TextConverter.GetText(newPhy.Rx)})");
                EventHelper.TriggerEvent(PhyChanged, this, new PhyChangedEventArgs(newPhy));
            }
        }

        /// <summary>
        /// Stores the new ATT MTU and triggers event if required
        /// </summary>
        /// <param name="newAttMtu">New ATT MTU (zero if ATT MTU isn't supported)</param>
        protected void OnAttMtuChanged(int newAttMtu)
        {
            // Zero is stored and marks the MTU as supported but never raises an event, so AttMtu
            // can return 0. MaxWriteLength still floors that case at 20. A change from 23 to 247
            // raises AttMtuChanged with 247, because the field is assigned before the event is
            // built.
            bool updateRequired = (newAttMtu != 0 && attMtu != newAttMtu);
            attMtuSupported = true;
            attMtu = newAttMtu;
            if (updateRequired)
            {
                Log.Info($"ATT MTU update (MTU:{newAttMtu}Bytes)");
                EventHelper.TriggerEvent(AttMtuChanged, this, new AttMtuChangedEventArgs(attMtu));
            }
        }

        /// <summary>
        /// Used to handle passkey display
        /// </summary>
        /// <param name="sender">Event sender (not used)</param>
        /// <param name="e">Authentication passkey display event arguments</param>
        protected void OnAuthenticationPasskeyDisplay(object sender, AuthenticationPasskeyDisplayEventArgs e)
        {
            EventHelper.TriggerEvent(AuthenticationPasskeyDisplay, sender, e);
        }

        /// <summary>
        /// Used to handle passkey entry
        /// </summary>
        /// <param name="sender">Event sender (not used)</param>
        /// <param name="e">Authentication passkey entry event arguments</param>
        protected void OnAuthenticationPasskeyEntry(object sender, AuthenticationPasskeyEntryEventArgs e)
        {
            EventHelper.TriggerEvent(AuthenticationPasskeyEntry, sender, e);
        }

        /// <summary>
        /// Used to handle passkey complete event
        /// </summary>
        /// <param name="sender">Event sender (not used)</param>
        /// <param name="e">Authentication passkey complete event arguments</param>
        protected void OnAuthenticationPasskeyComplete(object sender, AuthenticationPasskeyCompleteEventArgs e)
        {
            EventHelper.TriggerEvent(AuthenticationPasskeyComplete, sender, e);
        }

        /// <summary>
        /// This methods attempts to read the peripheral's RSSI.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <remarks>Not every platform might support RSSI reading by the application</remarks>
        /// <param name="timeout">Discovery timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the operation. If no cancellation support is needed, don't specify this parameter</param>
        /// <returns>RSSI in dBm</returns>
        protected virtual int ReadRssiImpl(int timeout, CancellationToken cancellationToken)
        {
            // Platforms that do not override this fail every RSSI read. The public wrapper logs
            // the exception as a warning and rethrows it to the caller.
            throw new Arendi.BleLibrary.NotSupportedException("This platform doesn't support RSSI reading by the application");
        }

        /// <summary>
        /// This methods attempts to encrypt/bond the connection to the peripheral.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <remarks>Not every platform might support security handling by the application</remarks>
        /// <param name="bonding">Enable/disable bonding</param>
        /// <param name="timeout">Encryption timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the encryption operation. If no cancellation support is needed, don't specify this parameter</param>
        protected virtual void EncryptImpl(bool bonding, int timeout, CancellationToken cancellationToken)
        {
            // The default throws, so Encrypt and EncryptAsync fail on platforms that do not
            // override this.
            throw new Arendi.BleLibrary.NotSupportedException("This platform doesn't support security handling by the application");
        }

        /// <summary>
        /// This methods attempts to update the connection parameters.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <remarks>Not every platform might support connection parameter update by the application</remarks>
        /// <param name="requestedParameter">Requested connection parameters</param>
        /// <param name="timeout">Timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the operation. If no cancellation support is needed, don't specify this parameter</param>
        protected virtual void UpdateParameterImpl(ParameterSet requestedParameter, int timeout, CancellationToken cancellationToken)
        {
            throw new Arendi.BleLibrary.NotSupportedException("This platform doesn't support connection parameter update by the application");
        }

        /// <summary>
        /// This methods attempts to update the data length.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <remarks>Not every platform might support data length update by the application</remarks>
        /// <param name="requestedDataLength">Requested data length</param>
        /// <param name="timeout">Timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the operation. If no cancellation support is needed, don't specify this parameter</param>
        protected virtual void UpdateDataLengthImpl(DataLengthSet requestedDataLength, int timeout, CancellationToken cancellationToken)
        {
            throw new Arendi.BleLibrary.NotSupportedException("This platform doesn't support data length update by the application");
        }

        /// <summary>
        /// This methods attempts to update the phy.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <remarks>Not every platform might support phy update by the application</remarks>
        /// <param name="requestedPhy">Requested phy</param>
        /// <param name="timeout">Timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the operation. If no cancellation support is needed, don't specify this parameter</param>
        protected virtual void UpdatePhyImpl(PhySet requestedPhy, int timeout, CancellationToken cancellationToken)
        {
            throw new Arendi.BleLibrary.NotSupportedException("This platform doesn't support phy update by the application");
        }

        /// <summary>
        /// This methods attempts to negotiate the ATT MTU.
        /// Throws exceptions in case of error.
        /// </summary>
        /// <remarks>Not every platform might support ATT MTU exchange by the application</remarks>
        /// <param name="clientRxMtu">Maximum number of bytes the gatt client can receive</param>
        /// <param name="timeout">Timeout in ms</param>
        /// <param name="cancellationToken">Can be used to cancel the operation. If no cancellation support is needed, don't specify this parameter</param>
        protected virtual int ExchangeAttMtuImpl(int clientRxMtu, int timeout, CancellationToken cancellationToken)
        {
            // The default throws, so ExchangeAttMtu and its async form fail unless a platform
            // overrides this.
            throw new Arendi.BleLibrary.NotSupportedException("This platform doesn't support ATT MTU exchange by the application");
        }

        /// <summary>
        /// This methods replies to pass key request with given passkey.
        /// </summary>
        /// <remarks>Not every platform might support security handling by the application</remarks>
        /// <param name="passkey">Passkey consisting of six digits</param>
        protected virtual void AuthenticationPasskeyEntryReplyImpl(string passkey)
        {
            // The default throws, but only after the public method has validated the passkey. An
            // invalid passkey therefore fails with ArgumentException even on platforms without
            // security handling.
            throw new Arendi.BleLibrary.NotSupportedException("This platform doesn't support security handling by the application");
        }

        /// <summary>
        /// This methods replies passkeys match question with given value.
        /// </summary>
        /// <remarks>Not every platform might support security handling by the application</remarks>
        /// <param name="match">Display passkeys match or not</param>
        protected virtual void AuthenticationDisplayMatchReplyImpl(bool match)
        {
            // The default throws, so AuthenticationDisplayMatchReply fails on platforms that do
            // not override this.
            throw new Arendi.BleLibrary.NotSupportedException("This platform doesn't support security handling by the application");
        }

        #endregion




        #region IPeripheral members
        
        /// <summary>
        /// Event that is triggered when local peripheral state changes
        /// </summary>
        public event EventHandler<StateChangedEventArgs> StateChanged = delegate { };
        
        /// <summary>
        /// Event that is triggered when the device connects
        /// </summary>
        public event EventHandler<ConnectedEventArgs> Connected = delegate { };

        /// <summary>
        /// Event that is triggered when the device disconnects
        /// </summary>
        public event EventHandler<DisconnectedEventArgs> Disconnected = delegate { };

        /// <summary>
        /// Event that is triggered when the connection is encrypted/bonded
        /// </summary>
        public event EventHandler<EncryptedEventArgs> Encrypted;

        /// <summary>
        /// Event that is triggered when peripheral bond changes
        /// </summary>
        public event EventHandler<BondChangedEventArgs> BondChanged = delegate { };

        /// <summary>
        /// Event that is triggered when the peripheral connection parameter change
        /// </summary>
        public event EventHandler<ParameterChangedEventArgs> ParameterChanged = delegate { };

        /// <summary>
        /// Event that is triggered when the peripheral security change
        /// </summary>
        public event EventHandler<SecurityChangedEventArgs> SecurityChanged = delegate { };

        /// <summary>
        /// Event that is triggered when the peripheral data length change
        /// </summary>
        public event EventHandler<DataLengthChangedEventArgs> DataLengthChanged = delegate { };
        
        /// <summary>
        /// Event that is triggered when the peripheral phy change
        /// </summary>
        public event EventHandler<PhyChangedEventArgs> PhyChanged = delegate { };

        /// <summary>
        /// Event that is triggered when the peripheral ATT MTU change
        /// </summary>
        public event EventHandler<AttMtuChangedEventArgs> AttMtuChanged = delegate { };

        /// <summary>
        /// Event that is triggered when the application is required to display a passkey
        /// </summary>
        public event EventHandler<AuthenticationPasskeyDisplayEventArgs> AuthenticationPasskeyDisplay;
        
        /// <summary>
        /// Event that is triggered when the application is required to enter a passkey
        /// </summary>
        public event EventHandler<AuthenticationPasskeyEntryEventArgs> AuthenticationPasskeyEntry;

        /// <summary>
        /// Event that is triggered when the passkey authentication is complete
        /// </summary>
        public event EventHandler<AuthenticationPasskeyCompleteEventArgs> AuthenticationPasskeyComplete;
        
        /// <summary>
        /// Properly dispose the object
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                if (IsConnected)
                {
                    // DisconnectImpl is called directly with a short 100 ms timeout. This skips
                    // the logging wrapper, and any failure is swallowed so that Dispose never
                    // throws from here.
                    DisconnectImpl(100, CancellationToken.None);
                }
            }
            catch
            {
                // Ignored
            }
            finally
            {
                // This runs in finally, so the services are disposed even when the disconnect
                // fails or the peripheral was not connected.
                ServiceListClear();
            }
        }

        #endregion
    }
}
