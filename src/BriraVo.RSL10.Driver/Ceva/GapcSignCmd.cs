/*
 * Encodes an operation byte, then a 16-bit ByteLen at an even count, then the ByteArray Msg at
 * ByteArray.Alignment.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcSignCmd: IEncodable
    {
        public GapcOperation Operation {
            get;
            private set;
        }

        public ushort ByteLen {
            get;
            private set;
        }

        public ByteArray Msg {
            get;
            private set;
        }

        public GapcSignCmd(GapcOperation operation, ushort byteLen, ByteArray msg)
        {

            this.Operation = operation;
            // ByteLen is stored as given. The code does not compare it with the length of Msg, so
            // callers must keep the two consistent.
            this.ByteLen = byteLen;
            this.Msg = msg;
        }


        public DataBlock Encode()
        {

            DataBlock output = new DataBlock();
            output.Add((byte)this.Operation);
            // One zero byte follows the operation byte, so ByteLen starts at index 2.
            while (output.Count % 2 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.ByteLen);
            while (output.Count % ByteArray.Alignment != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.Msg.Encode());
            return output;
        }


    }
}
