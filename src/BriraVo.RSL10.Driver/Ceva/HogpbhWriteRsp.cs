using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogpbhWriteRsp</c> class represents status / Error code confirmation to the user of the initiated WriteInfo process.
    /// </summary>
    public class HogpbhWriteRsp
    {
        #region Instance Properties

        /// <summary>
        /// Status / Error code.
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Information field.
        /// </summary>
        public byte Info { get; private set; }

        /// <summary>
        /// HID report index.
        /// </summary>
        public byte HidIdx { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogpbhWriteRsp</c> class from a byte array.
        /// </summary>
        /// <param name="data">Byte array to read from.</param>
        /// <param name="offset">Byte offset in the byte array of the data to decode.</param>
        public HogpbhWriteRsp(byte[] data, ref int offset)
        {
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve Status parameter
            Status = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve Info parameter
            Info = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve HidIdx parameter
            HidIdx = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
        }

        #endregion
    }
}
