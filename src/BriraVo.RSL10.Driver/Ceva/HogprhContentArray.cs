using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogprhContentArray</c> class represents the Array of HogprhContent class.
    /// </summary>
    public class HogprhContentArray : IEncodable
    {
        #region Static Properties

        /// <summary>
        /// Length of the array.
        /// </summary>
        public static readonly int ArrayLength = 2;

        /// <summary>
        /// Minimum alignment of <c>HogprhContentArray</c> structure.
        /// </summary>
        public static int Alignment
        {
            // The array adds no fields, so it aligns exactly like HogprhContent, at least 4.
            get { return HogprhContent.Alignment; }
        }

        #endregion

        #region Instance Properties

        /// <summary>
        /// Instance of the array.
        /// </summary>
        public HogprhContent[] ArrayInst { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogprhContentArray</c> class from given array.
        /// </summary>
        public HogprhContentArray(HogprhContent[] data)
        {
            // Initialize the instance
            ArrayInst = data;
        }

        /// <summary>
        /// Constructor of the <c>HogprhContentArray</c> class from a byte array.
        /// </summary>
        /// <param name="data">Byte array to read from.</param>
        /// <param name="offset">Byte offset in the byte array of the data to decode.</param>
        public HogprhContentArray(byte[] data, ref int offset)
        {
            // Initialize till length
            ArrayInst = new HogprhContent[ArrayLength];

            // Exactly ArrayLength (2) elements are read. Each element's decoder stops right after
            // ReportNb, so this realignment skips its trailing padding. With alignment 4, an
            // element ending at 41 puts the next one at 44.
            for (int i = 0; i < ArrayLength; i++)
            {
                // Align the position in the array
                offset = (offset + HogprhContent.Alignment - 1) / HogprhContent.Alignment * HogprhContent.Alignment;
                // Retrieve contents
                ArrayInst[i] = new HogprhContent(data, ref offset);
            }
        }

        /// <summary>
        /// Encode the <c>HogprhContentArray</c> instance into a byte array.
        /// </summary>
        /// <returns>Byte array corresponding to the encoded value.</returns>
        public DataBlock Encode()
        {
            // Initialize the encoding data area
            DataBlock data = new DataBlock();

            // Only entries 0 and 1 are written; a shorter ArrayInst throws
            // IndexOutOfRangeException. Elements need no padding between them because each encodes
            // to a multiple of its alignment.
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
