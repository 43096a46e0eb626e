using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class L2ccLecbConnectCmd : IEncodable
	{
		/// <summary>
		/// Operation
		/// </summary>
		public L2ccOperation Operation { get; private set; }

		/// <summary>
		/// Packed ID (To identify the packet)
		/// </summary>
		public byte PktId { get; private set; }

		/// <summary>
		/// LE protocol/service TYPE (in CPU format.)
		/// </summary>
		public UInt16 LePsm { get; private set; }

		/// <summary>
		/// Local cid
		/// </summary>
		public UInt16 LocalCid { get; private set; }

		/// <summary>
		/// Local credit
		/// </summary>
		public UInt16 LocalCredit { get; private set; }

		/// <summary>
		/// Local MTU
		/// </summary>
		public UInt16 LocalMtu { get; private set; }

		/// <summary>
		/// Local MPS
		/// </summary>
		public UInt16 LocalMps { get; private set; }

		/// <summary>
		/// Values are stored as given, with no range checks.
		/// </summary>
		public L2ccLecbConnectCmd(L2ccOperation operation, byte pktId, UInt16 lePsm, UInt16 localCid, UInt16 localCredit, UInt16 localMtu, UInt16 localMps)
		{
			Operation = operation;
			PktId = pktId;
			LePsm = lePsm;
			LocalCid = localCid;
			LocalCredit = localCredit;
			LocalMtu = localMtu;
			LocalMps = localMps;
		}

		/// <summary>
		/// Field order and padding define the wire layout. After the opcode and packet-ID bytes the
		/// count is already even, so the 16-bit fields follow with no pad bytes.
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

			// LE-PSM
			block.Add(LePsm);
			while (block.Count % 2 != 0) block.Add((Byte)0);

			// Local CID
			block.Add(LocalCid);
			while (block.Count % 2 != 0) block.Add((Byte)0);

			// Local Credit
			block.Add(LocalCredit);
			while (block.Count % 2 != 0) block.Add((Byte)0);

			// Local MTU
			block.Add(LocalMtu);
			while (block.Count % 2 != 0) block.Add((Byte)0);

			// Local MPS
			block.Add(LocalMps);

			return block;
		}
	}
}
