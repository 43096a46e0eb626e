/*
 * Holds a 16-bit Length followed by a GapDevNameArray of bytes. The byte-buffer constructor reads
 * Length little-endian at an even offset and then hands the rest of the buffer to GapDevNameArray,
 * which moves the shared offset past it. Encode writes the same two fields in the same order and
 * pads the result to Alignment.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapDevName: IEncodable
    {
        public ushort Length {
            get;
            private set;
        }

        public GapDevNameArray Value {
            get;
            private set;
        }

        public GapDevName(ushort length, GapDevNameArray value)
        {

            this.Length = length;
            this.Value = value;
        }


        public GapDevName(byte[] data, ref int offset)
        {

            // Rounds offset up to even before the 16-bit read: 3 becomes (3+1)/2*2 = 4, and 4
            // stays 4.
            offset = (offset + 1) / 2 * 2;
            this.Length = Utility.ReadUInt16LittleEndian(data, offset);
            offset = offset + 2;
            offset = (offset + GapDevNameArray.Alignment - 1) / GapDevNameArray.Alignment * GapDevNameArray.Alignment;
            this.Value = new GapDevNameArray(data, ref offset);
        }


        public DataBlock Encode()
        {

            DataBlock output = new DataBlock();
            while (output.Count % 2 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.Length);
            while (output.Count % GapDevNameArray.Alignment != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.Value.Encode());
            // Trailing pad to Alignment, which is 2. A 2-byte Length and a 5-byte name give 7
            // bytes, so one zero byte is added to make 8.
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

                // Evaluates to 2, because GapDevNameArray.Alignment is 1 and the 16-bit Length
                // needs 2.
                return Math.Max(Math.Max(1, 2), GapDevNameArray.Alignment);
            }
        }
    }
}
