/*
 * Decodes a 16-bit Ediv, read little-endian at the next even offset, followed by a RandNb aligned
 * to RandNb.Alignment. Offset ends after the RandNb.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcEncryptReqInd
    {
        public ushort Ediv {
            get;
            private set;
        }

        public RandNb RandNb {
            get;
            private set;
        }

        public GapcEncryptReqInd(byte[] data, ref int offset)
        {

            // An odd offset such as 1 moves to 2 before the read.
            offset = (offset + 1) / 2 * 2;
            this.Ediv = Utility.ReadUInt16LittleEndian(data, offset);
            offset = offset + 2;
            offset = (offset + BriraVo.RSL10.Driver.Ceva.RandNb.Alignment - 1) / BriraVo.RSL10.Driver.Ceva.RandNb.Alignment * BriraVo.RSL10.Driver.Ceva.RandNb.Alignment;
            this.RandNb = new RandNb(data, ref offset);
        }


    }
}
