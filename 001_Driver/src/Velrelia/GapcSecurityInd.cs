namespace BriraVo.RSL10.Driver.Velrelia
{
    public class GapcSecurityInd
    {
        public GapAuth Auth {
            get;
            private set;
        }

        public GapcSecurityInd(byte[] data, ref int offset)
        {

            this.Auth = (BriraVo.RSL10.Driver.Velrelia.GapAuth)Utility.ReadUInt8(data, offset++);
        }


    }
}
