/*
 * Decodes four little-endian 16-bit values in order: IntvMin, IntvMax, Latency and TimeOut. Offset
 * is rounded up to even before each read and advanced by 2 after it.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcParamUpdateReqInd
    {
        public ushort IntvMin {
            get;
            private set;
        }

        public ushort IntvMax {
            get;
            private set;
        }

        public ushort Latency {
            get;
            private set;
        }

        public ushort TimeOut {
            get;
            private set;
        }

        public GapcParamUpdateReqInd(byte[] data, ref int offset)
        {

            // Starting from offset 3, the values sit at offsets 4, 6, 8 and 10, and offset ends at
            // 12.
            offset = (offset + 1) / 2 * 2;
            this.IntvMin = Utility.ReadUInt16LittleEndian(data, offset);
            offset = offset + 2;
            offset = (offset + 1) / 2 * 2;
            this.IntvMax = Utility.ReadUInt16LittleEndian(data, offset);
            offset = offset + 2;
            offset = (offset + 1) / 2 * 2;
            this.Latency = Utility.ReadUInt16LittleEndian(data, offset);
            offset = offset + 2;
            offset = (offset + 1) / 2 * 2;
            this.TimeOut = Utility.ReadUInt16LittleEndian(data, offset);
            offset = offset + 2;
        }


    }
}
