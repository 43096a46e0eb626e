/*
 * Encodes an operation byte and a 16-bit Timeout that starts at an even count. There is no
 * decoding constructor.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcSetLePingToCmd: IEncodable
    {
        public GapcOperation Operation {
            get;
            private set;
        }

        public ushort Timeout {
            get;
            private set;
        }

        public GapcSetLePingToCmd(GapcOperation operation, ushort timeout)
        {

            this.Operation = operation;
            this.Timeout = timeout;
        }


        public DataBlock Encode()
        {

            DataBlock output = new DataBlock();
            output.Add((byte)this.Operation);
            // After the one operation byte the count is 1, so one zero byte is added and Timeout
            // starts at index 2.
            while (output.Count % 2 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.Timeout);
            return output;
        }


    }
}
