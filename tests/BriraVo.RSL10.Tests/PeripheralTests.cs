/*
 * Checks the peripheral side of the adapter against DongleStandIn. It covers connection state and
 * events, creating a peripheral from its UUID, GATT discovery, reads and writes, notifications and
 * indications, and link settings. It also covers failures when the link is missing or drops. Each
 * test opens a central on a fresh dongle and takes the discovered peripheral, and Connect waits
 * for the peripheral's own parameter request to apply, so later checks start from a settled link.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Local;
using Arendi.BleLibrary.Remote;
using Arendi.BleLibrary.Service;
using BriraVo.RSL10.Adapter.Local;
using BriraVo.RSL10.Adapter.Remote;
using BriraVo.RSL10.Driver.Ceva;
using Rsl10Dongle;
using Xunit;
using Characteristic = BriraVo.RSL10.Adapter.Service.Characteristic;

namespace BriraVo.RSL10.Tests
{
    public sealed class PeripheralTests : IDisposable
    {
        private readonly DongleStandIn dongle = new DongleStandIn();
        private readonly ICentral central;
        private readonly IPeripheral peripheral;

        public PeripheralTests()
        {
            central = CentralTests.Open(dongle);
            peripheral = CentralTests.Discover(central);
        }

        public void Dispose()
        {
            ((IDisposable)central).Dispose();
            dongle.Dispose();
        }

        private void Connect()
        {
            peripheral.Connect(10000);
            // The peripheral asks for its own connection parameters once connected
            Assert.True(SpinWait.SpinUntil(() => peripheral.Parameter.Interval == 40, 2000));
        }

        [Fact]
        public void ConnectAndDisconnectWithStateEventsThenScanningResumes()
        {
            var states = new BlockingCollection<State>();
            var events = new BlockingCollection<string>();
            var peripheralBase = (PeripheralBase)peripheral;
            // Records the peripheral's State at each change, giving the sequence checked after
            // disconnecting.
            peripheralBase.StateChanged += (sender, e) => states.Add(peripheral.State);
            peripheralBase.Connected += (sender, e) => events.Add("connected");
            peripheral.Disconnected += (sender, e) => events.Add("disconnected");
            var discovered = new BlockingCollection<IPeripheral>();
            central.PeripheralDiscovered += (sender, e) => discovered.Add(e.Peripheral);
            central.StartScan();
            // Waiting for one report shows scanning is running before the connection starts.
            Assert.True(discovered.TryTake(out _, 2000));

            Connect();
            Assert.True(peripheral.IsConnected);
            Assert.Equal(new ParameterSet(40, 0, 400), peripheral.Parameter);
            Assert.Equal(23, peripheral.AttMtu);
            // Drains reports until 300 ms pass without one, so the later check only passes on a
            // report that arrives after disconnecting.
            while (discovered.TryTake(out _, 300))
            {
            }

            peripheral.Disconnect(3000);

            Assert.Equal(State.Disconnected, peripheral.State);
            // Each transition is expected to pass through its intermediate state, Connecting or
            // Disconnecting.
            Assert.Equal(new[] { State.Connecting, State.Connected, State.Disconnecting, State.Disconnected }, states.ToArray());
            Assert.Equal(new[] { "connected", "disconnected" }, events.ToArray());
            Assert.True(discovered.TryTake(out _, 2000), "scanning did not resume");
            central.StopScan();
        }

        [Fact]
        public void APeripheralCreatedFromItsUuidConnectsToTheSameAddress()
        {
            // Built from the UUID and a name alone, without a new discovery, yet it must resolve
            // to the discovered address.
            var created = ((Central)central).CreatePeripheralByUuid(peripheral.Uuid, "Sensor");

            Assert.Equal(peripheral.Address.Address, created.Address.Address);
            Assert.Equal(BluetoothAddressType.Random, created.Address.Type);
            created.Connect(10000);
            Assert.True(created.IsConnected);
        }

        [Fact]
        public void DiscoveryFindsTheServicesCharacteristicsAndConfigurations()
        {
            Connect();

            var services = peripheral.DiscoverServices(15000);

            // Services are expected in the dongle's order: battery service 180F, then the custom
            // service, then the FOTA service.
            Assert.Equal(new[] { new Uuid("180F"), new Uuid(SimulatedPeripheral.CustomServiceUuid), new Uuid(SimulatedPeripheral.FotaServiceUuid) }, services.Select(service => service.Uuid));
            var batteryLevel = (Characteristic)peripheral.FindCharacteristic(new Uuid("2A19"));
            var indicating = (Characteristic)peripheral.FindService(SimulatedPeripheral.CustomServiceUuid).GetCharacteristic(SimulatedPeripheral.CustomIndicateUuid);
            var writable = (Characteristic)services[1].GetCharacteristic(SimulatedPeripheral.CustomWriteUuid);
            Assert.Equal(CharacteristicProperties.Read | CharacteristicProperties.Notify, batteryLevel.Property);
            Assert.Equal(CharacteristicProperties.Read | CharacteristicProperties.Write | CharacteristicProperties.WriteWithoutResponse, writable.Property);
            foreach (var characteristic in new[] { batteryLevel, indicating })
            {
                // Each CCC handle found by discovery is compared with the one the dongle holds for
                // that value handle.
                var value = dongle.Peripheral.Find(characteristic.HandleValue);
                Assert.NotEqual(0, value.Properties);
                Assert.Equal(dongle.Peripheral.Configuration(value).Handle, characteristic.HandleClientCharacteristicConfiguration);
                Assert.Single(characteristic.Descriptors);
            }
            // The writable characteristic has neither Notify nor Indicate, so it gets no
            // descriptor and its CCC handle stays 0.
            Assert.Empty(writable.Descriptors);
            Assert.Equal(0, writable.HandleClientCharacteristicConfiguration);
        }

        [Fact]
        public void ReadAndWriteCharacteristicsAndDescriptors()
        {
            Connect();
            peripheral.DiscoverServices(15000);
            var writable = peripheral.FindCharacteristic(new Uuid(SimulatedPeripheral.CustomWriteUuid));
            var configuration = peripheral.FindCharacteristic(new Uuid("2A19")).Descriptors[DescriptorType.ClientCharacteristicConfiguration];

            // 87 and "hello" are the initial values. Each write is then read back to show it
            // replaced the stored value.
            Assert.Equal(new byte[] { 87 }, peripheral.FindCharacteristic(new Uuid("2A19")).ReadData(4000, CancellationToken.None));
            Assert.Equal("hello", Encoding.ASCII.GetString(writable.ReadData(4000, CancellationToken.None)));
            writable.WriteData(new byte[] { 1, 2, 3 }, WriteType.WithResponse, 4000, CancellationToken.None);
            Assert.Equal(new byte[] { 1, 2, 3 }, writable.ReadData(4000, CancellationToken.None));
            writable.WriteData(new byte[] { 4, 5 }, WriteType.WithoutResponse, 4000, CancellationToken.None);
            Assert.Equal(new byte[] { 4, 5 }, writable.ReadData(4000, CancellationToken.None));

            // Writing 1,0 (0x0001, low byte first) to the battery level's CCC enables
            // notifications, and the descriptor reads back the same two bytes.
            configuration.WriteData(new byte[] { 1, 0 }, 4000, CancellationToken.None);
            Assert.Equal(new byte[] { 1, 0 }, configuration.ReadData(4000, CancellationToken.None));
        }

        [Fact]
        public void NotificationsAndIndicationsBringTheWrittenValue()
        {
            Connect();
            peripheral.DiscoverServices(15000);
            var writable = peripheral.FindCharacteristic(new Uuid(SimulatedPeripheral.CustomWriteUuid));
            var batteryLevel = peripheral.FindCharacteristic(new Uuid("2A19"));
            var indicating = peripheral.FindCharacteristic(new Uuid(SimulatedPeripheral.CustomIndicateUuid));
            var notified = new BlockingCollection<byte[]>();
            var indicated = new BlockingCollection<byte[]>();
            batteryLevel.NotificationReceived += (sender, e) => notified.Add(e.Data);
            indicating.IndicationReceived += (sender, e) => indicated.Add(e.Data);

            // The write of 9 happens before notifications are enabled, so it must not be notified.
            // Only 10 should be.
            writable.WriteData(new byte[] { 9 }, WriteType.WithResponse, 4000, CancellationToken.None);
            batteryLevel.ChangeNotification(true, 4000, CancellationToken.None);
            writable.WriteData(new byte[] { 10 }, WriteType.WithResponse, 4000, CancellationToken.None);
            indicating.ChangeIndication(true, 4000, CancellationToken.None);
            // Notifications are off again before 11 is written, so 11 arrives only as an
            // indication, and notified must be empty once 10 is taken.
            batteryLevel.ChangeNotification(false, 4000, CancellationToken.None);
            writable.WriteData(new byte[] { 11 }, WriteType.WithoutResponse, 4000, CancellationToken.None);

            Assert.True(notified.TryTake(out var notification, 2000));
            Assert.Equal(new byte[] { 10 }, notification);
            Assert.True(indicated.TryTake(out var indication, 2000));
            Assert.Equal(new byte[] { 11 }, indication);
            // The dongle counts indication confirmations, and exactly one shows the client
            // acknowledged 11.
            Assert.True(SpinWait.SpinUntil(() => dongle.IndicationsConfirmed == 1, 2000));
            Assert.Empty(notified);
        }

        [Fact]
        public void LinkSettingsTakeTheValuesThePeripheralAnswers()
        {
            Connect();

            // The request asks for 247, but the peripheral answers 185, and the method both
            // returns and keeps the answered value.
            Assert.Equal(185, peripheral.ExchangeAttMtu(247));
            Assert.Equal(185, peripheral.AttMtu);
            peripheral.UpdateParameter(new ParameterSet(12, 1, 200));
            Assert.Equal(new ParameterSet(12, 1, 200), peripheral.Parameter);
            peripheral.UpdatePhy(new PhySet(Phy.Le2M, Phy.Le2M));
            Assert.Equal(new PhySet(Phy.Le2M, Phy.Le2M), peripheral.Phy);
            // The answered set gives 100 transmit octets and 251 receive octets, checked field by
            // field.
            peripheral.UpdateDataLength(new DataLengthSet(251, 100));
            Assert.Equal(100, peripheral.DataLength.MaxTxOctets);
            Assert.Equal(251, peripheral.DataLength.MaxRxOctets);
            // The RSSI is set on the dongle first, so the read must return exactly that value.
            dongle.Peripheral.Rssi = -71;
            Assert.Equal(-71, peripheral.ReadRssi(2000));
        }

        [Fact]
        public void OperationsOnAPeripheralThatIsNotConnectedFail()
        {
            // Before any connection, the call fails at once with NotConnected.
            var exception = Assert.Throws<BleException>(() => peripheral.ReadRssi(2000));
            Assert.Equal(BleResult.NotConnected, exception.Result);

            Connect();
            peripheral.DiscoverServices(15000);
            var batteryLevel = peripheral.FindCharacteristic(new Uuid("2A19"));
            // The dongle drops the link from its side, and the wait lets the disconnect reach the
            // peripheral before the read is tried.
            dongle.Disconnect();
            Assert.True(SpinWait.SpinUntil(() => !peripheral.IsConnected, 2000));
            Assert.Throws<BleException>(() => batteryLevel.ReadData(4000, CancellationToken.None));
        }

        [Fact]
        public void ThePeripheralDisconnectingEndsARunningOperation()
        {
            var securityManager = (SecurityManager)((Central)central).SecurityManager;
            // KeyboardOnly makes pairing ask this side for a passkey. The handler on
            // AuthenticationPasskeyEntry drops the link instead of answering.
            securityManager.IoCapabilities = IoCapabilities.KeyboardOnly;
            ((PeripheralBase)peripheral).AuthenticationPasskeyEntry += (sender, e) => dongle.Disconnect();
            Connect();

            // The 60 s timeout is far longer than needed, so the call must end early with
            // Disconnected rather than wait it out.
            var exception = Assert.Throws<BleException>(() => ((PeripheralBase)peripheral).Encrypt(true, 60000));

            Assert.Equal(BleResult.Disconnected, exception.Result);
            Assert.Equal(State.Disconnected, peripheral.State);
        }
    }
}
