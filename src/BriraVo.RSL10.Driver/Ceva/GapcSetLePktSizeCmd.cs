/*
 * Encodes an operation byte followed by TxOctets and TxTime, starting each 16-bit value at an even
 * count.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcSetLePktSizeCmd: IEncodable
    {
        public GapcOperation Operation {
            get;
            private set;
        }

        public ushort TxOctets {
            get;
            private set;
        }

        public ushort TxTime {
            get;
            private set;
        }

        public GapcSetLePktSizeCmd(GapcOperation operation, ushort txOctets, ushort txTime)
        {

            this.Operation = operation;
            this.TxOctets = txOctets;
            this.TxTime = txTime;
        }


        public DataBlock Encode()
        {

            DataBlock output = new DataBlock();
            output.Add((byte)this.Operation);
            // One zero byte follows the operation byte, which puts TxOctets at index 2.
            while (output.Count % 2 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.TxOctets);
            // This second loop adds a zero byte only if the preceding Add left an odd count.
            while (output.Count % 2 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.TxTime);
            return output;
        }


    }
}
