using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogpdHidsCfgArray</c> class represents the Array of HogpdHidsCfg class.
    /// </summary>
    public class HogpdHidsCfgArray : IEncodable
    {
        #region Static Properties

        /// <summary>
        /// Length of the array.
        /// </summary>
        public static readonly int ArrayLength = 2;

        /// <summary>
        /// Minimum alignment of <c>HogpdHidsCfgArray</c> structure.
        /// </summary>
        public static int Alignment
        {
            // The array has no fields of its own, so it aligns exactly like its element type.
            get { return HogpdHidsCfg.Alignment; }
        }

        #endregion

        #region Instance Properties

        /// <summary>
        /// Instance of array.
        /// </summary>
        public HogpdHidsCfg[] ArrayInst { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogpdHidsCfgArray</c> class from given array.
        /// </summary>
        public HogpdHidsCfgArray(HogpdHidsCfg[] data)
        {
            // Initialize the instance
            ArrayInst = data;
        }

        /// <summary>
        /// Constructor of the <c>HogpdHidsCfgArray</c> class from a byte array.
        /// </summary>
        /// <param name="data">Byte array to read from.</param>
        /// <param name="offset">Byte offset in the byte array of the data to decode.</param>
        public HogpdHidsCfgArray(byte[] data, ref int offset)
        {
            // Initialize till length
            ArrayInst = new HogpdHidsCfg[ArrayLength];

            // Exactly ArrayLength (2) elements are read, whatever the data holds. Realigning
            // before each one skips the trailing padding Encode appended to the previous element.
            for (int i = 0; i < ArrayLength; i++)
            {
                // Align the position in the array
                offset = (offset + HogpdHidsCfg.Alignment - 1) / HogpdHidsCfg.Alignment * HogpdHidsCfg.Alignment;
                // Retrieve contents
                ArrayInst[i] = new HogpdHidsCfg(data, ref offset);
            }
        }

        /// <summary>
        /// Encode the <c>HogpdHidsCfgArray</c> instance into a byte array.
        /// </summary>
        /// <returns>Byte array corresponding to the encoded value.</returns>
        public DataBlock Encode()
        {
            // Initialize the encoding data area
            DataBlock data = new DataBlock();

            // Only entries 0 and 1 are written: a shorter ArrayInst throws
            // IndexOutOfRangeException, and extra entries are ignored. No padding is added between
            // elements because each encoded element already ends on a multiple of its alignment.
            for (int i = 0; i < ArrayLength; i++)
            {
                // Encode the contents
                data.Add(ArrayInst[i].Encode());
            }

            // Return data array
            return (data);
        }

        #endregion
    }
}
