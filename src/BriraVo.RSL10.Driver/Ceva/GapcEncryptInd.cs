/*
 * Decodes a single byte, casts it directly to GapAuth, and advances offset by one.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcEncryptInd
    {
        public GapAuth Auth {
            get;
            private set;
        }

        public GapcEncryptInd(byte[] data, ref int offset)
        {

            this.Auth = (BriraVo.RSL10.Driver.Ceva.GapAuth)Utility.ReadUInt8(data, offset++);
        }


    }
}
