// Stand-in for the unavailable Arendi BLE Library: the types of namespace Arendi.BleLibrary.Remote that the project uses.
using System;
using System.Collections.Generic;
using System.Threading;
using Arendi.BleLibrary.Local;
using Arendi.BleLibrary.Service;

namespace Arendi.BleLibrary.Remote
{
    public interface IPeripheral
    {
        ICentral Central { get; }

        Uuid Uuid { get; }

        string Name { get; }

        BluetoothAddress Address { get; }

        State State { get; }

        bool IsConnected { get; }

        int AttMtu { get; }

        event EventHandler<DisconnectedEventArgs> Disconnected;

        event EventHandler<AuthenticationPasskeyEntryEventArgs> AuthenticationPasskeyEntry;

        void Connect(int timeout, CancellationToken cancellationToken = default);

        void Disconnect(int timeout, CancellationToken cancellationToken = default);

        List<IService> DiscoverServices(int timeout, CancellationToken cancellationToken = default);

        int ExchangeAttMtu(int clientRxMtu, int timeout = 2000, CancellationToken cancellationToken = default);

        void UpdateDataLength(DataLengthSet requestedDataLength, int timeout = 2000, CancellationToken cancellationToken = default);

        void UpdateParameter(ParameterSet requestedParameter, int timeout = 2000, CancellationToken cancellationToken = default);

        ParameterSet Parameter { get; }

        DataLengthSet DataLength { get; }

        PhySet Phy { get; }

        SecuritySet Security { get; }

        int ReadRssi(int timeout, CancellationToken cancellationToken = default);

        void UpdatePhy(PhySet requestedPhy, int timeout = 2000, CancellationToken cancellationToken = default);

        void Encrypt(bool bonding = true, int timeout = 60000, CancellationToken cancellationToken = default);

        void AuthenticationPasskeyEntryReply(string passkey);

        IService FindService(string uuid);

        ICharacteristic FindCharacteristic(Uuid uuid);
    }

    /// <summary>
    /// A Bluetooth device address, MSB first.
    /// </summary>
    public class BluetoothAddress
    {
        /// <summary>
        /// A random address takes its type from the two top bits: 11 static, 01 resolvable, 00 non-resolvable.
        /// </summary>
        public BluetoothAddress(byte[] address, bool isRandom)
            : this(address, !isRandom ? BluetoothAddressType.Public
                : (address[0] >> 6) == 3 ? BluetoothAddressType.Random
                : (address[0] >> 6) == 1 ? BluetoothAddressType.Resolvable
                : BluetoothAddressType.NonResolvable)
        {
        }

        public BluetoothAddress(byte[] address, BluetoothAddressType type)
        {
            Address = (byte[])address.Clone();
            Type = type;
        }

        public byte[] Address { get; }

        public BluetoothAddressType Type { get; }

        public bool IsRandom => Type != BluetoothAddressType.Public;

        public override string ToString() => BitConverter.ToString(Address).Replace('-', ':');

        public string ToExtendedString() => ToString() + " (" + Type + ")";
    }

    public enum BluetoothAddressType
    {
        Public,
        Random,
        Resolvable,
        NonResolvable,
        AnonymousAdvertiser,
    }

    /// <summary>
    /// Connection parameters in BLE units: interval ×1.25 ms, supervision timeout ×10 ms.
    /// </summary>
    public class ParameterSet
    {
        public ParameterSet(int interval, int slaveLatency, int supervisionTimeout)
        {
            Interval = interval;
            SlaveLatency = slaveLatency;
            SupervisionTimeout = supervisionTimeout;
        }

        public int Interval { get; }

        public int SlaveLatency { get; }

        public int SupervisionTimeout { get; }

        public override bool Equals(object obj) => obj is ParameterSet other && other.Interval == Interval && other.SlaveLatency == SlaveLatency && other.SupervisionTimeout == SupervisionTimeout;

        public override int GetHashCode() => HashCode.Combine(Interval, SlaveLatency, SupervisionTimeout);

        public override string ToString() => $"Interval={Interval}, SlaveLatency={SlaveLatency}, SupervisionTimeout={SupervisionTimeout}";
    }

