/*
 * Encodes a notification-configuration command: an operation byte, a descriptor code byte, then a
 * 16-bit configuration value.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class LancCfgNtfindCmd : IEncodable
	{
		public Byte Operation { get; private set; }	//!< Configuration operation
		public Byte DescCode { get; private set; }	//!< LN Characteristic Descriptor
		public UInt16 NtfindCfg { get; private set; }	//!< LN Characteristic Configuration Descriptor Value


		public LancCfgNtfindCmd(Byte operation, Byte descCode, UInt16 ntfindCfg)
		{
			Operation = operation;
			DescCode = descCode;
			NtfindCfg = ntfindCfg;
		}

		public DataBlock Encode()
		{
			DataBlock block = new DataBlock();

			// Operation
			while (block.Count % 1 != 0) block.Add((Byte)0);
			block.Add(Operation);

			// LN characteristic descriptor
			while (block.Count % 1 != 0) block.Add((Byte)0);
			block.Add(DescCode);

			// Characteristic descriptor
			while (block.Count % 2 != 0) block.Add((Byte)0);
			// The two single bytes already make the count 2, so the even-alignment loop adds
			// nothing and the value starts at byte 2.
			block.Add(NtfindCfg);

			return block;
		}
	}
}
