/*
 * Checks how the Ceva message types turn into bytes and back. Encode builds a parameter structure
 * with alignment padding, and Dongle.DecodeParameter decodes raw bytes by message ID.
 */
using System.Linq;
using BriraVo.RSL10.Driver;
using BriraVo.RSL10.Driver.Ceva;
using Xunit;

namespace BriraVo.RSL10.Tests
{
    public class DriverTests
    {
        [Fact]
        public void CommandEncodesItsCevaLayoutWithAlignmentPadding()
        {
            var ltk = new GapcLtk(new GapSecKey(Enumerable.Range(1, 16).Select(i => (byte)i).ToArray()), 0xBEEF,
                new RandNb(new byte[] { 8, 7, 6, 5, 4, 3, 2, 1 }), 16);
            byte[] encoded = new GapcBondCfm(GapcBond.GAPC_LTK_EXCH, 1, new GapcBondCfmData(ltk)).Encode().ToArray();

            // The layout is 2 header bytes, a 16-byte key (offsets 2 to 17), a 2-byte value at 18,
            // 8 random bytes at 20 and the key size at 28, which comes to 29 bytes. One padding
            // byte brings it to 30.
            Assert.Equal(30, encoded.Length);
            Assert.Equal(new byte[] { (byte)GapcBond.GAPC_LTK_EXCH, 1, 1, 2 }, encoded.Take(4));
            // 0xBEEF is written low byte first, and the random bytes follow in their given order.
            Assert.Equal(new byte[] { 0xEF, 0xBE, 8, 7 }, encoded.Skip(18).Take(4));
            // The trailing zero is the padding byte.
            Assert.Equal(new byte[] { 16, 0 }, encoded.Skip(28));

            // A union takes the size of its largest member, whichever member it holds
            var time = new PrfDateTime(2026, 12, 18, 10, 30, 0);
            Assert.Equal(new GlpFilterUnion(new GlpFacingTime(time, time)).Encode().Count, new GlpFilterUnion(new GlpSeqNum(1, 2)).Encode().Count);
        }

        [Fact]
        public void AdvertisingReportDecodesFromItsBytes()
        {
            // The report layout is event type at 0, address type at 1, address at 2 to 7, data
            // length at 8, data at 9 to 39 and RSSI at 40.
            byte[] data = new byte[41];
            data[0] = (byte)AdvType.ADV_SCAN_RESPONSE;
            data[1] = 1;
            new byte[] { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66 }.CopyTo(data, 2);
            data[8] = 3;
            new byte[] { 2, 0x01, 0x06 }.CopyTo(data, 9);
            // -57 is stored as the unsigned byte 199, and the cast to sbyte turns it back into
            // -57.
            data[40] = unchecked((byte)-57);

            var report = ((GapmAdvReportInd)Dongle.DecodeParameter(MessageId.GAPM_ADV_REPORT_IND, data)).Report;

            Assert.Equal(AdvType.ADV_SCAN_RESPONSE, report.EvtType);
            Assert.Equal(1, report.AdvAddrType);
            Assert.Equal(new byte[] { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66 }, report.AdvAddr.ArrayInst);
            // The data field has a fixed size, so only the first DataLen bytes are compared.
            Assert.Equal(new byte[] { 2, 0x01, 0x06 }, report.Data.ArrayInst.Take(report.DataLen));
            Assert.Equal(-57, (sbyte)report.Rssi);
        }
    }
}
