/*
 * Encodes an enable request as a connection-type byte followed by the aligned service content, and
 * decodes the reply as a status byte followed by the same content type.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class LancEnableReq : IEncodable
	{
		public Byte ConType { get; private set; }	//!< Connection type
		public LancLnsContent Lans { get; private set; }//!< Location and Navigation Service - Characteristics and descriptors present on DB for set's service,


		public LancEnableReq(Byte conType, LancLnsContent lans)
		{
			ConType = conType;
			Lans = lans;
		}

		public DataBlock Encode()
		{
			DataBlock block = new DataBlock();

			// Connection type
			while (block.Count % 1 != 0) block.Add((Byte)0);
			block.Add(ConType);

			// LNS
			while (block.Count % LancLnsContent.Alignment != 0) block.Add((Byte)0);
			// The content starts at a multiple of LancLnsContent.Alignment; if that is 4, three
			// zero bytes separate it from the type byte.
			block.Add(Lans.Encode());

			return block;
		}
	}

	public class LancEnableRsp
	{
		public Byte Status { get; private set; }	//!< Status
		public LancLnsContent Lns { get; private set; }


		public LancEnableRsp(Byte[] data, ref Int32 offset)
		{
			Status = Utility.ReadUInt8(data, offset++);

			// Skips the same padding the encoder inserts, so the content is read from the position
			// where it was written.
			offset = (offset + LancLnsContent.Alignment - 1) / LancLnsContent.Alignment * LancLnsContent.Alignment;
			Lns = new LancLnsContent(data, ref offset);
		}
	}
}
