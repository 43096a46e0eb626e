/*
 * Stands for five PrfCharInf entries handled as one unit, decoded from a received buffer in index
 * order and encoded back in the same order. CppcCpsContent pads to this type's Alignment, taken
 * from the entry type, before it when reading and writing.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * Chars5Array
     *
     ****************************************************************************************/

    /// <summary>
    ///  External array of Characteristic content
    /// </summary>
    public class Chars5Array : IEncodable
    {
        public static readonly int ArrayLength = 5;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Byte array</param>
        public Chars5Array(PrfCharInf[] data)
        {
            this.ArrayInst = data;
        }

        public Chars5Array(byte[] data, ref int offset)
        {
            this.ArrayInst = new PrfCharInf[Chars5Array.ArrayLength];
            for(int i = 0; i < ArrayLength; i++)
            {
                // Each of the five reads is aligned on its own, so padding between entries is
                // skipped as well as padding before the first.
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
            // Exactly five entries are written with nothing inserted between them; fewer than five
            // in the array throws.
            for(int i = 0; i < Chars5Array.ArrayLength; i++)
            {
                ret.Add(this.ArrayInst[i].Encode());
            }
          
            return ret;
        }
    }
}
