/*
 * Decodes a completion event: operation and status bytes, then two 16-bit little-endian fields,
 * each read at an even offset.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class L2ccCmpEvt
	{
		public L2ccOperation Operation { get; private set; }
		public Byte Status { get; private set; }
		public UInt16 Cid { get; private set; }
		public UInt16 Credit { get; private set; }

		public L2ccCmpEvt(Byte[] data, ref Int32 offset)
		{
			Operation = (L2ccOperation)Utility.ReadUInt8(data, offset++);
			Status = Utility.ReadUInt8(data, offset++);

			// Rounds an odd offset up to even; starting at 0, the two bytes leave offset 2, which
			// stays 2.
			offset = (offset + 1) / 2 * 2;
			Cid = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			offset = (offset + 1) / 2 * 2;
			Credit = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;
		}
	}
}
