/*
 * Encodes an operation byte and a status byte back to back. Every count is a multiple of 1, so the
 * alignment loops never insert padding and the block is two bytes long.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class LancCmpEvt : IEncodable
	{
		public Byte Operation { get; private set; }	//!< Operation that completed the procedure
		public Byte Status { get; private set; }		//!< Status of the operation


		public LancCmpEvt(Byte operation, Byte status)
		{
			Operation = operation;
			Status = status;
		}

		public DataBlock Encode()
		{
			DataBlock block = new DataBlock();

			// Operation
			while (block.Count % 1 != 0) block.Add((Byte)0);
			block.Add(Operation);

			// Status
			while (block.Count % 1 != 0) block.Add((Byte)0);
			block.Add(Status);

			return block;
		}
	}
}
