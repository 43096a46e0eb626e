/*
 * Holds a service record and one characteristic record, and converts them to or from a padded byte
 * layout in which each part starts on its own alignment boundary.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class IasContent : IEncodable
	{
		public static Int32 Alignment => Math.Max(Math.Max(1, PrfSvc.Alignment), PrfCharInf.Alignment);

		public PrfSvc Svc { get; private set; }
		public PrfCharInf AlertLvlChar { get; private set; }

		public IasContent(PrfSvc svc, PrfCharInf alertLvlChar)
		{
			Svc = svc;
			AlertLvlChar = alertLvlChar;
		}

		public IasContent(Byte[] data, ref Int32 offset)
		{
			// Rounds offset up to the next multiple of the alignment; with offset 5 and alignment
			// 4, (5+3)/4*4 gives 8.
			offset = (offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment * PrfSvc.Alignment;
			Svc = new PrfSvc(data, ref offset);

			offset = (offset + PrfCharInf.Alignment - 1) / PrfCharInf.Alignment * PrfCharInf.Alignment;
			AlertLvlChar = new PrfCharInf(data, ref offset);
		}

		public DataBlock Encode()
		{
			DataBlock block = new DataBlock();

			while (block.Count % PrfSvc.Alignment != 0) block.Add((Byte)0);
			block.Add(Svc.Encode());

			while (block.Count % PrfCharInf.Alignment != 0) block.Add((Byte)0);
			block.Add(AlertLvlChar.Encode());

			while (block.Count % Alignment != 0) block.Add((Byte)0);
			// The block length is now a multiple of Alignment, the larger of the two parts'
			// alignments.
			return block;
		}
	}
}
