/*
 * Holds two GapSecKey values, Conf then Rand. The parsing constructor and Encode both place each
 * key at GapSecKey.Alignment in that order. Encode pads the total to Alignment, which equals
 * GapSecKey.Alignment.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcOob: IEncodable
    {
        public GapSecKey Conf {
            get;
            private set;
        }

        public GapSecKey Rand {
            get;
            private set;
        }

        public GapcOob(GapSecKey conf, GapSecKey rand)
        {

            this.Conf = conf;
            this.Rand = rand;
        }


        public GapcOob(byte[] data, ref int offset)
        {

            offset = (offset + GapSecKey.Alignment - 1) / GapSecKey.Alignment * GapSecKey.Alignment;
            this.Conf = new GapSecKey(data, ref offset);
            // Re-aligns after Conf so that Rand starts on the key alignment wherever the first
            // parse left offset.
            offset = (offset + GapSecKey.Alignment - 1) / GapSecKey.Alignment * GapSecKey.Alignment;
            this.Rand = new GapSecKey(data, ref offset);
        }


        public DataBlock Encode()
        {

            DataBlock output = new DataBlock();
            while (output.Count % GapSecKey.Alignment != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.Conf.Encode());
            // The zero bytes added between the two keys mirror the offset rounding done before
            // Rand is parsed.
            while (output.Count % GapSecKey.Alignment != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.Rand.Encode());
            while (output.Count % Alignment != 0)
            {

                output.Add((byte)0);
            }
            return output;
        }


        public static int Alignment
        {

            get
            {

                // Both arguments name the same alignment, so this reduces to Math.Max(1,
                // GapSecKey.Alignment).
                return Math.Max(Math.Max(1, GapSecKey.Alignment), GapSecKey.Alignment);
            }
        }
    }
}
