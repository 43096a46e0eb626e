/*
 * Builds the outgoing temperature-send request and reads back its one-byte status reply. The
 * request is the encoded measurement followed directly by the stable flag byte, with no trailing
 * padding.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class HtptTempSendReq : IEncodable
	{
		public HtpTempMeas TempMeas { get; private set; }
		public Byte StableMeas { get; private set; }


		public HtptTempSendReq(HtpTempMeas tempMeas, Byte stableMeas)
		{
			TempMeas = tempMeas;
			StableMeas = stableMeas;
		}

		public DataBlock Encode()
		{
			DataBlock block = new DataBlock();

			while (block.Count % HtpTempMeas.Alignment != 0) block.Add((Byte)0);
			block.Add(TempMeas.Encode());

			while (block.Count % 1 != 0) block.Add((Byte)0);
			block.Add(StableMeas);
			return block;
		}
	}

	public class HtptTempSendRsp
	{
		public Byte Status { get; private set; }

		public HtptTempSendRsp(Byte[] data, ref int offset)
		{

			// Consumes one byte and moves the caller's offset past it.
			Status = Utility.ReadUInt8(data, offset++);
		}
	}
}
