/*
 * Pairs a one-byte opcode with its parameter value and converts it to or from bytes, with the
 * value placed at its alignment boundary after the opcode.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class LanLnCtnlPtReq : IEncodable
	{
		/// <summary>
		/// Evaluates to 4, because LanpLnCtnlPtReqVal.Alignment is 4, so every encoded request ends
		/// on a four-byte multiple.
		/// </summary>
		public static Int32 Alignment => Math.Max(Math.Max(1, 1), LanpLnCtnlPtReqVal.Alignment);

		public Byte OpCode { get; private set; }//!< Operation
		public LanpLnCtnlPtReqVal Value { get; private set; }//!< Parameter


		public LanLnCtnlPtReq(Byte opCode, LanpLnCtnlPtReqVal value)
		{
			OpCode = opCode;
			Value = value;
		}

		public LanLnCtnlPtReq(Byte[] data, ref Int32 offset)
		{
			OpCode = Utility.ReadUInt8(data, offset++);

			// With the opcode read at offset 0, the offset is now 1 and rounds up to 4 before the
			// value is read.
			offset = (offset + LanpLnCtnlPtReqVal.Alignment - 1) / LanpLnCtnlPtReqVal.Alignment * LanpLnCtnlPtReqVal.Alignment;
			Value = new LanpLnCtnlPtReqVal(data, ref offset);
		}

		public DataBlock Encode()
		{
			DataBlock block = new DataBlock();

			// Opcode
			while (block.Count % 1 != 0) block.Add((Byte)0);
			block.Add(OpCode);

			// Value
			while (block.Count % LanpLnCtnlPtReqVal.Alignment != 0) block.Add((Byte)0);
			block.Add(Value.Encode());

			while (block.Count % Alignment != 0) block.Add((Byte)0);
			return block;
		}
	}
}
