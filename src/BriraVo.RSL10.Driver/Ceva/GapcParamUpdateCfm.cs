/*
 * Encodes an Accept byte and two 16-bit values, CeLenMin and CeLenMax, starting each 16-bit value
 * at an even count. There is no decoding constructor.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcParamUpdateCfm: IEncodable
    {
        public byte Accept {
            get;
            private set;
        }

        public ushort CeLenMin {
            get;
            private set;
        }

        public ushort CeLenMax {
            get;
            private set;
        }

        public GapcParamUpdateCfm(byte accept, ushort ceLenMin, ushort ceLenMax)
        {

            this.Accept = accept;
            this.CeLenMin = ceLenMin;
            this.CeLenMax = ceLenMax;
        }


        public DataBlock Encode()
        {

            DataBlock output = new DataBlock();
            while (output.Count % 1 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.Accept);
            // After the single Accept byte the count is 1, so one zero byte is inserted and
            // CeLenMin begins at index 2.
            while (output.Count % 2 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.CeLenMin);
            while (output.Count % 2 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.CeLenMax);
            return output;
        }


    }
}
