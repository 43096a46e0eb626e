/*
 * Decodes an operation byte and then a GapcDevInfoVal, first padding offset up to
 * GapcDevInfoVal.Alignment. The nested constructor advances offset past the value.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcGetDevInfoCfm
    {
        public GapcOperation Req {
            get;
            private set;
        }

        public GapcDevInfoVal Info {
            get;
            private set;
        }

        public GapcGetDevInfoCfm(byte[] data, ref int offset)
        {

            this.Req = (BriraVo.RSL10.Driver.Ceva.GapcOperation)Utility.ReadUInt8(data, offset++);
            offset = (offset + GapcDevInfoVal.Alignment - 1) / GapcDevInfoVal.Alignment * GapcDevInfoVal.Alignment;
            this.Info = new GapcDevInfoVal(data, ref offset);
        }


    }
}
