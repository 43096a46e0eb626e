/*
 * Decodes two consecutive bytes, an operation code and then a raw Status byte, and advances offset
 * by two.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcSetDevInfoCfm
    {
        public GapcOperation Req {
            get;
            private set;
        }

        public byte Status {
            get;
            private set;
        }

        public GapcSetDevInfoCfm(byte[] data, ref int offset)
        {

            this.Req = (BriraVo.RSL10.Driver.Ceva.GapcOperation)Utility.ReadUInt8(data, offset++);
            this.Status = Utility.ReadUInt8(data, offset++);
        }


    }
}
