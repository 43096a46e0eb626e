/*
 * Decodes three even-aligned 16-bit little-endian fields followed by a single reason byte,
 * advancing the caller's offset through all of them.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class L2ccLecbDisconnectInd
	{
		public UInt16 LePsm { get; private set; }	//!< LE Protocol Service Multiplexer (in CPU format)
		public UInt16 LocalCid { get; private set; }	//!< Local channel index
		public UInt16 PeerCid { get; private set; }	//!< Peer channel index
		public Byte Reason { get; private set; }		//!< Deconnection reason

		public L2ccLecbDisconnectInd(Byte[] data, ref Int32 offset)
		{
			offset = (offset + 1) / 2 * 2;
			LePsm = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			offset = (offset + 1) / 2 * 2;
			LocalCid = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			offset = (offset + 1) / 2 * 2;
			PeerCid = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			// The reason byte needs no alignment and has no padding after it, so offset ends
			// exactly one past it.
			Reason = Utility.ReadUInt8(data, offset++);
		}
	}
}
