using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class L2ccLecbAddInd
	{
		public UInt16 PeerCid { get; private set; }				//!< Peer CID (Channel index for which the additional credit is received)
		public UInt16 PeerAddedCredit { get; private set; }		//!< Number of credits added by the peer

		/// <summary>
		/// Both fields are 16-bit little-endian, read from even offsets; an odd starting offset
		/// skips one pad byte.
		/// </summary>
		public L2ccLecbAddInd(Byte[] data, ref Int32 offset)
		{
			offset = (offset + 1) / 2 * 2;
			PeerCid = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			offset = (offset + 1) / 2 * 2;
			PeerAddedCredit = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;
		}
	}
}
