/*
 * Wraps a variable-length byte sequence; decoding takes every byte from the offset to the end of
 * the buffer, and encoding writes the stored bytes unchanged with no length check or padding.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * ByteArray
     *
     ****************************************************************************************/

    /// <summary>
    ///  External array of uint8 values
    /// </summary>
    public class ByteArray : IEncodable
    {
        public static readonly int ArrayLength;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Byte array</param>
        public ByteArray(byte[] data)
        {
            this.ArrayInst = data;
        }

        public ByteArray(byte[] data, ref int offset)
        {
            offset = ((offset + 1 - 1) / 1) * 1;

            // The size is whatever remains in the buffer, so this field takes the rest of the
            // message: with 12 bytes and offset 4 it copies 8 bytes.
            this.ArrayInst = new byte[(data.Length - offset) / 1];
            System.Array.Copy(data, offset, this.ArrayInst, 0, ArrayInst.Length);
            offset += data.Length;
        }

        public static int Alignment
        {
            get
            {
                // Alignment 1 lets enclosing messages place this field directly after the
                // preceding one with no padding.
                return 1;
            }
        }

        /// <summary>
        /// Get the value array
        /// </summary>
        public byte[] ArrayInst { get; private set; }

        public DataBlock Encode()
        {
            return new DataBlock {this.ArrayInst};
        }
    }
}
