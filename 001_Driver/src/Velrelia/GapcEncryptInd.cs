namespace BriraVo.RSL10.Driver.Velrelia
{
    public class GapcEncryptInd
    {
        public GapAuth Auth {
            get;
            private set;
        }

        public GapcEncryptInd(byte[] data, ref int offset)
        {

            this.Auth = (BriraVo.RSL10.Driver.Velrelia.GapAuth)Utility.ReadUInt8(data, offset++);
        }


    }
}
