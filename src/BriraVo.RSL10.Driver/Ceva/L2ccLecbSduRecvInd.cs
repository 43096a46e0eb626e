using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	/// <summary>
	/// A structure containing the SDU content
	/// </summary>
	public class L2ccLecbSduRecvInd
	{
		public Byte Status { get; private set; }	//!< Generic status that specifies if the SDU has been correctly received
		public UInt16 Offset { get; private set; }		//!< Offset (in octets) of the SDU data part
		public L2ccSdu Sdu { get; private set; }			//!< Received SDU

		/// <summary>
		/// Reads the Status byte, then Offset at an even position, then the SDU at a multiple of
		/// L2ccSdu.Alignment.
		/// </summary>
		public L2ccLecbSduRecvInd(Byte[] data, ref Int32 offset)
		{
			Status = Utility.ReadUInt8(data, offset++);

			offset = (offset + 1) / 2 * 2;
			Offset = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			// Starting from 0, offset is 4 here, which already satisfies an alignment of 2 or 4.
			offset = (offset + L2ccSdu.Alignment - 1) / L2ccSdu.Alignment * L2ccSdu.Alignment;
			Sdu = new L2ccSdu(data, ref offset);
		}
	}
}
