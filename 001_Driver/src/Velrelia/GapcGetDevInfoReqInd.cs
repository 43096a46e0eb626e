namespace BriraVo.RSL10.Driver.Velrelia
{
    public class GapcGetDevInfoReqInd
    {
        public GapcOperation Req {
            get;
            private set;
        }

        public GapcGetDevInfoReqInd(byte[] data, ref int offset)
        {

            this.Req = (BriraVo.RSL10.Driver.Velrelia.GapcOperation)Utility.ReadUInt8(data, offset++);
        }


    }
}
