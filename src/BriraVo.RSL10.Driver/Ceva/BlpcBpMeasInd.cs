using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * BlpcBpMeasInd
     *
     ****************************************************************************************/

    /// <summary>
    ///  Inform that a measurement notification has been sent.
    /// </summary>
    public class BlpcBpMeasInd
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Received data</param>
        /// <param name="offset">Read offset</param>
        public BlpcBpMeasInd(byte[] data, ref int offset)
        {
            // Rounds offset up to the next even value before the 16-bit flags, e.g. 3 becomes 4
            // and 4 stays 4.
            offset = ((offset + 2 - 1) / 2) * 2;

            this.FlagIntermCp   = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            // ByteArray has alignment 1, so this leaves offset where the flags ended.
            offset = ((offset + ByteArray.Alignment - 1) / ByteArray.Alignment) * ByteArray.Alignment;
            // MeasVal takes every byte left in data, so it has to stay the last field read.
            this.MeasVal   = new ByteArray(data, ref offset);
        }

        /// <summary>
        /// Flags   bit 0    : Units flag
        ///         bit 1    : Timestamp flag
        ///         bit 2    : Pulse Rate flag
        ///         bit 3    : UserID flag
        ///         bit 4    : Measurement Status flag
        ///         bits 5-15: Reserved
        /// Get the Flags
        /// </summary>
        public UInt16 FlagIntermCp { get; private set; }

        /// <summary>
        /// Get the measurement value
        /// </summary>
        public ByteArray MeasVal { get; private set; }
    }
}