    public class PhySet
    {
        public PhySet(Phy tx, Phy rx)
        {
            Tx = tx;
            Rx = rx;
        }

        public Phy Tx { get; }

        public Phy Rx { get; }

        public override bool Equals(object obj) => obj is PhySet other && other.Tx == Tx && other.Rx == Rx;

        public override int GetHashCode() => HashCode.Combine(Tx, Rx);

        public override string ToString() => $"Tx={TextConverter.GetText(Tx)}, Rx={TextConverter.GetText(Rx)}";
    }

    public class DataLengthSet
    {
        public DataLengthSet(int maxRxOctets, int maxTxOctets)
        {
            MaxRxOctets = maxRxOctets;
            MaxTxOctets = maxTxOctets;
        }

        public int MaxTxOctets { get; }

        public int MaxRxOctets { get; }

        public override bool Equals(object obj) => obj is DataLengthSet other && other.MaxTxOctets == MaxTxOctets && other.MaxRxOctets == MaxRxOctets;

        public override int GetHashCode() => HashCode.Combine(MaxTxOctets, MaxRxOctets);

        public override string ToString() => $"MaxTxOctets={MaxTxOctets}, MaxRxOctets={MaxRxOctets}";
    }

    public class SecuritySet
    {
        public SecuritySet(int mode, int level)
        {
            Mode = mode;
            Level = level;
        }

        public SecuritySet(SecurityMode mode, int level) : this((int)mode, level)
        {
        }

        public int Mode { get; }

        public int Level { get; }

        public override bool Equals(object obj) => obj is SecuritySet other && other.Mode == Mode && other.Level == Level;

        public override int GetHashCode() => HashCode.Combine(Mode, Level);

        public override string ToString() => $"Mode {Mode} Level {Level}";
    }

    public enum SecurityMode
    {
        Mode1 = 1,
    }

    public enum SecurityLevel
    {
        Unauthenticated = 1,
        Encrypted = 2,
        Authenticated = 3,
        AuthenticatedLeSc = 4,
    }

    public enum Phy
    {
        Phy1M = 1,
        Le1M = Phy1M,
        Phy2M = 2,
        Le2M = Phy2M,
        PhyCodedS8 = 3,
        PhyCodedS2 = 4,
    }

    public enum State
    {
        Disconnected = 0,
        Connecting,
        Connected,
        Disconnecting,
    }

    public enum DisconnectReason
    {
        LocalRequest,
        RemoteRequest,
    }

    public class ConnectedEventArgs : EventArgs
    {
    }

    public class DisconnectedEventArgs : EventArgs
    {
        public DisconnectedEventArgs(DisconnectReason reason)
        {
        }
    }

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(IPeripheral peripheral, State oldState, State newState)
        {
        }
    }

    public class AttMtuChangedEventArgs : EventArgs
    {
        public AttMtuChangedEventArgs(int attMtu)
        {
        }
    }

    public class DataLengthChangedEventArgs : EventArgs
    {
        public DataLengthChangedEventArgs(DataLengthSet dataLength)
        {
        }
    }

    public class EncryptedEventArgs : EventArgs
    {
        public EncryptedEventArgs(BleResult result)
        {
        }
    }

    public class ParameterChangedEventArgs : EventArgs
    {
        public ParameterChangedEventArgs(ParameterSet parameter)
        {
        }
    }

    public class PhyChangedEventArgs : EventArgs
    {
        public PhyChangedEventArgs(PhySet phy)
        {
        }
    }

    public class SecurityChangedEventArgs : EventArgs
    {
        public SecurityChangedEventArgs(SecuritySet security)
        {
        }
    }

    public class BondChangedEventArgs : EventArgs
    {
        public BondChangedEventArgs(IBond bond)
        {
        }
    }

    public class AuthenticationPasskeyCompleteEventArgs : EventArgs
    {
    }

    public class AuthenticationPasskeyDisplayEventArgs : EventArgs
    {
        public AuthenticationPasskeyDisplayEventArgs(string passkey, bool matchRequest)
        {
        }
    }

    public class AuthenticationPasskeyEntryEventArgs : EventArgs
    {
    }
}
