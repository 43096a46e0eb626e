/*
 * Carries one SDU as three 16-bit fields plus a data array, using the same padded layout for
 * decoding and encoding; encoding also appends zeros so the total length is a multiple of
 * Alignment.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	/// <summary>
	/// A structure containing the SDU content
	/// </summary>
	public class L2ccSdu : IEncodable
	{
		/// <summary>
		/// Never less than 2, because the nested maxima combine the 16-bit fields' alignment of 2
		/// with the data array's own alignment.
		/// </summary>
		public static Int32 Alignment => Math.Max(Math.Max(Math.Max(Math.Max(1, 2), 2), 2), ByteArray.Alignment);

		public UInt16 Cid { get; private set; }			//!< Local channel index
		public UInt16 Credit { get; private set; }		//!< Peer initial number of credits
		public UInt16 Length { get; private set; }		//!< SDU length
		public ByteArray Data { get; private set; }		//!< Data part


		public L2ccSdu(UInt16 cid, UInt16 credit, UInt16 length, ByteArray data)
		{
			Cid = cid;
			Credit = credit;
			Length = length;
			Data = data;
		}

		public L2ccSdu(Byte[] data, ref Int32 offset)
		{
			offset = (offset + 1) / 2 * 2;
			Cid = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			offset = (offset + 1) / 2 * 2;
			Credit = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			offset = (offset + 1) / 2 * 2;
			Length = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			// Data starts at the next multiple of the array's alignment; after three fields read
			// from offset 0 the offset is 6, which stays 6 if that alignment is 1 or 2.
			offset = (offset + ByteArray.Alignment - 1) / ByteArray.Alignment * ByteArray.Alignment;
			Data = new ByteArray(data, ref offset);
		}

		public DataBlock Encode()
		{
			DataBlock block = new DataBlock();

			// CID
			while (block.Count % 2 != 0) block.Add((Byte)0);
			block.Add(Cid);

			// Credit
			while (block.Count % 2 != 0) block.Add((Byte)0);
			block.Add(Credit);

			// Length
			while (block.Count % 2 != 0) block.Add((Byte)0);
			block.Add(Length);

			// Data
			while (block.Count % ByteArray.Alignment != 0) block.Add((Byte)0);
			block.Add(Data.Encode());

			while (block.Count % Alignment != 0) block.Add((Byte)0);
			return block;
		}
	}
}
