/*
 * Pairs a GapSecKey with a GapBdaddr. The parsing constructor and Encode lay the two out in the
 * same order, each starting at its own alignment, so a layout change must be made in both. Encode
 * also pads the total to Alignment, the larger of the two field alignments.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcIrk: IEncodable
    {
        public GapSecKey Irk {
            get;
            private set;
        }

        public GapBdaddr Addr {
            get;
            private set;
        }

        public GapcIrk(GapSecKey irk, GapBdaddr addr)
        {

            this.Irk = irk;
            this.Addr = addr;
        }


        public GapcIrk(byte[] data, ref int offset)
        {

            offset = (offset + GapSecKey.Alignment - 1) / GapSecKey.Alignment * GapSecKey.Alignment;
            this.Irk = new GapSecKey(data, ref offset);
            offset = (offset + GapBdaddr.Alignment - 1) / GapBdaddr.Alignment * GapBdaddr.Alignment;
            this.Addr = new GapBdaddr(data, ref offset);
        }


        public DataBlock Encode()
        {

            DataBlock output = new DataBlock();
            while (output.Count % GapSecKey.Alignment != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.Irk.Encode());
            // Zero bytes after the key bring the count to a multiple of GapBdaddr.Alignment, which
            // matches the offset rounding in the parsing constructor.
            while (output.Count % GapBdaddr.Alignment != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.Addr.Encode());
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

                // Takes the largest of 1 and both field alignments, so the result is never below
                // 1.
                return Math.Max(Math.Max(1, GapSecKey.Alignment), GapBdaddr.Alignment);
            }
        }
    }
}
