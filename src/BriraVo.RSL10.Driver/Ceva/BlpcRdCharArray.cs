/*
 * Carries a fixed 24-byte block, either wrapped from a caller's array or copied out of a received
 * buffer, and encodes it as exactly 24 bytes. The decoding constructor moves the shared offset
 * forward by 24, which lets an enclosing message keep reading after this field.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * BlpcRdCharArray
     *
     ****************************************************************************************/

    /// <summary>
    ///  24-byte array
    /// </summary>
    public class BlpcRdCharArray : IEncodable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Byte array</param>
        public BlpcRdCharArray(byte[] data)
        {
            // Stores the caller's array itself, so its length is only checked later when Encode
            // runs.
            this.ArrayInst = data;
        }

        public BlpcRdCharArray(byte[] data, ref int offset)
        {
            // Alignment here is 1, so this rounding never moves the offset.
            offset = ((offset + 1 - 1) / 1) * 1;
            if(data.Length - offset < ArrayLength)
            {
                throw new System.ArgumentOutOfRangeException();
            }

            this.ArrayInst = new byte[BlpcRdCharArray.ArrayLength];
            System.Array.Copy(data, offset, this.ArrayInst, 0, ArrayLength);
            offset += ArrayLength;
        }

        public static readonly int ArrayLength = 24;

        public static int Alignment
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Get the byte array
        /// </summary>
        public byte[] ArrayInst { get; private set; }

        public DataBlock Encode()
        {
            DataBlock ret = new DataBlock();

            // An array over 24 bytes throws here; a 20-byte array is written and then padded with
            // four zero bytes.
            if(this.ArrayInst.Length > BlpcRdCharArray.ArrayLength)
            {
                throw new System.ArgumentOutOfRangeException();
            }

            ret.Add(ArrayInst);

            // add padding
            for(int i = this.ArrayInst.Length; i < BlpcRdCharArray.ArrayLength; i++)
            {
                ret.Add((byte)0);
            }
            return ret;
        }
    }
}
