namespace BriraVo.RSL10.Driver.Velrelia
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

            this.Req = (BriraVo.RSL10.Driver.Velrelia.GapcOperation)Utility.ReadUInt8(data, offset++);
            this.Status = Utility.ReadUInt8(data, offset++);
        }


    }
}
