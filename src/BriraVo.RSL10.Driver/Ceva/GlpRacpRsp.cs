using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Glucose measurement context Request report operation response
    /// This structure carries the request result
    /// </summary>
    public class GlpRacpRsp : IEncodable
    {
        /// <summary>
        /// Alignment of data block
        /// </summary>
        public static int Alignment
        {
            // This evaluates to GlpResponseOperand.Alignment, which is 2.
            get { return Math.Max(Math.Max(Math.Max(1, 1), 1), GlpResponseOperand.Alignment); }
        }

        /// <summary>
        /// RACP opcode
        /// </summary>
        public byte OpCode { get; private set; }

        /// <summary>
        /// Operator, this will be set to null
        /// </summary>
        public byte RespOperator { get; private set; }

        /// <summary>
        /// Response operand (number of records or command status)
        /// </summary>
        public GlpResponseOperand Operand { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpRacpRsp class.
        /// </summary>
        /// <param name="opCode">RACP opcode</param>
        /// <param name="respOperator">Operator, this will be set to null</param>
        /// <param name="operand">Response operand (number of records or command status)</param>
        public GlpRacpRsp(byte opCode, byte respOperator, GlpResponseOperand operand)
        {
            this.OpCode = opCode;
            this.RespOperator = respOperator;
            this.Operand = operand;
        }

        /// <summary>
        /// Initializes a new instance of the GlpRacpRsp class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlpRacpRsp(byte[] data, ref int offset)
        {
            // parse  opCode value
            this.OpCode = Utility.ReadUInt8(data, offset++);

            // parse  respOperator value
            this.RespOperator = Utility.ReadUInt8(data, offset++);

            // Two single bytes precede the operand, so an even start needs no padding: opCode at
            // 0, respOperator at 1, and operand at 2. From an odd start such as 1, the operand
            // position rounds from 3 up to 4.
            offset = ((offset + GlpResponseOperand.Alignment - 1) / GlpResponseOperand.Alignment) * GlpResponseOperand.Alignment;
            this.Operand = new GlpResponseOperand(data, ref offset);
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

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add respOperator value
            dblock.Add(this.RespOperator);

            // padding minimal zero to align datablock with GlpResponseOperand.Alignment
            while (dblock.Count % GlpResponseOperand.Alignment != 0)
            {
                dblock.Add((byte)0);
            }

            // The count is 2 before this and already even, so the operand follows respOperator
            // directly. The final fill rounds the total up to an even length.
            dblock.Add(this.Operand.Encode());

            // fill minimal bytes to align to Alignment
            while (dblock.Count % Alignment != 0)
            {
                dblock.Add((byte)0);
            }

            return dblock;
        }
    }
}
