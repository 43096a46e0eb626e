using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * BlpsCfgIndntfInd
     *
     ****************************************************************************************/

    /// <summary>
    ///  Inform APP that Notification Configuration was received from peer device.
    /// </summary>
    public class BlpsCfgIndntfInd
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Received data</param>
        /// <param name="offset">Read offset</param>
        public BlpsCfgIndntfInd(byte[] data, ref int offset)
        {
            // Conidx and CharCode are single unaligned bytes, so offset ends two past where it
            // started.
            this.Conidx     = Utility.ReadUInt8(data, offset++);
            this.CharCode   = Utility.ReadUInt8(data, offset++);
            // Rounds up to even before the 16-bit value. This only moves an odd start, e.g. a
            // start of 3 gives 5 here, which becomes 6.
            offset = ((offset + 2 - 1) / 2) * 2;

            // Little-endian. From an even start, offset ends four bytes later.
            this.CfgVal     = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }

        /// <summary>
        /// Get connection index
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>
        /// Get the char code (message tag ID or characteristic code)
        /// </summary>
        public byte CharCode { get; private set; }

        /// <summary>
        ///  CfgVal Indication/Notification configuration
        ///         PRF_CLI_STOP_NTFIND   : Stop notification/indication
        ///         PRF_CLI_START_NTF     : Start notification
        ///         PRF_CLI_START_IND     : Start indication
        /// Get the Indication/Notification configuration
        /// </summary>
        public UInt16 CfgVal { get; private set; }
    }
}
