using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GLP RACP Request
    /// </summary>
    public class GlpRacpReq : IEncodable
    {
        /// <summary>
        /// Alignment of data block
        /// </summary>
        public static int Alignment
        {
            // This evaluates to GlpFilter.Alignment, which is 4.
            get { return Math.Max(Math.Max(1, 1), GlpFilter.Alignment); }
        }

        /// <summary>
        /// Opcode, use GlpOpcode class
        /// </summary>
        public byte OpCode { get; private set; }

        /// <summary>
        /// GLP Filter
        /// </summary>
        public GlpFilter Filter { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpRacpReq class.
        /// </summary>
        /// <param name="opCode">Opcode, use GlpOpcode class</param>
        /// <param name="filter">GLP Filter</param>
        public GlpRacpReq(byte opCode, GlpFilter filter)
        {
            this.OpCode = opCode;
            this.Filter = filter;
        }

        /// <summary>
        /// Initializes a new instance of the GlpRacpReq class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlpRacpReq(byte[] data, ref int offset)
        {
            // parse  opCode value
            this.OpCode = Utility.ReadUInt8(data, offset++);

            // After the opcode byte the offset is rounded up to a multiple of 4. From offset 0 the
            // opcode is byte 0, bytes 1 to 3 are skipped, and the filter starts at 4.
            offset = ((offset + GlpFilter.Alignment - 1) / GlpFilter.Alignment) * GlpFilter.Alignment;
            this.Filter = new GlpFilter(data, ref offset);
        }

        /// <summary>
        /// Encode an instance to DataBlock
        /// </summary>
        /// <returns> An instance of DataBlock</returns>
        public DataBlock Encode()
        {
            DataBlock dblock = new DataBlock();

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add opCode value
            dblock.Add(this.OpCode);

            // padding minimal zero to align datablock with GlpFilter.Alignment
            while (dblock.Count % GlpFilter.Alignment != 0)
            {
                dblock.Add((byte)0);
            }

            // Encode inserts the same three zero bytes, so within this block the filter begins at
            // 4 and its union at 8.
            dblock.Add(this.Filter.Encode());

            // fill minimal bytes to align to Alignment
            while (dblock.Count % Alignment != 0)
            {
                dblock.Add((byte)0);
            }

            return dblock;
        }
    }
}
