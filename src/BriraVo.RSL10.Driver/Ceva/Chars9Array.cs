/*
 * Manages nine PrfCharInf entries as a single fixed-size field, reading them one by one from a
 * received buffer and writing them out in the same order. The ref offset is shared with each
 * entry's constructor, which moves it on, so after decoding it rests just past the ninth entry.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * Chars9Array
     *
     ****************************************************************************************/

    /// <summary>
    ///  External array of Characteristic content
    /// </summary>
    public class Chars9Array : IEncodable
    {
        public static readonly int ArrayLength = 9;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Byte array</param>
        public Chars9Array(PrfCharInf[] data)
        {
            this.ArrayInst = data;
        }

        public Chars9Array(byte[] data, ref int offset)
        {
            this.ArrayInst = new PrfCharInf[Chars9Array.ArrayLength];
            for(int i = 0; i < ArrayLength; i++)
            {
                offset = ((offset + PrfCharInf.Alignment - 1) / PrfCharInf.Alignment) * PrfCharInf.Alignment;
                this.ArrayInst[i] = new PrfCharInf(data, ref offset);
            }
        }

        public static int Alignment
        {
            get
            {
                // The block aligns like a single entry, since it adds no field of its own.
                return PrfCharInf.Alignment;
            }
        }

        /// <summary>
        /// Get the value array
        /// </summary>
        public PrfCharInf[] ArrayInst { get; private set; }

        public DataBlock Encode()
        {
            DataBlock ret = new DataBlock();
            // Iterates the fixed count of nine, not the array length, so only the first nine
            // entries are written and a shorter array throws.
            for(int i = 0; i < Chars9Array.ArrayLength; i++)
            {
                ret.Add(this.ArrayInst[i].Encode());
            }
          
            return ret;
        }
    }
}
