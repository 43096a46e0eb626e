/*
 * Places a control-point request behind an operation byte for sending, and decodes the
 * control-point response at its alignment boundary.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	public class LancLnCtnlPtCfgReq : IEncodable
	{
		public Byte Operation { get; private set; }		//!< Operation (ie. LANC_LNCP_IND_CFG or LANC_LNCP_NTF_CFG)

		public LanLnCtnlPtReq LnCtnlPt { get; private set; }


		public LancLnCtnlPtCfgReq(Byte operation, LanLnCtnlPtReq lnCtnlPt)
		{
			Operation = operation;
			LnCtnlPt = lnCtnlPt;
		}

		public DataBlock Encode()
		{
			DataBlock block = new DataBlock();

			// Operation
			while (block.Count % 1 != 0) block.Add((Byte)0);
			block.Add(Operation);

			while (block.Count % LanLnCtnlPtReq.Alignment != 0) block.Add((Byte)0);
			// LanLnCtnlPtReq.Alignment is 4, so three zero bytes follow the operation byte. The
			// nested request therefore starts at byte 4, and its padded value starts at byte 8.
			block.Add(LnCtnlPt.Encode());

			return block;
		}
	}

	public class LancLnCtnlPtRsp
	{
		public LanpLnCtnlPtRsp Rsp { get; private set; }

		public LancLnCtnlPtRsp(Byte[] data, ref Int32 offset)
		{
			offset = (offset + LanpLnCtnlPtRsp.Alignment - 1) / LanpLnCtnlPtRsp.Alignment * LanpLnCtnlPtRsp.Alignment;
			Rsp = new LanpLnCtnlPtRsp(data, ref offset);
		}
	}
}
