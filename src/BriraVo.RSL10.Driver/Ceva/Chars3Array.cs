/*
 * Treats three PrfCharInf entries as one fixed-size block, reading them in order from a received
 * buffer and writing them back in that order. BpsContent pads to this type's Alignment, which is
 * the entry alignment, before decoding or encoding it, and each entry constructor moves the shared
 * offset on.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * Chars3Array
     *
     ****************************************************************************************/

    /// <summary>
    ///  External array of Characteristic content
    /// </summary>
    public class Chars3Array : IEncodable
    {
        public static readonly int ArrayLength = 3;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Byte array</param>
        public Chars3Array(PrfCharInf[] data)
        {
            this.ArrayInst = data;
        }

        public Chars3Array(byte[] data, ref int offset)
        {
            this.ArrayInst = new PrfCharInf[Chars3Array.ArrayLength];
            for(int i = 0; i < ArrayLength; i++)
            {
                // Aligns before each of the three entries, not just the first; with an alignment
                // of 4, offset 9 becomes 12.
                offset = ((offset + PrfCharInf.Alignment - 1) / PrfCharInf.Alignment) * PrfCharInf.Alignment;
                this.ArrayInst[i] = new PrfCharInf(data, ref offset);
            }
        }

        public static int Alignment
        {
            get
            {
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
            // Loops over the fixed count of three, so an array with fewer entries throws and any
            // extra entries are ignored.
            for(int i = 0; i < Chars3Array.ArrayLength; i++)
            {
                ret.Add(this.ArrayInst[i].Encode());
            }
          
            return ret;
        }
    }
}
