using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogpbhBootReportInd</c> class represents the HID boot report information.
    /// This structure will hold 32byte of report information if there is a valid Peer Device ATT Handle.
    /// </summary>
    public class HogpbhBootReportInd
    {
        #region Instance Properties

        /// <summary>
        /// Information field.
        /// </summary>
        public byte Info { get; private set; }

        /// <summary>
        /// HID report index.
        /// </summary>
        public byte HidIdx { get; private set; }

        /// <summary>
        /// HID boot report structure.
        /// </summary>
        public HogpbhBootReport Report { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogpbhBootReportInd</c> class from a byte array.
        /// </summary>
        /// <param name="data">Byte array to read from.</param>
        /// <param name="offset">Byte offset in the byte array of the data to decode.</param>
        public HogpbhBootReportInd(byte[] data, ref int offset)
        {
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
            // Align the position in the array
            offset = (offset + HogpbhBootReport.Alignment - 1) / HogpbhBootReport.Alignment * HogpbhBootReport.Alignment;
            // Retrieve Report parameter
            Report = new HogpbhBootReport(data, ref offset);
        }

        #endregion
    }
}
