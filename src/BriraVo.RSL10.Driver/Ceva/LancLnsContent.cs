/*
 * Groups a service record, a characteristics array and a descriptors array, and converts them to
 * or from bytes in that order with each part at its own alignment. Encoding ends with zeros up to
 * Alignment.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class LancLnsContent : IEncodable
	{
		/// <summary>
		/// The largest alignment among the three parts, with 1 as the minimum.
		/// </summary>
		public static Int32 Alignment => Math.Max(Math.Max(Math.Max(1, PrfSvc.Alignment), Chars5Array.Alignment), Descs3Array.Alignment);

		public PrfSvc Svc { get; private set; }			//!< service info
		public Chars5Array Chars { get; private set; }	//!< Location and Navigation Service Characteristics and descriptors
		public Descs3Array Descs { get; private set; }	//!< Location and Navigation Service Descriptors


		public LancLnsContent(PrfSvc svc, Chars5Array chars, Descs3Array descs)
		{
			Svc = svc;
			Chars = chars;
			Descs = descs;
		}

		public LancLnsContent(Byte[] data, ref Int32 offset)
		{
			// When decoding starts from an offset aligned to Alignment, each round-up lands where
			// Encode padded, so an encoded block reads back with the same part positions.
			offset = (offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment * PrfSvc.Alignment;
			Svc = new PrfSvc(data, ref offset);

			offset = (offset + Chars5Array.Alignment - 1) / Chars5Array.Alignment * Chars5Array.Alignment;
			Chars = new Chars5Array(data, ref offset);

			offset = (offset + Descs3Array.Alignment - 1) / Descs3Array.Alignment * Descs3Array.Alignment;
			Descs = new Descs3Array(data, ref offset);
		}

		public DataBlock Encode()
		{
			DataBlock block = new DataBlock();

			// Service info
			while (block.Count % PrfSvc.Alignment != 0) block.Add((Byte)0);
			block.Add(Svc.Encode());

			// Characteristics
			while (block.Count % Chars5Array.Alignment != 0) block.Add((Byte)0);
			block.Add(Chars.Encode());

			// Descriptors
			while (block.Count % Descs3Array.Alignment != 0) block.Add((Byte)0);
			block.Add(Descs.Encode());

			while (block.Count % Alignment != 0) block.Add((Byte)0);
			// The length is now a multiple of Alignment, so a following field in an enclosing
			// structure starts aligned.
			return block;
		}
	}
}
