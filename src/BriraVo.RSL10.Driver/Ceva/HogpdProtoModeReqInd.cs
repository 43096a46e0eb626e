using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogpdProtoModeReqInd</c> class represents a get/set value protocol request indication value.
    /// </summary>
    public class HogpdProtoModeReqInd
    {
        #region Instance Properties

        /// <summary>
        /// Connection index.
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>
        /// Operation.
        /// </summary>
        public byte Operation { get; private set; }

        /// <summary>
        /// Index of the HID that belongs to sent value.
        /// </summary>
        public byte HidIdx { get; private set; }

        /// <summary>
        /// Protocol mode
        /// </summary>
        public byte ProtoMode { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogpdProtoModeReqInd</c> class from a byte array.
        /// </summary>
        /// <param name="data">Byte array to read from.</param>
        /// <param name="offset">Byte offset in the byte array of the data to decode.</param>
        public HogpdProtoModeReqInd(byte[] data, ref int offset)
        {
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve Conidx parameter
            Conidx = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve Operation parameter
            Operation = Utility.ReadUInt8(data, offset);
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
