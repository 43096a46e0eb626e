using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class L2ccLecbSduSendCmd : IEncodable
	{
		public L2ccOperation Operation { get; private set; }	//!< Operation code
		public UInt16 Offset { get; private set; }				//!< Offset (in octets) of the SDU data part
		public L2ccSdu Sdu { get; private set; }				//!< SDU to send


		public L2ccLecbSduSendCmd(L2ccOperation operation, UInt16 offset, L2ccSdu sdu)
		{
			Operation = operation;
			Offset = offset;
			Sdu = sdu;
		}

		/// <summary>
		/// The opcode is padded to two bytes so Offset sits at an even position; the SDU then
		/// starts at a multiple of L2ccSdu.Alignment.
		/// </summary>
		public DataBlock Encode()
		{
			DataBlock block = new DataBlock();

			// Opcode
			block.Add((Byte)Operation);
			while (block.Count % 2 != 0) block.Add((Byte)0);

			// offset
			block.Add(Offset);
			while (block.Count % L2ccSdu.Alignment != 0) block.Add((Byte)0);

			// SDU
			block.Add(Sdu.Encode());

			return block;
		}
	}
}
