using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class L2ccLecbConnectInd
	{
		public Byte Status { get; private set; }		//!< Client connection status
		public UInt16 LePsm { get; private set; }		//!< LE Protocol Service Multiplexer (in CPU format)
		public UInt16 LocalCid { get; private set; }	//!< Local channel index
		public UInt16 PeerCid { get; private set; }		//!< Peer channel index
		public UInt16 PeerCredit { get; private set; }	//!< Peer initial number of credits
		public UInt16 PeerMtu { get; private set; }	//!< Peer SDU MTU
		public UInt16 PeerMps { get; private set; }	//!< Peer MPS

		/// <summary>
		/// Status is the only single-byte field and comes first, so from an even start one pad byte
		/// follows it before LePsm.
		/// </summary>
		public L2ccLecbConnectInd(Byte[] data, ref Int32 offset)
		{
			// From offset 0 this leaves 1, which the next step rounds up to 2.
			Status = Utility.ReadUInt8(data, offset++);

			offset = (offset + 1) / 2 * 2;
			LePsm = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			offset = (offset + 1) / 2 * 2;
			LocalCid = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			offset = (offset + 1) / 2 * 2;
			PeerCid = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			offset = (offset + 1) / 2 * 2;
			PeerCredit = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			offset = (offset + 1) / 2 * 2;
			PeerMtu = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			offset = (offset + 1) / 2 * 2;
			PeerMps = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;
		}
	}
}
