using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class L2ccLecbConnectCfm
	{
		/// <summary>
		/// LE protocol/service TYPE (in CPU format.)
		/// </summary>
		public UInt16 LePsm { get; private set; }

		/// <summary>
		/// Peer CID
		/// </summary>
		public UInt16 PeerCid { get; private set; }

		/// <summary>
		/// Link accepted or rejected
		/// </summary>
		public Byte Accept { get; private set; }

		/// <summary>
		/// Local CID
		/// </summary>
		public UInt16 LocalCid { get; private set; }

		/// <summary>
		/// Local initial credits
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
		/// Accept is the only single-byte field, so the fields after it must be realigned to even
		/// offsets.
		/// </summary>
		public L2ccLecbConnectCfm(Byte[] data, ref Int32 offset)
		{
			offset = (offset + 1) / 2 * 2;
			LePsm = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			offset = (offset + 1) / 2 * 2;
			PeerCid = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			Accept = Utility.ReadUInt8(data, offset++);

			// Skips the pad byte after Accept: starting from 0, Accept sits at 4 and leaves 5,
			// which rounds up to 6 for LocalCid.
			offset = (offset + 1) / 2 * 2;
			LocalCid = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			offset = (offset + 1) / 2 * 2;
			LocalCredit = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			offset = (offset + 1) / 2 * 2;
			LocalMtu = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			offset = (offset + 1) / 2 * 2;
			LocalMps = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;
		}
	}
}
