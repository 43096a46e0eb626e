/*
 * Exercises the central opened through CentralFactory on a DongleStandIn serial port: start-up,
 * fatal errors, scanning, TX power, and raw frame exchange through Dongle. Open and Discover are
 * shared helpers, and SecurityTests also uses them. Open counts the central as ready only once
 * SystemInformation has entries. Discover returns the first peripheral reported while scanning.
 * Each test disposes the central itself before the using block disposes the dongle.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Local;
using Arendi.BleLibrary.Remote;
using BriraVo.RSL10.Adapter;
using BriraVo.RSL10.Driver;
using BriraVo.RSL10.Driver.Ceva;
using Rsl10Dongle;
using Xunit;

namespace BriraVo.RSL10.Tests
{
    public class CentralTests
    {
        /// <summary>
        /// Opens a central on a new dongle stand-in and waits until it is initialised.
        /// </summary>
        internal static ICentral Open(DongleStandIn dongle, string bondFolder = null)
        {
            // Unless a folder is passed in, each call gets a fresh temporary bond folder, so bonds
            // stored by other tests are never loaded.
            var central = CentralFactory.GetCentral(dongle.PortName, bondFolder ?? Directory.CreateTempSubdirectory().FullName);
            // Entries appear in SystemInformation only after the dongle has answered, so the test
            // waits up to 5 seconds for them before returning the central.
            Assert.True(SpinWait.SpinUntil(() => central.SystemInformation.Count > 0, 5000), "no system information");
            return central;
        }

        /// <summary>
        /// Scans until the simulated peripheral is discovered.
        /// </summary>
        internal static IPeripheral Discover(ICentral central)
        {
            // Only the first report is taken, and later ones stay unread in the collection.
            var discovered = new BlockingCollection<IPeripheral>();
            EventHandler<PeripheralDiscoveredEventArgs> handler = (sender, e) => discovered.Add(e.Peripheral);
            central.PeripheralDiscovered += handler;
            central.StartScan();
            Assert.True(discovered.TryTake(out var peripheral, 2000), "nothing discovered");
            // The scan is stopped and the handler detached, so scans the caller starts later do
            // not keep adding to this collection.
            central.StopScan();
            central.PeripheralDiscovered -= handler;
            return peripheral;
        }

        [Fact]
        public void OpeningReadsTheDonglesSystemInformation()
        {
            using (var dongle = new DongleStandIn())
            {
                var central = Open(dongle);

                // These values are the ones DongleStandIn reports.
                Assert.Equal("RSL10D", central.SystemInformation["App ID"]);
                Assert.Equal("1.2.0", central.SystemInformation["App Version"]);
                Assert.Equal("8.4.11.0", central.SystemInformation["RWIP Firmware Version"]);
                // StartsWith lets the entry carry more text after the address.
                Assert.StartsWith("00:60:37:04:05:06", central.SystemInformation["Local Address"]);
                ((IDisposable)central).Dispose();
            }
        }

        [Fact]
        public void OpeningASilentDongleIsAFatalError()
        {
            using (var line = new PseudoTerminal())
            {
                // PseudoTerminal opens a line with no dongle behind it, so nothing ever answers
                // the start-up requests.
                var central = CentralFactory.GetCentral(line.PortName, null);
                var fatal = new ManualResetEventSlim();
                central.FatalError += (sender, e) => fatal.Set();

                Assert.True(fatal.Wait(5000));
                // Because nothing answered, SystemInformation must stay empty after the fatal
                // error.
                Assert.Empty(central.SystemInformation);
                ((IDisposable)central).Dispose();
            }
        }

        /// <summary>
        /// MaxAttMtu is a static setting changed for the whole process, so this collection must not
        /// run in parallel with other tests that open a central.
        /// </summary>
        [Collection(nameof(BleConfiguration))]
        [CollectionDefinition(nameof(BleConfiguration), DisableParallelization = true)]
        public class Configuration
        {
            [Fact]
            public void AConfigurationTheDongleRejectsIsAFatalError()
            {
                ushort maxAttMtu = BleConfiguration.MaxAttMtu;
                // The test relies on the dongle rejecting 600, so the rejection must surface as
                // FatalError.
                BleConfiguration.MaxAttMtu = 600;
                try
                {
                    using (var dongle = new DongleStandIn())
                    {
                        var central = CentralFactory.GetCentral(dongle.PortName, Directory.CreateTempSubdirectory().FullName);
                        var fatal = new ManualResetEventSlim();
                        central.FatalError += (sender, e) => fatal.Set();

                        Assert.True(fatal.Wait(5000));
                        ((IDisposable)central).Dispose();
                    }
                }
                finally
                {
                    // The original value is restored even when an assertion fails, so later tests
                    // start with the normal configuration.
                    BleConfiguration.MaxAttMtu = maxAttMtu;
                }
            }
        }

        [Fact]
        public void ScanDiscoversThePeripheralThroughItsFilterUntilStopped()
        {
            using (var dongle = new DongleStandIn())
            {
                var central = Open(dongle);
                var discovered = new BlockingCollection<PeripheralDiscoveredEventArgs>();
                central.PeripheralDiscovered += (sender, e) => discovered.Add(e);

                // The peripheral does not advertise this UUID, so no report may arrive within 500
                // ms.
                central.StartScan(new[] { new Uuid("1811") });
                Assert.False(discovered.TryTake(out _, 500));
                central.StopScan();

                central.StartScan(new[] { new Uuid(SimulatedPeripheral.CustomServiceUuid) });
                Assert.True(discovered.TryTake(out var found, 2000));
                // Name, RSSI and address are the values SimulatedPeripheral advertises.
                Assert.Equal("Sensor", found.Peripheral.Name);
                Assert.Equal(-52, found.Rssi);
                Assert.Equal(new byte[] { 0xC0, 0x11, 0x22, 0x33, 0x44, 0x55 }, found.Peripheral.Address.Address);
                central.StopScan();

                // Repeated reports are drained so that the next phase starts with an empty
                // collection.
                while (discovered.TryTake(out _))
                {
                }

                // 0x180F is only in the scan response
                central.StartScan(new[] { new Uuid("180F") });
                // A match here shows that the filter also checks scan response data, not only
                // advertising data.
                Assert.True(discovered.TryTake(out _, 2000));

                central.StopScan();
                // The pause lets reports already in flight arrive before the final drain, so the
                // 500 ms of silence afterwards shows that scanning has really stopped.
                Thread.Sleep(200);
                while (discovered.TryTake(out _))
                {
                }
                Assert.False(discovered.TryTake(out _, 500));
                ((IDisposable)central).Dispose();
            }
        }

        [Fact]
        public void TxPowerReachesTheDongle()
        {
            using (var dongle = new DongleStandIn())
            {
                var central = Open(dongle);

                central.SetTxPower(-6);

                // SetTxPower returns before the dongle applies it, so the test polls the value
                // DongleStandIn has recorded.
                Assert.True(SpinWait.SpinUntil(() => dongle.TxPower == -6, 2000));
                ((IDisposable)central).Dispose();
            }
        }

        [Fact]
        public void FramesCrossTheSerialLineBothWays()
        {
            // Dongle is used directly on the port, below the central adapter, to test framing
            // alone.
            using (var standIn = new DongleStandIn())
            using (var dongle = new Dongle(standIn.PortName))
            {
                var received = new BlockingCollection<Frame>();
                dongle.FrameReceived += (sender, e) => received.Add(e.Frame);
                // (byte)i wraps after 255, so the 300 bytes run 0 to 255 and then 0 to 43, giving
                // a frame longer than 255 bytes.
                byte[] payload = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();

                // The ping reply echoes the payload back unchanged, and its null ParameterObject
                // shows it was left undecoded.
                dongle.TransmitFrame(new Frame(MessageId.APP_PING_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_APP), payload));
                // Asking for the device address should produce an address indication and then a
                // completion event.
                dongle.TransmitFrame(new Frame(MessageId.GAPM_GET_DEV_INFO_CMD, new TaskId(TaskType.TASK_ID_APP), new TaskId(TaskType.TASK_ID_GAPM), new GapmGetDevInfoCmd(GapmOperationFlags.GAPM_GET_DEV_BDADDR)));

                // Replies are expected in send order: the echo first, then the address indication,
                // then the completion.
                Assert.True(received.TryTake(out var echo, 2000));
                Assert.Equal(MessageId.APP_PING_RESP, echo.Id);
                Assert.Equal(payload, echo.ParameterData);
                Assert.Null(echo.ParameterObject);
                Assert.True(received.TryTake(out var address, 2000));
                Assert.Equal(TaskType.TASK_ID_GAPM, address.SourceTask.Type);
                Assert.Equal(standIn.Address, ((GapmDevBdaddrInd)address.ParameterObject).Addr.Addr.ArrayInst);
                Assert.True(received.TryTake(out var completion, 2000));
                Assert.Equal(GapmOperationFlags.GAPM_GET_DEV_BDADDR, ((GapmCmpEvt)completion.ParameterObject).Operation);
            }
        }
    }
}
