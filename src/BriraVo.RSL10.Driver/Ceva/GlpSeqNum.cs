using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Glucose Sequence Number
    /// </summary>
    public class GlpSeqNum : IEncodable
    {
        /// <summary>
        /// Alignment of data block
        /// </summary>
        public static int Alignment
        {
            // Both members are ushort, so this evaluates to 2.
            get { return Math.Max(Math.Max(1, 2), 2); }
        }

        /// <summary>
        /// Read Sequence Number from here
        /// </summary>
        public ushort Min { get; private set; }

        /// <summary>
        /// Stop at this sequence number, could be set to zero if not used
        /// </summary>
        public ushort Max { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpSeqNum class.
        /// </summary>
        /// <param name="min">Read Sequence Number from here</param>
        /// <param name="max">Stop at this sequence number, could be set to zero if not used</param>
        public GlpSeqNum(ushort min, ushort max)
        {
            this.Min = min;
            this.Max = max;
        }

        /// <summary>
        /// Initializes a new instance of the GlpSeqNum class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlpSeqNum(byte[] data, ref int offset)
        {
            // variables
            int alignOffset;

            // add right alignment bytes before min
            alignOffset = (offset + 1) / 2 * 2;

            // parse  min value
            this.Min = Utility.ReadUInt16LittleEndian(data, alignOffset);
            // Min is read at the offset rounded up to even. From offset 5 it takes bytes 6 and 7,
            // Max then takes bytes 8 and 9, and offset ends at 10.
            offset = alignOffset + 2;

            // add right alignment bytes before max
            alignOffset = (offset + 1) / 2 * 2;

            // parse  max value
            this.Max = Utility.ReadUInt16LittleEndian(data, alignOffset);
            offset = alignOffset + 2;
        }

        /// <summary>
        /// Encode an instance to DataBlock
        /// </summary>
        /// <returns> An instance of DataBlock</returns>
        public DataBlock Encode()
        {
            // From the block start, Min is bytes 0 and 1 and Max is bytes 2 and 3, four bytes in
            // all. Inside GlpFilterUnion this block starts at a multiple of 4.
            DataBlock dblock = new DataBlock();

            // padding minimal zero to align datablock with 2
            while (dblock.Count % 2 != 0)
            {
                dblock.Add((byte)0);
            }

            // add min value
            dblock.Add(this.Min);

            // padding minimal zero to align datablock with 2
            while (dblock.Count % 2 != 0)
            {
                dblock.Add((byte)0);
            }

            // add max value
            dblock.Add(this.Max);

            // fill minimal bytes to align to Alignment
            while (dblock.Count % Alignment != 0)
            {
                dblock.Add((byte)0);
            }

            return dblock;
        }
    }
}
