namespace BriraVo.RSL10.Driver.Velrelia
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

            this.Req = (BriraVo.RSL10.Driver.Velrelia.GapcOperation)Utility.ReadUInt8(data, offset++);
            offset = (offset + GapcDevInfoVal.Alignment - 1) / GapcDevInfoVal.Alignment * GapcDevInfoVal.Alignment;
            this.Info = new GapcDevInfoVal(data, ref offset);
        }


    }
}
