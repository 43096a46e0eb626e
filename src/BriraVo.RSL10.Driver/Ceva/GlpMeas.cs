using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GlpMeas
    /// </summary>
    public class GlpMeas : IEncodable
    {
        /// <summary>
        /// Alignment of data block
        /// </summary>
        public static int Alignment
        {
            // This takes the largest member alignment: the uint fields need 4, the short and
            // ushort 2, and the bytes 1, so the result is 4.
            get { return Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(1, 4), 2), 4), 2), 1), 1), 1); }
        }

        /// <summary>
        /// Base Time
        /// </summary>
        public uint BaseTime { get; private set; }

        /// <summary>
        /// TimeOffset
        /// </summary>
        public short TimeOffset { get; private set; }

        /// <summary>
        /// Concentration
        /// </summary>
        public uint Concentration { get; private set; }

        /// <summary>
        /// Status Annunciation
        /// </summary>
        public ushort Status { get; private set; }

        /// <summary>
        /// type of sample
        /// </summary>
        public byte Type { get; private set; }

        /// <summary>
        /// location of measurement
        /// </summary>
        public byte Location { get; private set; }

        /// <summary>
        /// Flags
        /// </summary>
        public byte Flags { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpMeas class.
        /// </summary>
        /// <param name="baseTime">Base Time</param>
        /// <param name="timeOffset">TimeOffset</param>
        /// <param name="concentration">Concentration</param>
        /// <param name="status">Status Annunciation</param>
        /// <param name="type">type of sample</param>
        /// <param name="location">location of measurement</param>
        /// <param name="flags">Flags</param>
        public GlpMeas(uint baseTime, short timeOffset, uint concentration, ushort status, byte type, byte location, byte flags)
        {
            this.BaseTime = baseTime;
            this.TimeOffset = timeOffset;
            this.Concentration = concentration;
            this.Status = status;
            this.Type = type;
            this.Location = location;
            this.Flags = flags;
        }

        /// <summary>
        /// Initializes a new instance of the GlpMeas class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlpMeas(byte[] data, ref int offset)
        {
            // variables
            int alignOffset;

            // add right alignment bytes before baseTime
            alignOffset = (offset + 3) / 4 * 4;

            // parse  baseTime value
            this.BaseTime = Utility.ReadUInt32LittleEndian(data, alignOffset);
            // Each multi-byte field is read at the offset rounded up to its own size. From an
            // aligned start, baseTime takes bytes 0 to 3 and timeOffset takes bytes 4 and 5.
            offset = alignOffset + 4;

            // add right alignment bytes before timeOffset
            alignOffset = (offset + 1) / 2 * 2;

            // parse  timeOffset value
            this.TimeOffset = Utility.ReadInt16LittleEndian(data, alignOffset);
            // Rounding 6 up to a multiple of 4 skips bytes 6 and 7, so concentration occupies
            // bytes 8 to 11.
            offset = alignOffset + 2;

            // add right alignment bytes before concentration
            alignOffset = (offset + 3) / 4 * 4;

            // parse  concentration value
            this.Concentration = Utility.ReadUInt32LittleEndian(data, alignOffset);
            offset = alignOffset + 4;

            // add right alignment bytes before status
            alignOffset = (offset + 1) / 2 * 2;

            // parse  status value
            this.Status = Utility.ReadUInt16LittleEndian(data, alignOffset);
            // status fills bytes 12 and 13. The three single bytes that follow need no alignment:
            // type is byte 14, location byte 15, and flags byte 16.
            offset = alignOffset + 2;

            // parse  type value
            this.Type = Utility.ReadUInt8(data, offset++);

            // parse  location value
            this.Location = Utility.ReadUInt8(data, offset++);

            // parse  flags value
            this.Flags = Utility.ReadUInt8(data, offset++);
        }

        /// <summary>
        /// Encode an instance to DataBlock
        /// </summary>
        /// <returns> An instance of DataBlock</returns>
        public DataBlock Encode()
        {
            // Padding is counted from this block's start, which gives the same layout as the
            // decoder when the decoder starts at 0. Field order must match the decoder exactly,
            // since moving one field shifts every later one.
            DataBlock dblock = new DataBlock();

            // padding minimal zero to align datablock with 4
            while (dblock.Count % 4 != 0)
            {
                dblock.Add((byte)0);
            }

            // add baseTime value
            dblock.Add(this.BaseTime);

            // padding minimal zero to align datablock with 2
            while (dblock.Count % 2 != 0)
            {
                dblock.Add((byte)0);
            }

            // add timeOffset value
            dblock.Add(this.TimeOffset);

            // padding minimal zero to align datablock with 4
            while (dblock.Count % 4 != 0)
            {
                dblock.Add((byte)0);
            }

            // add concentration value
            dblock.Add(this.Concentration);

            // padding minimal zero to align datablock with 2
            while (dblock.Count % 2 != 0)
            {
                dblock.Add((byte)0);
            }

            // add status value
            dblock.Add(this.Status);

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add type value
            dblock.Add(this.Type);

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add location value
            dblock.Add(this.Location);

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add flags value
            dblock.Add(this.Flags);

            // fill minimal bytes to align to Alignment
            while (dblock.Count % Alignment != 0)
            {
                // With 4-, 2- and 1-byte fields the data ends at 17 bytes, and this fill rounds it
                // up to 20.
                dblock.Add((byte)0);
            }

            return dblock;
        }
    }
}
