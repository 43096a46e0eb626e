/*
 * Holds a fixed-size array of ArrayLength (4) bytes with alignment 1. The parsing constructor
 * throws ArgumentOutOfRangeException when fewer than 4 bytes remain; otherwise it copies exactly 4
 * bytes and advances offset by 4. Encode throws if the stored array is longer than 4 and
 * zero-fills a shorter one up to 4 bytes.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcNc: IEncodable
    {
        public byte[] ArrayInst {
            get;
            private set;
        }

        public static readonly int ArrayLength = 4;

        public GapcNc(byte[] data)
        {

            this.ArrayInst = data;
        }


        public GapcNc(byte[] data, ref int offset)
        {

            offset = (offset + 1 - 1) / 1;
            if (data.Length - offset < ArrayLength)
            {

                throw new ArgumentOutOfRangeException();
            }
            this.ArrayInst = new byte[ArrayLength];
            Array.Copy(data, offset, this.ArrayInst, 0, ArrayLength);
            offset = offset + ArrayLength;
        }


        public DataBlock Encode()
        {

            DataBlock output = new DataBlock();
            if (this.ArrayInst.Length > ArrayLength)
            {

                throw new ArgumentOutOfRangeException();
            }
            output.Add(this.ArrayInst);
            // For example, a 2-byte array is written as its 2 bytes followed by 2 zero bytes.
            for (int i = this.ArrayInst.Length; i < ArrayLength; i++)
            {

                output.Add((byte)0);
            }
            return output;
        }


        public static int Alignment
        {

            get
            {

                return 1;
            }
        }
    }
}
