using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogpdProtoModeCfm</c> class represents the get/set value protocol confirmation value.
    /// </summary>
    public class HogpdProtoModeCfm
    {
        #region Instance Properties

        /// <summary>
        /// Connection index.
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>
        /// Status.
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Index of the HID that belongs to the sent value.
        /// </summary>
        public byte HidIdx { get; private set; }

        /// <summary>
        /// Protocol mode.
        /// </summary>
        public byte ProtoMode { get; private set; }
        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogpdProtoModeCfm</c> class from a byte array.
        /// </summary>
        /// <param name="data">Byte array to read from.</param>
        /// <param name="offset">Byte offset in the byte array of the data to decode.</param>
        public HogpdProtoModeCfm(byte[] data, ref int offset)
        {
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve Conidx parameter
            Conidx = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve Status parameter
            Status = Utility.ReadUInt8(data, offset);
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
            // Retrieve ProtoMode parameter
            ProtoMode = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
        }

        #endregion
    }
}
