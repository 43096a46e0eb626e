/*
 * Encodes a read command as two consecutive bytes, an operation and a characteristic code. The
 * modulus-1 alignment loops never add padding, so the block is always two bytes long.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class LancReadCmd : IEncodable
	{
		public Byte Operation { get; private set; }	//!< Read operation
		public Byte ReadCode { get; private set; }	//!< LN characteristic

		public LancReadCmd(Byte operation, Byte readCode)
		{
			Operation = operation;
			ReadCode = readCode;
		}

		public DataBlock Encode()
		{
			DataBlock block = new DataBlock();

			// Operation
			while (block.Count % 1 != 0) block.Add((Byte)0);
			block.Add(Operation);

			// LN characteristic
			while (block.Count % 1 != 0) block.Add((Byte)0);
			block.Add(ReadCode);

			return block;
		}
	}
}
