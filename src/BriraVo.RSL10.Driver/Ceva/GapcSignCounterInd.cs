/*
 * Decodes two little-endian 32-bit counters, local then peer. Offset is rounded up to a multiple
 * of 4 before each read.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcSignCounterInd
    {
        public uint LocalSignCounter {
            get;
            private set;
        }

        public uint PeerSignCounter {
            get;
            private set;
        }

        public GapcSignCounterInd(byte[] data, ref int offset)
        {

            // Offset 1 rounds up to 4, so the counters occupy bytes 4 to 11 and offset ends at 12.
            offset = (offset + 3) / 4 * 4;
            this.LocalSignCounter = Utility.ReadUInt32LittleEndian(data, offset);
            offset = offset + 4;
            offset = (offset + 3) / 4 * 4;
            this.PeerSignCounter = Utility.ReadUInt32LittleEndian(data, offset);
            offset = offset + 4;
        }


    }
}
