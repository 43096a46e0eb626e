using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogpdCtnlPtInd</c> class represents HID control point indication value.
    /// </summary>
    public class HogpdCtnlPtInd
    {
        #region Instance Properties

        /// <summary>
        /// Connection index.
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>
        /// Index of the HID that belongs to the sent value.
        /// </summary>
        public byte HidIdx { get; private set; }

        /// <summary>
        /// Control command.
        /// </summary>
        public byte HidCtnlPt { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogpdCtnlPtInd</c> class from a byte array.
        /// </summary>
        /// <param name="data">Byte array to read from.</param>
        /// <param name="offset">Byte offset in the byte array of the data to decode.</param>
        public HogpdCtnlPtInd(byte[] data, ref int offset)
        {
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve Conidx parameter
            Conidx = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve HidIdx parameter
            HidIdx = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve HidCtnlPt parameter
            HidCtnlPt = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
        }

        #endregion
    }
}
