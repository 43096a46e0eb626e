/*
 * Tests pairing, bonding and bond storage against the simulated peripheral. xUnit creates a new
 * instance for each test, so each test gets its own DongleStandIn, temporary bond folder and open
 * central, and Dispose tears them down afterwards. The passkey the peripheral shows reaches the
 * test through the dongle's Display callback. ConnectAndEncrypt then enters that passkey by
 * default, or the one a test supplies.
 */
using System;
using System.IO;
using System.Linq;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Local;
using Arendi.BleLibrary.Remote;
using Rsl10Dongle;
using Xunit;

namespace BriraVo.RSL10.Tests
{
    public sealed class SecurityTests : IDisposable
    {
        private readonly DongleStandIn dongle = new DongleStandIn();
        private readonly string bondFolder = Directory.CreateTempSubdirectory().FullName;
        private ICentral central;
        private string displayedPasskey;

        public SecurityTests()
        {
            // The callback keeps the last space-separated word of each displayed line as the
            // passkey. It is set before Open so that no line is missed.
            dongle.Display = line => displayedPasskey = line.Split(' ').Last();
            central = CentralTests.Open(dongle, bondFolder);
        }

        /// <summary>
        /// The central is disposed before the dongle it was opened on.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)central).Dispose();
            dongle.Dispose();
        }

        /// <summary>
        /// Connects and encrypts with bonding, entering the given passkey, or the one the peripheral displays.
        /// </summary>
        private IPeripheral ConnectAndEncrypt(Func<string> passkey = null)
        {
            central.SecurityManager.BondingSupported = true;
            // KeyboardOnly makes the central the side that types the passkey.
            central.SecurityManager.IoCapabilities = IoCapabilities.KeyboardOnly;
            var peripheral = CentralTests.Discover(central);
            // The passkey function runs only when the event fires, so it reads the passkey
            // displayed by then.
            peripheral.AuthenticationPasskeyEntry += (sender, e) => peripheral.AuthenticationPasskeyEntryReply((passkey ?? (() => displayedPasskey))());
            peripheral.Connect(10000);
            peripheral.Encrypt(true);
            return peripheral;
        }

        [Fact]
        public void BondingStoresABondFileAndRaisesBondAdded()
        {
            int added = 0;
            central.BondManager.BondAdded += (sender, e) => added++;

            var peripheral = ConnectAndEncrypt();

            // The Authenticated level shows the passkey exchange protected against
            // man-in-the-middle attacks.
            Assert.Equal(new SecuritySet(SecurityMode.Mode1, (int)SecurityLevel.Authenticated), peripheral.Security);
            Assert.Equal(1, added);
            Assert.Equal("Sensor (Mitm:Yes Lesc:No Keysize:16)", central.BondManager.BondList.Single().Title + " (" + central.BondManager.BondList.Single().Details + ")");
            Assert.Single(Directory.GetFiles(bondFolder, "*.bond"));
        }

        [Fact]
        public void ANewCentralOnTheSameFolderEncryptsWithTheStoredBond()
        {
            // The first central bonds, disconnects and is closed. Clearing displayedPasskey makes
            // any new display show up.
            ConnectAndEncrypt().Disconnect(3000);
            ((IDisposable)central).Dispose();
            displayedPasskey = null;

            central = CentralTests.Open(dongle, bondFolder);
            Assert.Single(central.BondManager.BondList);
            // Any request for a passkey throws, so encryption must succeed from the stored bond
            // alone.
            var peripheral = ConnectAndEncrypt(() => throw new InvalidOperationException("no passkey expected"));

            Assert.Null(displayedPasskey);
            Assert.Equal(new SecuritySet(SecurityMode.Mode1, (int)SecurityLevel.Authenticated), peripheral.Security);
            Assert.Single(Directory.GetFiles(bondFolder, "*.bond"));
        }

        [Fact]
        public void AWrongPasskeyFailsThePairingAndStoresNothing()
        {
            // Adding one modulo 1000000 always gives a different six-digit code, for example
            // 999999 becomes 000000.
            var exception = Assert.Throws<BleException>(() => ConnectAndEncrypt(() => ((int.Parse(displayedPasskey) + 1) % 1000000).ToString("D6")));

            Assert.Equal(BleResult.UnknownError, exception.Result);
            // A failed pairing must leave neither a bond in the list nor a bond file on disk.
            Assert.Empty(central.BondManager.BondList);
            Assert.Empty(Directory.GetFiles(bondFolder, "*.bond"));
        }

        [Fact]
        public void NumericComparisonWaitsForTheUsersAnswer()
        {
            central.SecurityManager.BondingSupported = true;
            ((Adapter.Local.SecurityManager)central.SecurityManager).Lesc = true;
            // With LESC on and DisplayYesNo, pairing uses numeric comparison. The handler reads
            // match when the event fires, so the first answer is a rejection.
            central.SecurityManager.IoCapabilities = IoCapabilities.DisplayYesNo;
            var peripheral = (Adapter.Remote.PeripheralBase)CentralTests.Discover(central);
            bool match = false;
            peripheral.AuthenticationPasskeyDisplay += (sender, e) => peripheral.AuthenticationDisplayMatchReply(match);
            peripheral.Connect(10000);

            var exception = Assert.Throws<BleException>(() => peripheral.Encrypt(true));
            Assert.Equal(BleResult.UnknownError, exception.Result);
            Assert.Empty(central.BondManager.BondList);

            // The same connection then pairs again and is accepted, which stores one bond.
            match = true;
            peripheral.Encrypt(true);
            Assert.Single(central.BondManager.BondList);
        }

        [Fact]
        public void DeletingABondRemovesItsFileAndRaisesBondRemoved()
        {
            ConnectAndEncrypt();
            int removed = 0;
            central.BondManager.BondRemoved += (sender, e) => removed++;

            // Deleting through the bond manager must remove the file as well as the list entry.
            central.BondManager.DeleteBond(central.BondManager.BondList.Single());

            Assert.Equal(1, removed);
            Assert.Empty(central.BondManager.BondList);
            Assert.Empty(Directory.GetFiles(bondFolder, "*.bond"));
        }
    }
}
