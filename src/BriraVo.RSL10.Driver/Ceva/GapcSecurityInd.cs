/*
 * Decodes one byte as a GapAuth and advances offset by one.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcSecurityInd
    {
        public GapAuth Auth {
            get;
            private set;
        }

        public GapcSecurityInd(byte[] data, ref int offset)
        {

            this.Auth = (BriraVo.RSL10.Driver.Ceva.GapAuth)Utility.ReadUInt8(data, offset++);
        }


    }
}
