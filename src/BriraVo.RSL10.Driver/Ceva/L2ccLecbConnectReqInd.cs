/*
 * Decodes four consecutive 16-bit little-endian fields, each at an even offset, and leaves the
 * caller's offset just past the last one.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class L2ccLecbConnectReqInd
	{
		public UInt16 LePsm { get; private set; }		//!< LE Protocol Service Multiplexer (in CPU format)
		public UInt16 PeerCid { get; private set; }		//!< Peer channel index
		public UInt16 PeerMtu { get; private set; }	//!< Peer SDU MTU
		public UInt16 PeerMps { get; private set; }	//!< Peer MPS

		public L2ccLecbConnectReqInd(Byte[] data, ref Int32 offset)
		{
			// An odd starting offset such as 3 becomes 4, so the first field is read from bytes 4
			// and 5.
			offset = (offset + 1) / 2 * 2;
			LePsm = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			offset = (offset + 1) / 2 * 2;
			PeerCid = Utility.ReadUInt16LittleEndian(data, offset);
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
