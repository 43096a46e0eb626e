/*
 * Builds and parses the byte layouts of a set of fixed-format messages, where each field sits at
 * an offset rounded up to that field's alignment. IEncodable types write their fields in
 * declaration order into a DataBlock, adding zero bytes before a field until the running count is
 * a multiple of its alignment. Constructors that take a byte array and a ref offset read that
 * layout back, and most of them move the shared offset past what they read. Composite types align
 * to a member's static Alignment before calling its Encode or parsing constructor, so the member's
 * own padding lines up with its place in the outer block. The union-like Value and Tag types hold
 * one variant, chosen by constructor, when encoding, but try every variant when parsing.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
	/// <summary>
	/// Two single-byte fields with no alignment padding, so the encoded block is exactly two bytes:
	/// Operation, then Status.
	/// </summary>
	public class CscpcCmpEvt : IEncodable
	{
		public byte Operation { get; private set; }
		public byte Status { get; private set; }

		public CscpcCmpEvt(byte operation, byte status)
		{
			Operation = operation;
			Status = status;
		}

		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			data.Add(Operation);

			data.Add(Status);

			return data;
		}
	}

	public class CscpcCscsContent : IEncodable
	{
		/// <summary>
		/// The largest alignment among the members, and at least 1 (Descs2Array contributes 2).
		/// Encode pads its end to this value, and containers pad to it before placing this block.
		/// </summary>
		public static int Alignment => Math.Max(Math.Max(Math.Max(1, PrfSvc.Alignment), Chars4Array.Alignment), Descs2Array.Alignment);

		public PrfSvc Svc { get; private set; }
		public Chars4Array Chars { get; private set; }
		public Descs2Array Descs { get; private set; }

		public CscpcCscsContent(PrfSvc svc, Chars4Array chars, Descs2Array descs)
		{
			Svc = svc;
			Chars = chars;
			Descs = descs;
		}

		/// <summary>
		/// Parses Svc, Chars and Descs in that order, rounding offset up to each member's alignment
		/// first; each member constructor moves offset past its own bytes. Rounding example: offset
		/// 5 with alignment 2 gives (5 + 1) / 2 * 2 = 6. Unlike Encode, no trailing round-up to
		/// Alignment happens here.
		/// </summary>
		public CscpcCscsContent(byte[] data, ref int offset)
		{
			offset = (offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment * PrfSvc.Alignment;
			Svc = new PrfSvc(data, ref offset);

			offset = (offset + Chars4Array.Alignment - 1) / Chars4Array.Alignment * Chars4Array.Alignment;
			Chars = new Chars4Array(data, ref offset);

			offset = (offset + Descs2Array.Alignment - 1) / Descs2Array.Alignment * Descs2Array.Alignment;
			Descs = new Descs2Array(data, ref offset);
		}

		/// <summary>
		/// Padding is worked out from data.Count, the position inside this block. The result
		/// therefore matches the parsing layout only when the block starts at a multiple of
		/// Alignment, which containers such as CscpcEnableReq arrange. The first loop adds nothing
		/// because the block is still empty.
		/// </summary>
		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			while (data.Count % PrfSvc.Alignment != 0)
			{
				data.Add((byte)0);
			}
			data.Add(Svc.Encode());

			while (data.Count % Chars4Array.Alignment != 0)
			{
				data.Add((byte)0);
			}
			data.Add(Chars.Encode());

			while (data.Count % Descs2Array.Alignment != 0)
			{
				data.Add((byte)0);
			}
			data.Add(Descs.Encode());

			// This trailing padding makes the total length a multiple of Alignment.
			while (data.Count % Alignment != 0)
			{
				data.Add((byte)0);
			}

			return data;
		}
	}

	public class CscpcCtnlPtCfgReq : IEncodable
	{
		public byte Operation { get; private set; }
		public CscpScCtnlPtReq ScCtnlPt { get; private set; }

		public CscpcCtnlPtCfgReq(byte operation, CscpScCtnlPtReq scCtnlPt)
		{
			Operation = operation;
			ScCtnlPt = scCtnlPt;
		}

		/// <summary>
		/// Operation sits at byte 0, followed by zeros up to CscpScCtnlPtReq.Alignment, which is 4,
		/// so the request starts at byte 4. The request itself encodes to 8 bytes, so the whole
		/// block is 12 bytes. No padding follows the request.
		/// </summary>
		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			data.Add(Operation);

			while (data.Count % CscpScCtnlPtReq.Alignment != 0)
			{
				data.Add((byte)0);
			}
			data.Add(ScCtnlPt.Encode());

			return data;
		}
	}

	public class CscpcCtnlPtRsp
	{
		public CscpScCtnlPtRsp CtnlPtRsp { get; private set; }

		/// <summary>
		/// Rounds offset up to CscpScCtnlPtRsp.Alignment, which is 2, then leaves offset just past
		/// the 4-byte response.
		/// </summary>
		public CscpcCtnlPtRsp(byte[] data, ref int offset)
		{
			offset = (offset + CscpScCtnlPtRsp.Alignment - 1) / CscpScCtnlPtRsp.Alignment * CscpScCtnlPtRsp.Alignment;
			CtnlPtRsp = new CscpScCtnlPtRsp(data, ref offset);
		}
	}

	public class CscpcEnableReq : IEncodable
	{
		public byte ConType { get; private set; }
		public CscpcCscsContent Cscs { get; private set; }

		public CscpcEnableReq(byte conType, CscpcCscsContent cscs)
		{
			ConType = conType;
			Cscs = cscs;
		}

		/// <summary>
		/// ConType is one byte. The loop pads to CscpcCscsContent.Alignment so the nested content
		/// starts where that content's own relative padding expects it.
		/// </summary>
		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			data.Add(ConType);

			while (data.Count % CscpcCscsContent.Alignment != 0)
			{
				data.Add((byte)0);
			}
			data.Add(Cscs.Encode());

			return data;
		}
	}

	public class CscpcEnableRsp
	{
		public byte Status { get; private set; }
		public CscpcCscsContent Cscs { get; private set; }

		/// <summary>
		/// Status is byte 0. Offset is then rounded up to CscpcCscsContent.Alignment, and the
		/// content constructor moves offset the rest of the way.
		/// </summary>
		public CscpcEnableRsp(byte[] data, ref int offset)
		{
			Status = Utility.ReadUInt8(data, offset);
			offset += 1;

			offset = (offset + CscpcCscsContent.Alignment - 1) / CscpcCscsContent.Alignment * CscpcCscsContent.Alignment;
			Cscs = new CscpcCscsContent(data, ref offset);
		}
	}

	public class CscpcReadCmd : IEncodable
	{
		public byte Operation { get; private set; }
		public byte ReadCode { get; private set; }

		public CscpcReadCmd(byte operation, byte readCode)
		{
			Operation = operation;
			ReadCode = readCode;
		}

		/// <summary>
		/// Two unpadded bytes: Operation, then ReadCode.
		/// </summary>
		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			data.Add(Operation);

			data.Add(ReadCode);

			return data;
		}
	}

	public class CscpCscMeas : IEncodable
	{
		/// <summary>
		/// Evaluates to 4, the width of CumulWheelRev, a uint. The nested Max calls list each
		/// field's alignment in declaration order.
		/// </summary>
		public static int Alignment => Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(1, 1), 2), 2), 2), 4);

		public byte Flags { get; private set; }
		public ushort CumulCrankRev { get; private set; }
		public ushort LastCrankEvtTime { get; private set; }
		public ushort LastWheelEvtTime { get; private set; }
		public uint CumulWheelRev { get; private set; }

		public CscpCscMeas(byte flags, ushort cumulCrankRev, ushort lastCrankEvtTime, ushort lastWheelEvtTime, uint cumulWheelRev)
		{
			Flags = flags;
			CumulCrankRev = cumulCrankRev;
			LastCrankEvtTime = lastCrankEvtTime;
			LastWheelEvtTime = lastWheelEvtTime;
			CumulWheelRev = cumulWheelRev;
		}

		/// <summary>
		/// Layout from a start that is a multiple of 4: Flags at 0, one pad byte, CumulCrankRev at
		/// 2, LastCrankEvtTime at 4, LastWheelEvtTime at 6, CumulWheelRev at 8, ending at 12. Each
		/// round-up is taken on the absolute offset, so this matches Encode only for such a start.
		/// For example, a start of 2 would put CumulWheelRev at relative byte 10 instead of 8.
		/// </summary>
		public CscpCscMeas(byte[] data, ref int offset)
		{
			Flags = Utility.ReadUInt8(data, offset);
			offset += 1;

			offset = (offset + 1) / 2 * 2;
			CumulCrankRev = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			offset = (offset + 1) / 2 * 2;
			LastCrankEvtTime = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			offset = (offset + 1) / 2 * 2;
			LastWheelEvtTime = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;

			offset = (offset + 3) / 4 * 4;
			CumulWheelRev = Utility.ReadUInt32LittleEndian(data, offset);
			offset += 4;
		}

		/// <summary>
		/// Writes the same 12-byte layout. The final loop adds nothing for this field set, because
		/// the uint ends at 12, already a multiple of Alignment.
		/// </summary>
		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			data.Add(Flags);

			while (data.Count % 2 != 0)
			{
				data.Add((byte)0);
			}
			data.Add(CumulCrankRev);

			while (data.Count % 2 != 0)
			{
				data.Add((byte)0);
			}
			data.Add(LastCrankEvtTime);

			while (data.Count % 2 != 0)
			{
				data.Add((byte)0);
			}
			data.Add(LastWheelEvtTime);

			while (data.Count % 4 != 0)
			{
				data.Add((byte)0);
			}
			data.Add(CumulWheelRev);

			while (data.Count % Alignment != 0)
			{
				data.Add((byte)0);
			}

			return data;
		}
	}

	public class CscpcValueInd
	{
		public byte AttCode { get; private set; }
		public CscpcValueTag Value { get; private set; }

		/// <summary>
		/// AttCode is byte 0, and the union is read from the next multiple of 4, which is byte 4
		/// for an aligned start. Offset ends at the union's start, because the union constructor
		/// does not advance it.
		/// </summary>
		public CscpcValueInd(byte[] data, ref int offset)
		{
			AttCode = Utility.ReadUInt8(data, offset);
			offset += 1;

			offset = (offset + CscpcValueTag.Alignment - 1) / CscpcValueTag.Alignment * CscpcValueTag.Alignment;
			Value = new CscpcValueTag(data, ref offset);
		}
	}

	/// <summary>
	/// Holds one of three values. usedVariable records which constructor was used and selects what
	/// Encode writes; the other properties are set to 0 or null.
	/// </summary>
	public class CscpcValueTag : IEncodable
	{
		enum UsedVariable
		{
			CscMeas,
			SensorFeatOrNtfCfg,
			SensorLoc,
		}

		/// <summary>
		/// Set only by the value constructors. The parsing constructor leaves it at its default,
		/// the first member, CscMeas.
		/// </summary>
		private UsedVariable usedVariable;

		/// <summary>
		/// Fixed at 4, the alignment of the widest variant, so containers round up to 4 before
		/// placing the union.
		/// </summary>
		public static int Alignment => 4;

		public CscpCscMeas CscMeas { get; private set; }
		public ushort SensorFeatOrNtfCfg { get; private set; }
		public byte SensorLoc { get; private set; }

		public CscpcValueTag(CscpCscMeas cscMeas)
		{
			usedVariable = UsedVariable.CscMeas;

			CscMeas = cscMeas;
			SensorFeatOrNtfCfg = 0;
			SensorLoc = 0;
		}

		public CscpcValueTag(ushort sensorFeatOrNtfCfg)
		{
			usedVariable = UsedVariable.SensorFeatOrNtfCfg;

			SensorFeatOrNtfCfg = sensorFeatOrNtfCfg;
			CscMeas = null;
			SensorLoc = 0;
		}

		public CscpcValueTag(byte sensorLoc)
		{
			usedVariable = UsedVariable.SensorLoc;

			SensorLoc = sensorLoc;
			CscMeas = null;
			SensorFeatOrNtfCfg = 0;
		}

		/// <summary>
		/// Decodes every variant from the same start, since the bytes carry no marker of which one
		/// is present. Each read has its own try with an empty catch, so a buffer too short for a
		/// variant leaves that property at its default (null or 0) instead of throwing. The
		/// caller's offset is not changed.
		/// </summary>
		public CscpcValueTag(byte[] data, ref int offset)
		{
			try
			{
				// read variable #0
				int offset0 = offset;
				// offset0 is a local copy, so the measurement's advance past its 12 bytes is
				// thrown away.
				CscMeas = new CscpCscMeas(data, ref offset0);
			}
			catch { }
			try
			{
				// read variable #1
				int offset1 = (offset + 1) / 2 * 2;
				// offset1 is offset rounded up to an even number. For the 4-aligned start that
				// callers set, it equals offset, so this reads the first two bytes.
				SensorFeatOrNtfCfg = Utility.ReadUInt16LittleEndian(data, offset1);
			}
			catch { }
			// The byte variant is simply the first byte at offset, overlapping the other variants.
			try
			{
				// read variable #2
				SensorLoc = Utility.ReadUInt8(data, offset);
			}
			catch { }
		}

		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			DataBlock buff = new DataBlock();
			// Writes only the selected variant, with no trailing padding, so the block is 12, 2 or
			// 1 bytes. The CscMeas case throws if CscMeas is null.
			switch (usedVariable)
			{
				case UsedVariable.CscMeas:
					// This case replaces the empty buff with the nested block rather than adding
					// to it.
					buff = CscMeas.Encode();
					break;
				case UsedVariable.SensorFeatOrNtfCfg:
					buff.Add(SensorFeatOrNtfCfg);
					break;
				case UsedVariable.SensorLoc:
					buff.Add(SensorLoc);
					break;
			}
			data.Add(buff);

			return data;
		}
	}

	public class CscpScCtnlPtReq : IEncodable
	{
		/// <summary>
		/// Evaluates to 4, taken from CscpScCtnlPtReqVal.
		/// </summary>
		public static int Alignment => Math.Max(Math.Max(1, 1), CscpScCtnlPtReqVal.Alignment);

		public byte OpCode { get; private set; }
		public CscpScCtnlPtReqVal Value { get; private set; }

		public CscpScCtnlPtReq(byte opCode, CscpScCtnlPtReqVal value)
		{
			OpCode = opCode;
			Value = value;
		}

		/// <summary>
		/// OpCode is byte 0, and the value is read from offset rounded up to 4. The value
		/// constructor does not advance offset, so offset ends at the value's start rather than
		/// past it.
		/// </summary>
		public CscpScCtnlPtReq(byte[] data, ref int offset)
		{
			OpCode = Utility.ReadUInt8(data, offset);
			offset += 1;

			offset = (offset + CscpScCtnlPtReqVal.Alignment - 1) / CscpScCtnlPtReqVal.Alignment * CscpScCtnlPtReqVal.Alignment;
			Value = new CscpScCtnlPtReqVal(data, ref offset);
		}

		/// <summary>
		/// Writes OpCode, three zero bytes, the 1- or 4-byte value, then trailing zeros to a
		/// multiple of 4, giving 8 bytes either way. Example: the SensorLoc variant gives 1 + 3 + 1
		/// = 5 bytes, padded to 8.
		/// </summary>
		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			data.Add(OpCode);

			while (data.Count % CscpScCtnlPtReqVal.Alignment != 0)
			{
				data.Add((byte)0);
			}
			data.Add(Value.Encode());

			while (data.Count % Alignment != 0)
			{
				data.Add((byte)0);
			}

			return data;
		}
	}

	/// <summary>
	/// Either a byte SensorLoc or a uint CumulVal, chosen by constructor. The parsing constructor
	/// fills both from overlapping bytes.
	/// </summary>
	public class CscpScCtnlPtReqVal : IEncodable
	{
		enum UsedVariable
		{
			SensorLoc,
			CumulVal,
		}

		private UsedVariable usedVariable;

		public static int Alignment => 4;

		public byte SensorLoc { get; private set; }
		public uint CumulVal { get; private set; }

		public CscpScCtnlPtReqVal(byte sensorLoc)
		{
			usedVariable = UsedVariable.SensorLoc;

			SensorLoc = sensorLoc;
			CumulVal = 0;
		}

		public CscpScCtnlPtReqVal(uint cumulVal)
		{
			usedVariable = UsedVariable.CumulVal;

			CumulVal = cumulVal;
			SensorLoc = 0;
		}

		/// <summary>
		/// SensorLoc is the byte at offset, and CumulVal is the four bytes starting at offset
		/// rounded up to 4. Each read catches its own failure, leaving that property at 0.
		/// </summary>
		public CscpScCtnlPtReqVal(byte[] data, ref int offset)
		{
			try
			{
				// read variable #0
				SensorLoc = Utility.ReadUInt8(data, offset);
			}
			catch { }
			try
			{
				// read variable #1
				int offset1 = (offset + 3) / 4 * 4;
				CumulVal = Utility.ReadUInt32LittleEndian(data, offset1);
			}
			catch { }
		}

		/// <summary>
		/// Writes only the chosen variant, 1 or 4 bytes, with no trailing padding; CscpScCtnlPtReq
		/// pads after it.
		/// </summary>
		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			DataBlock buff = new DataBlock();
			switch (usedVariable)
			{
				case UsedVariable.SensorLoc:
					buff.Add(SensorLoc);
					break;
				case UsedVariable.CumulVal:
					buff.Add(CumulVal);
					break;
			}
			data.Add(buff);

			return data;
		}
	}

	public class CscpScCtnlPtRsp : IEncodable
	{
		/// <summary>
		/// Evaluates to 2, from the ushort SuppLoc.
		/// </summary>
		public static int Alignment => Math.Max(Math.Max(Math.Max(1, 1), 1), 2);

		public byte ReqOpCode { get; private set; }
		public byte RespValue { get; private set; }
		public ushort SuppLoc { get; private set; }

		public CscpScCtnlPtRsp(byte reqOpCode, byte respValue, ushort suppLoc)
		{
			ReqOpCode = reqOpCode;
			RespValue = respValue;
			SuppLoc = suppLoc;
		}

		/// <summary>
		/// ReqOpCode is at 0, RespValue at 1, and SuppLoc at 2 once offset is rounded to even, for
		/// four bytes in all. The layout matches Encode only when the start is even; a start of 1
		/// would place SuppLoc at relative byte 3.
		/// </summary>
		public CscpScCtnlPtRsp(byte[] data, ref int offset)
		{
			ReqOpCode = Utility.ReadUInt8(data, offset);
			offset += 1;

			RespValue = Utility.ReadUInt8(data, offset);
			offset += 1;

			offset = (offset + 1) / 2 * 2;
			SuppLoc = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;
		}

		/// <summary>
		/// The round-up before SuppLoc adds nothing, since two bytes are already written, and the
		/// final loop likewise leaves the total at 4 bytes.
		/// </summary>
		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			data.Add(ReqOpCode);

			data.Add(RespValue);

			while (data.Count % 2 != 0)
			{
				data.Add((byte)0);
			}
			data.Add(SuppLoc);

			while (data.Count % Alignment != 0)
			{
				data.Add((byte)0);
			}

			return data;
		}
	}

	public class CscpsCfgNtfindInd
	{
		public byte Conidx { get; private set; }
		public byte CharCode { get; private set; }
		public ushort NtfCfg { get; private set; }

		/// <summary>
		/// Two single bytes, then NtfCfg at the next even offset, which is byte 2 for an even
		/// start. Offset ends just past NtfCfg.
		/// </summary>
		public CscpsCfgNtfindInd(byte[] data, ref int offset)
		{
			Conidx = Utility.ReadUInt8(data, offset);
			offset += 1;

			CharCode = Utility.ReadUInt8(data, offset);
			offset += 1;

			offset = (offset + 1) / 2 * 2;
			NtfCfg = Utility.ReadUInt16LittleEndian(data, offset);
			offset += 2;
		}
	}

	public class CscpsCmpEvt : IEncodable
	{
		public byte Conidx { get; private set; }
		public byte Operation { get; private set; }
		public byte Status { get; private set; }

		public CscpsCmpEvt(byte conidx, byte operation, byte status)
		{
			Conidx = conidx;
			Operation = operation;
			Status = status;
		}

		/// <summary>
		/// Three unpadded bytes: Conidx, Operation, Status.
		/// </summary>
		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			data.Add(Conidx);

			data.Add(Operation);

			data.Add(Status);

			return data;
		}
	}

	public class CscpsEnableReq : IEncodable
	{
		public byte Conidx { get; private set; }
		public ushort CscMeasNtfCfg { get; private set; }
		public ushort ScCtnlPtNtfCfg { get; private set; }

		public CscpsEnableReq(byte conidx, ushort cscMeasNtfCfg, ushort scCtnlPtNtfCfg)
		{
			Conidx = conidx;
			CscMeasNtfCfg = cscMeasNtfCfg;
			ScCtnlPtNtfCfg = scCtnlPtNtfCfg;
		}

		/// <summary>
		/// Conidx at 0, one pad byte, then the two ushorts at 2 and 4, for 6 bytes in total. The
		/// second loop adds nothing because the count is already even.
		/// </summary>
		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			data.Add(Conidx);

			while (data.Count % 2 != 0)
			{
				data.Add((byte)0);
			}
			data.Add(CscMeasNtfCfg);

			while (data.Count % 2 != 0)
			{
				data.Add((byte)0);
			}
			data.Add(ScCtnlPtNtfCfg);

			return data;
		}
	}

	public class CscpsEnableRsp
	{
		public byte Conidx { get; private set; }
		public byte Status { get; private set; }

		/// <summary>
		/// Two consecutive bytes with no alignment; offset advances by 2.
		/// </summary>
		public CscpsEnableRsp(byte[] data, ref int offset)
		{
			Conidx = Utility.ReadUInt8(data, offset);
			offset += 1;

			Status = Utility.ReadUInt8(data, offset);
			offset += 1;
		}
	}

	public class CscpsNtfCscMeasReq : IEncodable
	{
		public byte Flags { get; private set; }
		public ushort CumulCrankRev { get; private set; }
		public ushort LastCrankEvtTime { get; private set; }
		public ushort LastWheelEvtTime { get; private set; }
		public short WheelRev { get; private set; }

		public CscpsNtfCscMeasReq(byte flags, ushort cumulCrankRev, ushort lastCrankEvtTime, ushort lastWheelEvtTime, short wheelRev)
		{
			Flags = flags;
			CumulCrankRev = cumulCrankRev;
			LastCrankEvtTime = lastCrankEvtTime;
			LastWheelEvtTime = lastWheelEvtTime;
			WheelRev = wheelRev;
		}

		/// <summary>
		/// Flags at 0, one pad byte, then four 2-byte values at 2, 4, 6 and 8, giving 10 bytes.
		/// Only the first loop adds padding, and no trailing padding is written.
		/// </summary>
		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			data.Add(Flags);

			while (data.Count % 2 != 0)
			{
				data.Add((byte)0);
			}
			data.Add(CumulCrankRev);

			while (data.Count % 2 != 0)
			{
				data.Add((byte)0);
			}
			data.Add(LastCrankEvtTime);

			while (data.Count % 2 != 0)
			{
				data.Add((byte)0);
			}
			data.Add(LastWheelEvtTime);

			while (data.Count % 2 != 0)
			{
				data.Add((byte)0);
			}
			data.Add(WheelRev);

			return data;
		}
	}

	public class CscpsNtfCscMeasRsp
	{
		public byte Status { get; private set; }
		public uint TotWheelRev { get; private set; }

		/// <summary>
		/// Status is at 0, then offset jumps to the next multiple of 4. For an aligned start, three
		/// bytes are skipped and TotWheelRev is read at 4, leaving offset at 8.
		/// </summary>
		public CscpsNtfCscMeasRsp(byte[] data, ref int offset)
		{
			Status = Utility.ReadUInt8(data, offset);
			offset += 1;

			offset = (offset + 3) / 4 * 4;
			TotWheelRev = Utility.ReadUInt32LittleEndian(data, offset);
			offset += 4;
		}
	}

	public class CscpsScCtnlPtCfm
	{
		public byte Conidx { get; private set; }
		public byte OpCode { get; private set; }
		public byte Status { get; private set; }
		public CscpsScCtnlPtCfmValue Value { get; private set; }

		/// <summary>
		/// Reads three single bytes, then rounds offset up to 4 and reads the value there. Example:
		/// a start of 0 gives bytes 0 to 2 and the value at 4. Offset ends at the value's start,
		/// because the value constructor does not advance it.
		/// </summary>
		public CscpsScCtnlPtCfm(byte[] data, ref int offset)
		{
			Conidx = Utility.ReadUInt8(data, offset);
			offset += 1;

			OpCode = Utility.ReadUInt8(data, offset);
			offset += 1;

			Status = Utility.ReadUInt8(data, offset);
			offset += 1;

			offset = (offset + CscpsScCtnlPtCfmValue.Alignment - 1) / CscpsScCtnlPtCfmValue.Alignment * CscpsScCtnlPtCfmValue.Alignment;
			Value = new CscpsScCtnlPtCfmValue(data, ref offset);
		}
	}

	/// <summary>
	/// Holds a byte, a ushort or a uint. usedVariable, set by whichever constructor was used, picks
	/// the one Encode writes.
	/// </summary>
	public class CscpsScCtnlPtCfmValue : IEncodable
	{
		enum UsedVariable
		{
			SensorLoc,
			SuppSensorLoc,
			CumulWheelRev,
		}

		private UsedVariable usedVariable;

		public static int Alignment => 4;

		public byte SensorLoc { get; private set; }
		public ushort SuppSensorLoc { get; private set; }
		public uint CumulWheelRev { get; private set; }

		public CscpsScCtnlPtCfmValue(byte sensorLoc)
		{
			usedVariable = UsedVariable.SensorLoc;

			SensorLoc = sensorLoc;
			SuppSensorLoc = 0;
			CumulWheelRev = 0;
		}

		public CscpsScCtnlPtCfmValue(ushort suppSensorLoc)
		{
			usedVariable = UsedVariable.SuppSensorLoc;

			SuppSensorLoc = suppSensorLoc;
			SensorLoc = 0;
			CumulWheelRev = 0;
		}

		public CscpsScCtnlPtCfmValue(uint cumulWheelRev)
		{
			usedVariable = UsedVariable.CumulWheelRev;

			CumulWheelRev = cumulWheelRev;
			SensorLoc = 0;
			SuppSensorLoc = 0;
		}

		/// <summary>
		/// Each variant is read from the same start, rounded up to its own size; from a start that
		/// is a multiple of 4, all three read from the same position and overlap. A failed read,
		/// such as a buffer too short for four bytes, is caught and leaves that property at 0.
		/// </summary>
		public CscpsScCtnlPtCfmValue(byte[] data, ref int offset)
		{
			try
			{
				// read variable #0
				SensorLoc = Utility.ReadUInt8(data, offset);
			}
			catch { }
			try
			{
				// read variable #1
				int offset1 = (offset + 1) / 2 * 2;
				SuppSensorLoc = Utility.ReadUInt16LittleEndian(data, offset1);
			}
			catch { }
			try
			{
				// read variable #2
				int offset2 = (offset + 3) / 4 * 4;
				CumulWheelRev = Utility.ReadUInt32LittleEndian(data, offset2);
			}
			catch { }
		}

		/// <summary>
		/// Writes 1, 2 or 4 bytes for the chosen variant, with no padding after it.
		/// </summary>
		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			DataBlock buff = new DataBlock();
			switch (usedVariable)
			{
				case UsedVariable.SensorLoc:
					buff.Add(SensorLoc);
					break;
				case UsedVariable.SuppSensorLoc:
					buff.Add(SuppSensorLoc);
					break;
				case UsedVariable.CumulWheelRev:
					buff.Add(CumulWheelRev);
					break;
			}
			data.Add(buff);

			return data;
		}
	}

	public class CscpsScCtnlPtReqInd
	{
		public byte Conidx { get; private set; }
		public byte OpCode { get; private set; }
		public CscpsScCtnlPtReqIndValue Value { get; private set; }

		/// <summary>
		/// Conidx is at 0 and OpCode at 1. The value is then read at offset rounded up to 4,
		/// skipping two bytes for an aligned start: (2 + 3) / 4 * 4 = 4.
		/// </summary>
		public CscpsScCtnlPtReqInd(byte[] data, ref int offset)
		{
			Conidx = Utility.ReadUInt8(data, offset);
			offset += 1;

			OpCode = Utility.ReadUInt8(data, offset);
			offset += 1;

			offset = (offset + CscpsScCtnlPtReqIndValue.Alignment - 1) / CscpsScCtnlPtReqIndValue.Alignment * CscpsScCtnlPtReqIndValue.Alignment;
			Value = new CscpsScCtnlPtReqIndValue(data, ref offset);
		}
	}

	/// <summary>
	/// Either a uint CumulValue or a byte SensorLoc, chosen by constructor.
	/// </summary>
	public class CscpsScCtnlPtReqIndValue : IEncodable
	{
		enum UsedVariable
		{
			CumulValue,
			SensorLoc,
		}

		private UsedVariable usedVariable;

		public static int Alignment => 4;

		public uint CumulValue { get; private set; }
		public byte SensorLoc { get; private set; }

		public CscpsScCtnlPtReqIndValue(uint cumulValue)
		{
			usedVariable = UsedVariable.CumulValue;

			CumulValue = cumulValue;
			SensorLoc = 0;
		}

		public CscpsScCtnlPtReqIndValue(byte sensorLoc)
		{
			usedVariable = UsedVariable.SensorLoc;

			SensorLoc = sensorLoc;
			CumulValue = 0;
		}

		/// <summary>
		/// CumulValue is read from offset rounded up to 4, and SensorLoc from offset itself. If
		/// either read fails, that property stays 0; offset is not advanced.
		/// </summary>
		public CscpsScCtnlPtReqIndValue(byte[] data, ref int offset)
		{
			try
			{
				// read variable #0
				int offset0 = (offset + 3) / 4 * 4;
				CumulValue = Utility.ReadUInt32LittleEndian(data, offset0);
			}
			catch { }
			try
			{
				// read variable #1
				SensorLoc = Utility.ReadUInt8(data, offset);
			}
			catch { }
		}

		/// <summary>
		/// Writes 4 or 1 bytes for the chosen variant, with no trailing padding.
		/// </summary>
		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			DataBlock buff = new DataBlock();
			switch (usedVariable)
			{
				case UsedVariable.CumulValue:
					buff.Add(CumulValue);
					break;
				case UsedVariable.SensorLoc:
					buff.Add(SensorLoc);
					break;
			}
			data.Add(buff);

			return data;
		}
	}

	/// <summary>
	/// A fixed-size array of 11 ushorts, aligned to 2.
	/// </summary>
	public class Descs11Array : IEncodable
	{
		public static readonly int ArrayLength = 11;

		public static int Alignment => 2;

		public ushort[] ArrayInst { get; private set; }

		public Descs11Array(ushort[] data)
		{
			ArrayInst = data;
		}

		/// <summary>
		/// Rounds offset up to even, then requires 22 bytes to remain, throwing
		/// ArgumentOutOfRangeException otherwise. Buffer.BlockCopy copies the raw bytes, so each
		/// element takes the machine's native byte order; offset ends 22 bytes later.
		/// </summary>
		public Descs11Array(byte[] data, ref int offset)
		{
			offset = (offset + 2 - 1) / 2 * 2;
			if (data.Length - offset < 2 * ArrayLength)
			{
				throw new ArgumentOutOfRangeException();
			}
			ArrayInst = new ushort[ArrayLength];
			Buffer.BlockCopy(data, offset, ArrayInst, 0, ArrayLength * 2);
			offset += ArrayLength * 2;
		}

		/// <summary>
		/// An array longer than 11 throws, and a shorter one is filled out with zero elements to
		/// 11, so the encoded element count is fixed. A null ArrayInst throws at the Length check.
		/// </summary>
		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			if (ArrayInst.Length > ArrayLength)
			{
				throw new ArgumentOutOfRangeException();
			}
			data.Add(ArrayInst);

			// Pad with zeros
			for (int i = ArrayInst.Length; i < ArrayLength; i++)
			{
				data.Add((ushort)0);
			}

			return data;
		}
	}

	/// <summary>
	/// Same scheme as Descs11Array, with two elements.
	/// </summary>
	public class Descs2Array : IEncodable
	{
		public static readonly int ArrayLength = 2;

		public static int Alignment => 2;

		public ushort[] ArrayInst { get; private set; }

		public Descs2Array(ushort[] data)
		{
			ArrayInst = data;
		}

		/// <summary>
		/// Example: offset 7 rounds to 8, so the buffer must hold at least 12 bytes, since 12 - 8 =
		/// 4 = 2 * ArrayLength.
		/// </summary>
		public Descs2Array(byte[] data, ref int offset)
		{
			offset = (offset + 2 - 1) / 2 * 2;
			if (data.Length - offset < 2 * ArrayLength)
			{
				throw new ArgumentOutOfRangeException();
			}
			ArrayInst = new ushort[ArrayLength];
			Buffer.BlockCopy(data, offset, ArrayInst, 0, ArrayLength * 2);
			offset += ArrayLength * 2;
		}

		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			if (ArrayInst.Length > ArrayLength)
			{
				throw new ArgumentOutOfRangeException();
			}
			data.Add(ArrayInst);

			// Pad with zeros
			for (int i = ArrayInst.Length; i < ArrayLength; i++)
			{
				data.Add((ushort)0);
			}

			return data;
		}
	}

	/// <summary>
	/// Same scheme as Descs11Array, with three elements.
	/// </summary>
	public class Descs3Array : IEncodable
	{
		public static readonly int ArrayLength = 3;

		public static int Alignment => 2;

		public ushort[] ArrayInst { get; private set; }

		public Descs3Array(ushort[] data)
		{
			ArrayInst = data;
		}

		public Descs3Array(byte[] data, ref int offset)
		{
			offset = (offset + 2 - 1) / 2 * 2;
			if (data.Length - offset < 2 * ArrayLength)
			{
				throw new ArgumentOutOfRangeException();
			}
			ArrayInst = new ushort[ArrayLength];
			Buffer.BlockCopy(data, offset, ArrayInst, 0, ArrayLength * 2);
			offset += ArrayLength * 2;
		}

		/// <summary>
		/// Example: a one-element array encodes as that element followed by two zero elements; a
		/// four-element array throws.
		/// </summary>
		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			if (ArrayInst.Length > ArrayLength)
			{
				throw new ArgumentOutOfRangeException();
			}
			data.Add(ArrayInst);

			// Pad with zeros
			for (int i = ArrayInst.Length; i < ArrayLength; i++)
			{
				data.Add((ushort)0);
			}

			return data;
		}
	}

	/// <summary>
	/// Same scheme as Descs11Array, with four elements.
	/// </summary>
	public class Descs4Array : IEncodable
	{
		public static readonly int ArrayLength = 4;

		public static int Alignment => 2;

		public ushort[] ArrayInst { get; private set; }

		public Descs4Array(ushort[] data)
		{
			ArrayInst = data;
		}

		/// <summary>
		/// Needs 8 bytes from the even-rounded offset, and offset ends 8 bytes later.
		/// </summary>
		public Descs4Array(byte[] data, ref int offset)
		{
			offset = (offset + 2 - 1) / 2 * 2;
			if (data.Length - offset < 2 * ArrayLength)
			{
				throw new ArgumentOutOfRangeException();
			}
			ArrayInst = new ushort[ArrayLength];
			Buffer.BlockCopy(data, offset, ArrayInst, 0, ArrayLength * 2);
			offset += ArrayLength * 2;
		}

		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			if (ArrayInst.Length > ArrayLength)
			{
				throw new ArgumentOutOfRangeException();
			}
			data.Add(ArrayInst);

			// Pad with zeros
			for (int i = ArrayInst.Length; i < ArrayLength; i++)
			{
				data.Add((ushort)0);
			}

			return data;
		}
	}

	public class DiscDisContent : IEncodable
	{
		/// <summary>
		/// The larger of PrfSvc's and Chars9Array's alignments, and at least 1.
		/// </summary>
		public static int Alignment => Math.Max(Math.Max(1, PrfSvc.Alignment), Chars9Array.Alignment);

		public PrfSvc Svc { get; private set; }
		public Chars9Array Chars { get; private set; }

		public DiscDisContent(PrfSvc svc, Chars9Array chars)
		{
			Svc = svc;
			Chars = chars;
		}

		/// <summary>
		/// Parses Svc, then Chars, rounding offset up to each one's alignment first. No trailing
		/// round-up is applied.
		/// </summary>
		public DiscDisContent(byte[] data, ref int offset)
		{
			offset = (offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment * PrfSvc.Alignment;
			Svc = new PrfSvc(data, ref offset);

			offset = (offset + Chars9Array.Alignment - 1) / Chars9Array.Alignment * Chars9Array.Alignment;
			Chars = new Chars9Array(data, ref offset);
		}

		/// <summary>
		/// Same padding scheme as CscpcCscsContent, with two members, ending at a multiple of
		/// Alignment.
		/// </summary>
		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			while (data.Count % PrfSvc.Alignment != 0)
			{
				data.Add((byte)0);
			}
			data.Add(Svc.Encode());

			while (data.Count % Chars9Array.Alignment != 0)
			{
				data.Add((byte)0);
			}
			data.Add(Chars.Encode());

			while (data.Count % Alignment != 0)
			{
				data.Add((byte)0);
			}

			return data;
		}
	}

	public class DiscEnableReq : IEncodable
	{
		public byte ConType { get; private set; }
		public DiscDisContent Dis { get; private set; }

		public DiscEnableReq(byte conType, DiscDisContent dis)
		{
			ConType = conType;
			Dis = dis;
		}

		/// <summary>
		/// ConType at 0, zeros up to DiscDisContent.Alignment, then the content; nothing follows
		/// it.
		/// </summary>
		public DataBlock Encode()
		{
			DataBlock data = new DataBlock();

			data.Add(ConType);

			while (data.Count % DiscDisContent.Alignment != 0)
			{
				data.Add((byte)0);
			}
			data.Add(Dis.Encode());

			return data;
		}
	}
}
