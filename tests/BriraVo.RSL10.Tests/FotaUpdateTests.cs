/*
 * Runs a complete FOTA update through FotaController against DongleStandIn and its peripheral.
 * Each test gets a fresh dongle, an opened central and a controller whose Progress and Completed
 * events are recorded. Update writes a file for the given device id and drives the controller on
 * the discovered peripheral. The checks then read the peripheral's stored state directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Arendi.BleLibrary.Extention;
using Arendi.BleLibrary.Local;
using BriraVo.RSL10.Fota;
using Rsl10Dongle;
using Xunit;

namespace BriraVo.RSL10.Tests
{
    public sealed class FotaUpdateTests : IDisposable
    {
        private static readonly byte[] BuildId = Enumerable.Range(0x80, 32).Select(i => (byte)i).ToArray();

        private readonly DongleStandIn dongle = new DongleStandIn { Display = line => { } };
        private readonly ICentral central;
        private readonly FotaController controller = new FotaController();
        private readonly List<FotaProgressEventArgs> progress = new List<FotaProgressEventArgs>();
        private readonly List<FotaStatus> completed = new List<FotaStatus>();

        public FotaUpdateTests()
        {
            central = CentralTests.Open(dongle);
            controller.Progress += (sender, e) => progress.Add(e);
            controller.Completed += (sender, e) => completed.Add(e.Status);
        }

        public void Dispose()
        {
            // Objects are released in reverse order of creation: controller, then central, then
            // the dongle.
            controller.Dispose();
            ((IDisposable)central).Dispose();
            dongle.Dispose();
        }

        private void Update(byte[] deviceId)
        {
            string path = FotaFileWriter.Write(Path.GetTempFileName(), deviceId, BuildId, 0x2502, 0x1304);
            // The tests read the recorded events straight after this call, so it is used as a
            // blocking call that ends with the update.
            controller.Update(new EnhancedPeripheral(CentralTests.Discover(central)), new FotaFile(path), new FotaOptions(), CancellationToken.None);
        }

        [Fact]
        public void UpdateRebootsToTheBootloaderThenSendsTheFotaAndTheApplicationImage()
        {
            Update(SimulatedPeripheral.DeviceId);

            Assert.Equal(new[] { FotaStatus.Success }, completed);
            // Progress repeats a step once per chunk, so consecutive duplicates are collapsed
            // before comparing. Establish appears once per reconnection: before the reboot and
            // before each image.
            Assert.Equal(new[] { FotaUpdateStep.Establish, FotaUpdateStep.RebootToBootloader, FotaUpdateStep.Establish, FotaUpdateStep.UpdateFotaImage,
                FotaUpdateStep.Establish, FotaUpdateStep.UpdateAppImage, FotaUpdateStep.Finished }, progress.Select(e => e.Step).Where((step, index) => index == 0 || step != progress[index - 1].Step));
            Assert.Contains(progress, e => e.Step == FotaUpdateStep.UpdateAppImage && e.Total == 164 && e.Currrent == 164);
            Assert.False(dongle.Peripheral.InBootloader);
            Assert.Equal(BuildId, dongle.Peripheral.StackBuildId);
            Assert.Equal("APPTST", Encoding.ASCII.GetString(dongle.Peripheral.AppVersion, 0, 6));
            // AppVersion holds the 6-byte id followed by the version, read by BitConverter at
            // offset 6.
            Assert.Equal(0x1304, BitConverter.ToUInt16(dongle.Peripheral.AppVersion, 6));
            Assert.Equal(0x2502, BitConverter.ToUInt16(dongle.Peripheral.StackVersion, 6));
        }

        [Fact]
        public void AFileForAnotherDeviceEndsInDeviceIdMismatchAndSendsNothing()
        {
            byte[] stackBuildId = dongle.Peripheral.StackBuildId;

            // The foreign id is exactly 16 ASCII bytes, the same length as a device id, so only
            // its content differs.
            var exception = Assert.Throws<FotaException>(() => Update(Encoding.ASCII.GetBytes("another device 1")));

            Assert.Equal(FotaStatus.DeviceIdMismatch, exception.Status);
            Assert.Equal(new[] { FotaStatus.DeviceIdMismatch }, completed);
            // No frames received shows the mismatch was caught before any image data went out.
            Assert.Equal(0, dongle.Fota.FramesReceived);
            Assert.Equal(stackBuildId, dongle.Peripheral.StackBuildId);
        }
    }
}
