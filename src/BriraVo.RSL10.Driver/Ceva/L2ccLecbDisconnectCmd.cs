using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class L2ccLecbDisconnectCmd : IEncodable
	{
		public L2ccOperation Operation { get; private set; }	//!< Operation code
		public Byte PktId { get; private set; }					//!< Packet ID (Can be used by the profile to identify the packet)
		public UInt16 PeerCid { get; private set; }				//!< Peer CID


		public L2ccLecbDisconnectCmd(L2ccOperation operation, Byte pktId, UInt16 peerCid)
		{
			Operation = operation;
			PktId = pktId;
			PeerCid = peerCid;
		}

		/// <summary>
		/// The layout is an opcode byte, a packet-ID byte, then PeerCid. After two bytes the count
		/// is even, so no pad byte precedes PeerCid.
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

			// Peer CID
			block.Add(PeerCid);

			return block;
		}
	}
}
