/*
 * Decodes an operation byte, rounds offset up to GapcDevInfoVal.Alignment, and lets GapcDevInfoVal
 * parse the rest, which advances offset past it.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcSetDevInfoReqInd
    {
        public GapcOperation Req {
            get;
            private set;
        }

        public GapcDevInfoVal Info {
            get;
            private set;
        }

        public GapcSetDevInfoReqInd(byte[] data, ref int offset)
        {

            this.Req = (BriraVo.RSL10.Driver.Ceva.GapcOperation)Utility.ReadUInt8(data, offset++);
            offset = (offset + GapcDevInfoVal.Alignment - 1) / GapcDevInfoVal.Alignment * GapcDevInfoVal.Alignment;
            this.Info = new GapcDevInfoVal(data, ref offset);
        }


    }
}
