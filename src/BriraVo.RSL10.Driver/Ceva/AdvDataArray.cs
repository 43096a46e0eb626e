using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Provides methods to create an <c>AdvDataArray</c> structure: the 31 bytes of advertising data,
    /// laid out as the <see cref="ScanRspDataArray"/>.
    /// </summary>
    public class AdvDataArray : ScanRspDataArray
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AdvDataArray"/> class by using the specified data.
        /// </summary>
        /// <param name="data">Array of 31 bytes including ADTypes and AD Data.</param>
        public AdvDataArray(Byte[] data) : base(data)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvDataArray"/> class by parsing a specified array of bytes containing an <c>ADV_DATA_ARRAY</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>ADV_DATA_ARRAY</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>ADV_DATA_ARRAY</c> structure parsed.</param>
        public AdvDataArray(Byte[] data, ref int offset) : base(data, ref offset)
        {
        }
    }
}
