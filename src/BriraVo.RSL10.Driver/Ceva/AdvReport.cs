using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Provides methods to create an <c>AdvReport</c> structure.
    /// </summary>
    public class AdvReport
    {
        /// <summary>
        /// Gets the memory alignment of an <c>AdvReport</c> structure.
        /// </summary>
        public static int Alignment { get { return Math.Max(Math.Max(1, BdAddr.Alignment), AdvDataArray.Alignment); } }

        /// <summary>
        /// Gets the bluetooth device address type.
        /// </summary>
        public AdvType EvtType { get; private set; }

        /// <summary>
        /// Gets the advertising address type: public/random.
        /// </summary>
        public byte AdvAddrType { get; private set; }

        /// <summary>
        /// Gets the advertising address value.
        /// </summary>
        public BdAddr AdvAddr { get; private set; }

        /// <summary>
        /// Gets the data length in advertising packet.
        /// </summary>
        public byte DataLen { get; private set; }

        /// <summary>
        /// Gets the data of advertising packet.
        /// </summary>
        public AdvDataArray Data { get; private set; }

        /// <summary>
        /// Gets the RSSI value for advertising packet.
        /// </summary>
        public byte Rssi { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvReport"/> class by parsing a specified array of bytes containing an <c>ADV_REPORT</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>ADV_REPORT</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>ADV_REPORT</c> structure parsed.</param>
        public AdvReport(Byte[] data, ref int offset)
        {
            // The event type and address type are single bytes and need no alignment.
            EvtType = (AdvType)Utility.ReadUInt8(data, offset++);
            AdvAddrType = Utility.ReadUInt8(data, offset++);

            // Rounds up to the next multiple of the alignment: with alignment 2, offset 3 becomes
            // 4 and offset 4 stays 4.
            offset = ((offset + BdAddr.Alignment - 1) / BdAddr.Alignment) * BdAddr.Alignment;
            AdvAddr = new BdAddr(data, ref offset);

            DataLen = Utility.ReadUInt8(data, offset++);

            // Data is parsed as the full fixed array regardless of DataLen; DataLen says how many
            // of those bytes are meaningful.
            offset = ((offset + AdvDataArray.Alignment - 1) / AdvDataArray.Alignment) * AdvDataArray.Alignment;
            Data = new AdvDataArray(data, ref offset);

            // RSSI is read as an unsigned byte; no sign conversion is done here.
            Rssi = Utility.ReadUInt8(data, offset++);
        }
    }
}
