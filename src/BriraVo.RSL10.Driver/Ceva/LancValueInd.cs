/*
 * Decodes an indication made of an attribute-code byte and a value tag. The tag is read at the
 * next four-byte boundary, for example offset 4 when the code byte ends at offset 1.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class LancValueInd
	{
		public Byte AttCode { get; private set; }//!< LN characteristic or LN characteristic descriptor
		public LancValueTag Value { get; private set; }

		public LancValueInd(Byte[] data, ref Int32 offset)
		{
			AttCode = Utility.ReadUInt8(data, offset++);

			offset = (offset + LancValueTag.Alignment - 1) / LancValueTag.Alignment * LancValueTag.Alignment;
			Value = new LancValueTag(data, ref offset);
		}
	}
}
