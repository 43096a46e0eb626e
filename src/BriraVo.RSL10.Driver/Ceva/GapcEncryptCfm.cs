/*
 * Decodes three fields in order from a byte buffer: a Found byte, a GapSecKey placed at
 * GapSecKey.Alignment, and a KeySize byte. The caller's offset advances past each field.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcEncryptCfm
    {
        public byte Found
        {
            get;
            private set;
        }

        public GapSecKey Ltk
        {
            get;
            private set;
        }

        public byte KeySize
        {
            get;
            private set;
        }

        public GapcEncryptCfm(byte[] data, ref int offset)
        {

            this.Found = Utility.ReadUInt8(data, offset++);
            offset = (offset + GapSecKey.Alignment - 1) / GapSecKey.Alignment * GapSecKey.Alignment;
            this.Ltk = new GapSecKey(data, ref offset);
            // KeySize is read from wherever the GapSecKey parse left offset, with no alignment
            // step.
            this.KeySize = Utility.ReadUInt8(data, offset++);
        }


    }
}
