using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Glucose command status
    /// </summary>
    public class GlpCommandStatus : IEncodable
    {
        /// <summary>
        /// Alignment of data block
        /// </summary>
        public static int Alignment
        {
            // Both fields are single bytes, so this evaluates to 1 and the final fill in Encode
            // can never add a byte.
            get { return Math.Max(Math.Max(1, 1), 1); }
        }

        /// <summary>
        /// RACP opcode
        /// </summary>
        public byte OpCodeReq { get; private set; }

        /// <summary>
        /// Response status
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpCommandStatus class.
        /// </summary>
        /// <param name="opCodeReq">RACP opcode</param>
        /// <param name="status">Response status</param>
        public GlpCommandStatus(byte opCodeReq, byte status)
        {
            this.OpCodeReq = opCodeReq;
            this.Status = status;
        }

        /// <summary>
        /// Initializes a new instance of the GlpCommandStatus class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlpCommandStatus(byte[] data, ref int offset)
        {
            // parse  opCodeReq value
            this.OpCodeReq = Utility.ReadUInt8(data, offset++);

            // parse  status value
            this.Status = Utility.ReadUInt8(data, offset++);
        }

        /// <summary>
        /// Encode an instance to DataBlock
        /// </summary>
        /// <returns> An instance of DataBlock</returns>
        public DataBlock Encode()
        {
            // opCodeReq is byte 0 and status is byte 1, two bytes in all. GlpResponseOperand also
            // decodes this structure from the same start position it uses for its record count.
            DataBlock dblock = new DataBlock();

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add opCodeReq value
            dblock.Add(this.OpCodeReq);

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add status value
            dblock.Add(this.Status);

            // fill minimal bytes to align to Alignment
            while (dblock.Count % Alignment != 0)
            {
                dblock.Add((byte)0);
            }

            return dblock;
        }
    }
}
