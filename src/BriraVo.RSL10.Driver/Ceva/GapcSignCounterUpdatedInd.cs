/*
 * Decodes two little-endian 32-bit counters, LsignCounter then RsignCounter, each at an offset
 * that is a multiple of 4.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcSignCounterUpdatedInd
    {
        public uint LsignCounter {
            get;
            private set;
        }

        public uint RsignCounter {
            get;
            private set;
        }

        public GapcSignCounterUpdatedInd(byte[] data, ref int offset)
        {

            // (offset + 3) / 4 * 4 rounds up: 5 becomes 8, and 8 stays 8.
            offset = (offset + 3) / 4 * 4;
            this.LsignCounter = Utility.ReadUInt32LittleEndian(data, offset);
            offset = offset + 4;
            offset = (offset + 3) / 4 * 4;
            this.RsignCounter = Utility.ReadUInt32LittleEndian(data, offset);
            offset = offset + 4;
        }


    }
}
