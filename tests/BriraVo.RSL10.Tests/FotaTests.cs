/*
 * Exercises the FOTA file reader and the COBS framing layer. The reader is fed files from
 * FotaFileWriter, both whole and cut short. The framing runs over an in-memory Line that records
 * transmitted frames and lets the test push bytes up through DataReceived.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Arendi.BleLibrary;
using BriraVo.RSL10.Fota;
using BriraVo.RSL10.Fota.Protocol;
using Xunit;

namespace BriraVo.RSL10.Tests
{
    public class FotaTests
    {
        private static readonly byte[] DeviceId = Enumerable.Range(0x10, 16).Select(i => (byte)i).ToArray();
        private static readonly byte[] BuildId = Enumerable.Range(0x40, 32).Select(i => (byte)i).ToArray();

        [Fact]
        public void FotaFileGivesBothImages()
        {
            string path = FotaFileWriter.Write(Path.GetTempFileName(), DeviceId, BuildId, 0x2401, 0x1203);

            var file = new FotaFile(path);

            Assert.Equal("FOTA  ", file.FotaImage.Version.ImageId);
            // 0x2401 reads as 2.4.1: the high byte's two nibbles give the first two parts and the
            // low byte gives the third, as 0x1203 gives 1.2.3.
            Assert.Equal("2.4.1", file.FotaImage.Version.ImageVersion);
            Assert.Equal(DeviceId, file.FotaImage.DeviceId);
            Assert.Equal(BuildId, file.FotaImage.BuildId);
            Assert.Equal(new Uuid(FotaFileWriter.ServiceUuid), file.FotaImage.FotaServiceUuid);
            // Each expected length is the descriptor size plus 64: 216 + 64 = 280 here, and 100 +
            // 64 = 164 for the application image.
            Assert.Equal(280, file.FotaImage.ImageData.Length);
            Assert.Equal("APPTST", file.AppImage.Version.ImageId);
            Assert.Equal("1.2.3", file.AppImage.Version.ImageVersion);
            Assert.Equal(DeviceId, file.AppImage.DeviceId);
            Assert.Equal(BuildId, file.AppImage.BuildId);
            Assert.Equal(164, file.AppImage.ImageData.Length);
            Assert.Equal(File.ReadAllBytes(path).Skip(0x800).Take(164), file.AppImage.ImageData);
        }

        [Fact]
        public void TruncatedFotaFileFails()
        {
            string path = Path.GetTempFileName();
            // The full file is 2212 bytes and the application data runs to its end, so keeping
            // 2200 bytes leaves the last 12 missing.
            File.WriteAllBytes(path, FotaFileWriter.Create(DeviceId, BuildId, 0x2401, 0x1203).Take(2200).ToArray());

            var exception = Assert.Throws<FotaException>(() => new FotaFile(path));
            Assert.Equal(FotaStatus.GeneralError, exception.Status);
        }

        [Fact]
        public void CobsFramingCarriesFramesWithTheirFcsAndDropsABadOne()
        {
            var line = new Line();
            var framing = new CobsFraming(line, new CcittCrcProvider());
            var received = new List<byte[]>();
            framing.DataReceived += (sender, args) => received.Add(args.Data);

            framing.Transmit(Encoding.ASCII.GetBytes("123456789"));
            byte[] sent = line.Sent.Take();
            // The expected frame is a leading zero, then code byte 0x0C (12 = 1 + 9 data bytes + 2
            // FCS bytes, none of them zero), then the data, the two FCS bytes and a closing zero.
            Assert.Equal(new byte[] { 0x00, 0x0C }.Concat(Encoding.ASCII.GetBytes("123456789")).Concat(new byte[] { 0x6E, 0x90, 0x00 }), sent);

            byte[] corrupted = (byte[])sent.Clone();
            // Index 5 is the payload byte '4'. Flipping one bit makes the FCS check fail, so only
            // the intact frame received afterwards should reach the list.
            corrupted[5] ^= 0x01;
            line.Receive(corrupted);
            line.Receive(sent);

            Assert.Equal(new[] { Encoding.ASCII.GetBytes("123456789") }, received);
            framing.Dispose();
        }

        /// <summary>
        /// Loops frames back to the test: Transmit queues into Sent, and Receive raises
        /// DataReceived directly, so it needs a subscriber attached first.
        /// </summary>
        private class Line : IDataExchange
        {
            public readonly System.Collections.Concurrent.BlockingCollection<byte[]> Sent = new System.Collections.Concurrent.BlockingCollection<byte[]>();

            public event EventHandler<DataReceivedEventArgs> DataReceived;

            public int MaxDataLength => 244;

            public void Receive(byte[] data) => DataReceived(this, new DataReceivedEventArgs(data));

            public void InitializeDataExchange()
            {
            }

            public void Transmit(byte[] data) => Sent.Add(data);

            public void Dispose()
            {
            }
        }
    }
}
