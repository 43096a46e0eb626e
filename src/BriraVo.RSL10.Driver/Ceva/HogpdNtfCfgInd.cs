using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogpdNtfCfgInd</c> class represents notification configuration of a peer device indication value.
    /// </summary>
    public class HogpdNtfCfgInd
    {
        #region Instance Properties

        /// <summary>
        /// Connection index.
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>
        /// Notification configuration.
        /// </summary>
        public Word2Array NtfCfg { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogpdNtfCfgInd</c> class from a byte array.
        /// </summary>
        /// <param name="data">Byte array to read from.</param>
        /// <param name="offset">Byte offset in the byte array of the data to decode.</param>
        public HogpdNtfCfgInd(byte[] data, ref int offset)
        {
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve Conidx parameter
            Conidx = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
            // Align the position in the array
            offset = (offset + Word2Array.Alignment - 1) / Word2Array.Alignment * Word2Array.Alignment;
            // Retrieve NtfCfg parameter
            NtfCfg = new Word2Array(data, ref offset);
        }

        #endregion
    }
}
