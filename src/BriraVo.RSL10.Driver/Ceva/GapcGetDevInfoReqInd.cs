/*
 * Decodes one byte as a GapcOperation and advances offset by one.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcGetDevInfoReqInd
    {
        public GapcOperation Req {
            get;
            private set;
        }

        public GapcGetDevInfoReqInd(byte[] data, ref int offset)
        {

            this.Req = (BriraVo.RSL10.Driver.Ceva.GapcOperation)Utility.ReadUInt8(data, offset++);
        }


    }
}
