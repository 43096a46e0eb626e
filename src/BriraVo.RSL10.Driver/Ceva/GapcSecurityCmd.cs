/*
 * Encodes two bytes, the operation code then Auth, with no padding.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcSecurityCmd: IEncodable
    {
        public GapcOperation Operation {
            get;
            private set;
        }

        public GapAuth Auth {
            get;
            private set;
        }

        public GapcSecurityCmd(GapcOperation operation, GapAuth auth)
        {

            this.Operation = operation;
            this.Auth = auth;
        }


        public DataBlock Encode()
        {

            // Each enum is cast to byte, so only the low byte of its value is written.
            return new DataBlock() { (byte)this.Operation, (byte)this.Auth };
        }


    }
}
