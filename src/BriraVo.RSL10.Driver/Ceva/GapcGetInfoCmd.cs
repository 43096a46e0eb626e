/*
 * Encodes a single byte, the operation code, into a DataBlock. There is no padding and no decoding
 * constructor.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcGetInfoCmd: IEncodable
    {
        public GapcOperation Operation {
            get;
            private set;
        }

        public GapcGetInfoCmd(GapcOperation operation)
        {

            this.Operation = operation;
        }


        public DataBlock Encode()
        {

            return new DataBlock() { (byte)this.Operation };
        }


    }
}
