/**
 ****************************************************************************************
 *
 * @file RandNb.cs
 *
 * @brief Random number structure
 *
 ****************************************************************************************
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * RAND_NB
     *
     * Structure of 64-bit random number.
     */
    public class RandNb : IEncodable
    {
        /// <summary>
        /// Fixed size of the random value in bytes. Decoding always consumes this many, and
        /// encoding always emits this many.
        /// </summary>
        public static readonly int ArrayLength = 8;
        public static int Alignment { get { return 1; } }

        // An array of 64-bit random number.
        public byte[] ArrayInst { get; private set; }

        /// <summary>
        /// Stores the caller's array reference itself. Later changes to that array show through
        /// ArrayInst, and its length is only checked when Encode runs.
        /// </summary>
        public RandNb(byte[] data)
        {
            this.ArrayInst = data;
        }

        public RandNb(byte[] data, ref int offset)
        {
            // Dividing by 1 leaves offset unchanged, since this struct has byte alignment.
            offset = (offset + 1 - 1) / 1;
            // Requires at least 8 bytes from offset onward. With data.Length 10 and offset 3, only
            // 7 remain and the constructor throws.
            if (data.Length - offset < ArrayLength) { throw new ArgumentOutOfRangeException(); }
            this.ArrayInst = new byte[ArrayLength];
            Array.Copy(data, offset, this.ArrayInst, 0, ArrayLength); offset += ArrayLength;
        }

        public DataBlock Encode()
        {
            DataBlock ranb = new DataBlock();
            // Rejects arrays longer than 8 bytes. A shorter array is padded with zeros up to 8, so
            // a 5-byte array gets 3 trailing zeros.
            if (ArrayInst.Length > ArrayLength) { throw new ArgumentOutOfRangeException(); }
            ranb.Add(ArrayInst);
            for (int i = ArrayInst.Length; i < ArrayLength; i++) ranb.Add((byte)0);

            return ranb;
        }

    }
}
