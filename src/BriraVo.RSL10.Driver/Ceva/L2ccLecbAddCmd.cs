using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class L2ccLecbAddCmd : IEncodable
	{
		public L2ccOperation Operation { get; private set; }	//!< Operation code
		public Byte PktId { get; private set; }					//!< Packet ID (Can be used by the profile to identify the packet)
		public UInt16 LocalCid { get; private set; }				//!< Local CID
		public UInt16 Credit { get; private set; }				//!< Additional Number of credit


		public L2ccLecbAddCmd(L2ccOperation operation, Byte pktId, UInt16 localCid, UInt16 credit)
		{
			Operation = operation;
			PktId = pktId;
			LocalCid = localCid;
			Credit = credit;
		}

		/// <summary>
		/// Padding after the packet ID keeps LocalCid at an even position; after one opcode byte
		/// and one packet byte, no pad byte is needed.
		/// </summary>
		public DataBlock Encode()
		{
			DataBlock block = new DataBlock();

			// Opcode
			block.Add((Byte)Operation);
			while (block.Count % 1 != 0) block.Add((Byte)0);

			// Packet ID
			block.Add(PktId);
			while (block.Count % 2 != 0) block.Add((Byte)0);

			// Local CID
			block.Add(LocalCid);
			while (block.Count % 2 != 0) block.Add((Byte)0);

			// Credit
			block.Add(Credit);

			return block;
		}
	}
}
