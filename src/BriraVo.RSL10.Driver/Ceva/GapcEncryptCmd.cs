/*
 * Serialises an operation code followed by a GapcLtk into a DataBlock. There is no decoding
 * constructor.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcEncryptCmd: IEncodable
    {
        public GapcOperation Operation {
            get;
            private set;
        }

        public GapcLtk Ltk {
            get;
            private set;
        }

        public GapcEncryptCmd(GapcOperation operation, GapcLtk ltk)
        {

            this.Operation = operation;
            this.Ltk = ltk;
        }


        public DataBlock Encode()
        {

            DataBlock output = new DataBlock();
            output.Add((byte)this.Operation);
            // GapcLtk.Alignment is at least 2, so one or more zero bytes follow the one-byte
            // operation code before the GapcLtk starts.
            while (output.Count % BriraVo.RSL10.Driver.Ceva.GapcLtk.Alignment != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.Ltk.Encode());
            return output;
        }


    }
}
