/*
 * Decodes three little-endian 16-bit values, ConInterval, ConLatency and SupTo, each at an even
 * offset. The buffer needs 6 bytes from the aligned start.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcParamUpdatedInd
    {
        public ushort ConInterval {
            get;
            private set;
        }

        public ushort ConLatency {
            get;
            private set;
        }

        public ushort SupTo {
            get;
            private set;
        }

        public GapcParamUpdatedInd(byte[] data, ref int offset)
        {

            // An offset of 7 rounds up to 8, which leaves offset at 14 after the last read.
            offset = (offset + 1) / 2 * 2;
            this.ConInterval = Utility.ReadUInt16LittleEndian(data, offset);
            offset = offset + 2;
            offset = (offset + 1) / 2 * 2;
            this.ConLatency = Utility.ReadUInt16LittleEndian(data, offset);
            offset = offset + 2;
            offset = (offset + 1) / 2 * 2;
            this.SupTo = Utility.ReadUInt16LittleEndian(data, offset);
            offset = offset + 2;
        }


    }
}
