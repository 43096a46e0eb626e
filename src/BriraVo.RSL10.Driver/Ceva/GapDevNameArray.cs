/*
 * Wraps a byte array that has an alignment of 1. The parsing constructor copies every byte from
 * offset to the end of data and leaves offset at data.Length, so it must be the last field read
 * from a buffer. Encode emits the array unchanged.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapDevNameArray: IEncodable
    {
        public byte[] ArrayInst {
            get;
            private set;
        }

        public static readonly int ArrayLength;

        /// <summary>
        /// Stores the caller's array itself, so later changes to that array show up here.
        /// </summary>
        public GapDevNameArray(byte[] data)
        {

            this.ArrayInst = data;
        }


        public GapDevNameArray(byte[] data, ref int offset)
        {

            // Dividing by an alignment of 1 leaves offset unchanged.
            offset = (offset + 1 - 1) / 1;
            this.ArrayInst = new byte[(data.Length - offset) / 1];
            Array.Copy(data, offset, this.ArrayInst, 0, this.ArrayInst.Length);
            offset = offset + this.ArrayInst.Length;
        }


        public DataBlock Encode()
        {

            return new DataBlock() { this.ArrayInst };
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
