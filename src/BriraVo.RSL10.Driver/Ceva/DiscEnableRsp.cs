/*
 * Defines message bodies exchanged with the stack as raw bytes. Request and confirm types build a
 * DataBlock through Encode; response and indication types decode themselves from a byte array and
 * advance a shared ref offset. In both directions, zero bytes are inserted or the offset is
 * rounded up so that each field starts at a multiple of its alignment, which keeps the encoded and
 * decoded layouts matching. Nested types are handled by calling their own Encode or offset
 * constructor in field order. Union types remember which member their constructor set and encode
 * only that member; their byte constructors try every member at the same offset and leave the
 * caller's offset unchanged.
 */
using System;
using System.Collections.Generic;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Response laid out as one status byte, then a nested DiscDisContent placed at that type's
    /// alignment.
    /// </summary>
    public class DiscEnableRsp :IEncodable
    {
        public DataBlock Encode()
        {
            var result = new DataBlock();
            while (result.Count % 1 != 0) result.Add((byte)0);
            result.Add(Status);
            while (result.Count % DiscDisContent.Alignment != 0) result.Add((byte)0);
            // The padding loop above moves the nested content to a multiple of
            // DiscDisContent.Alignment. With an alignment of 4, the 1-byte status would be
            // followed by 3 zero bytes.
            result.Add(Dis.Encode());
            return result;
        }
        public byte Status { get; private set; }
        public DiscDisContent Dis { get; private set; }
        public DiscEnableRsp(byte status, DiscDisContent dis)
        {
            Status = status;
            Dis = dis;
        }
    }

    /// <summary>
    /// Single-byte request. An alignment of 1 never adds padding, so the encoded block is just
    /// CharCode.
    /// </summary>
    public class DiscRdCharReq :IEncodable
    {
        public DataBlock Encode()
        {
            var result = new DataBlock();
            while (result.Count % 1 != 0) result.Add((byte)0);
            result.Add(CharCode);
            return result;
        }
        public byte CharCode { get; private set; }
        public DiscRdCharReq(byte charCode)
        {
            CharCode = charCode;
        }
    }
    public class DiscRdCharRsp
    {
        public ushort Handle { get; private set; }
        public ushort Length { get; private set; }
        public byte Status { get; private set; }
        public ByteArray Data { get; private set; }
        /// <summary>
        /// Decodes starting at the given offset and leaves offset just past Data, so the caller can
        /// keep reading after this structure.
        /// </summary>
        public DiscRdCharRsp(byte[] data, ref int offset)
        {
            // Rounds offset up to an even value before each 16-bit little-endian read. For
            // example, offset 3 becomes 4 and offset 4 stays 4.
            offset = (offset + 2 - 1) / 2 * 2;
            Handle = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = (offset + 2 - 1) / 2 * 2;
            Length = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            // Status is a single byte and needs no alignment; the post-increment steps past it.
            Status = Utility.ReadUInt8(data, offset++);
            // Skips padding so that Data starts at a multiple of ByteArray.Alignment, matching the
            // zero bytes an encoder inserts before a ByteArray.
            offset = (offset + ByteArray.Alignment - 1) / ByteArray.Alignment * ByteArray.Alignment;
            Data = new ByteArray(data, ref offset);
        }
    }

    /// <summary>
    /// Request laid out as a Value byte, a Length byte, zero padding up to ByteArray.Alignment, and
    /// then the encoded Data.
    /// </summary>
    public class DissSetValueReq :IEncodable
    {
        public DataBlock Encode()
        {
            var result = new DataBlock();
            while (result.Count % 1 != 0) result.Add((byte)0);
            result.Add(Value);
            while (result.Count % 1 != 0) result.Add((byte)0);
            // Length is written exactly as supplied; Encode does not derive it from Data.
            result.Add(Length);
            while (result.Count % ByteArray.Alignment != 0) result.Add((byte)0);
            result.Add(Data.Encode());
            return result;
        }
        public byte Value { get; private set; }
        public byte Length { get; private set; }
        public ByteArray Data { get; private set; }
        public DissSetValueReq(byte value, byte length, ByteArray data)
        {
            Value = value;
            Length = length;
            Data = data;
        }
    }
    public class DissSetValueRsp
    {
        public byte Value { get; private set; }
        public byte Status { get; private set; }
        /// <summary>
        /// Two consecutive bytes, Value then Status, so offset advances by exactly 2.
        /// </summary>
        public DissSetValueRsp(byte[] data, ref int offset)
        {
            Value = Utility.ReadUInt8(data, offset++);
            Status = Utility.ReadUInt8(data, offset++);
        }
    }
    public class DissValueCfm
    {
        public byte Value { get; private set; }
        public byte Length { get; private set; }
        public ByteArray Data { get; private set; }
        /// <summary>
        /// Reads the same layout DissSetValueReq writes: two single bytes, a skip to
        /// ByteArray.Alignment, then Data, which advances offset past itself.
        /// </summary>
        public DissValueCfm(byte[] data, ref int offset)
        {
            Value = Utility.ReadUInt8(data, offset++);
            Length = Utility.ReadUInt8(data, offset++);
            offset = (offset + ByteArray.Alignment - 1) / ByteArray.Alignment * ByteArray.Alignment;
            Data = new ByteArray(data, ref offset);
        }
    }
    public class DissValueReqInd
    {
        public byte Value { get; private set; }
        public DissValueReqInd(byte[] data, ref int offset)
        {
            // A single byte; offset moves forward by one.
            Value = Utility.ReadUInt8(data, offset++);
        }
    }

    /// <summary>
    /// Wraps raw bytes with alignment 1. Encode emits the stored array as one block without any
    /// padding.
    /// </summary>
    public class FeaturesArray:IEncodable
    {
        public DataBlock Encode()
        {
            return new DataBlock { ArrayInst };
        }
		public static readonly int ArrayLength;
        public static int Alignment { get { return 1; } }
        public byte[] ArrayInst { get; private set; }
        public FeaturesArray(byte[] data)
        {
            ArrayInst = data;
        }
        /// <summary>
        /// Takes every byte from offset to the end of data. For example, a 10-byte array read at
        /// offset 3 yields 7 bytes.
        /// </summary>
        public FeaturesArray(byte[] data, ref int offset)
        {
            // With an alignment of 1, this rounding leaves offset unchanged.
            offset = (offset + 1 - 1) / 1 * 1;
            ArrayInst = new byte[(data.Length - offset) / 1];
            Array.Copy(data, offset, ArrayInst, 0, ArrayInst.Length);
            offset += data.Length;
        }
   }

    /// <summary>
    /// Request laid out as a ConType byte, then IasContent padded to IasContent.Alignment.
    /// </summary>
    public class FindlEnableReq :IEncodable
    {
        public DataBlock Encode()
        {
            var result = new DataBlock();
            while (result.Count % 1 != 0) result.Add((byte)0);
            result.Add(ConType);
            while (result.Count % IasContent.Alignment != 0) result.Add((byte)0);
            result.Add(Ias.Encode());
            return result;
        }
        public byte ConType { get; private set; }
        public IasContent Ias { get; private set; }
        public FindlEnableReq(byte conType, IasContent ias)
        {
            ConType = conType;
            Ias = ias;
        }
    }
    public class FindlEnableRsp
    {
        public byte Status { get; private set; }
        public IasContent Ias { get; private set; }
        /// <summary>
        /// Reads the layout FindlEnableReq writes: a status byte, a skip to IasContent.Alignment,
        /// and then the nested content, which moves offset past itself.
        /// </summary>
        public FindlEnableRsp(byte[] data, ref int offset)
        {
            Status = Utility.ReadUInt8(data, offset++);
            offset = (offset + IasContent.Alignment - 1) / IasContent.Alignment * IasContent.Alignment;
            Ias = new IasContent(data, ref offset);
        }
    }

    public class FindlSetAlertReq :IEncodable
    {
        public DataBlock Encode()
        {
            var result = new DataBlock();
            while (result.Count % 1 != 0) result.Add((byte)0);
            // One byte with alignment 1, so the request is exactly one byte long.
            result.Add(AlertLvl);
            return result;
        }
        public byte AlertLvl { get; private set; }
        public FindlSetAlertReq(byte alertLvl)
        {
            AlertLvl = alertLvl;
        }
    }
    public class FindlSetAlertRsp
    {
        public byte Status { get; private set; }
        public FindlSetAlertRsp(byte[] data, ref int offset)
        {
            Status = Utility.ReadUInt8(data, offset++);
        }
    }
    public class FindtAlertInd
    {
        public byte AlertLvl { get; private set; }
        public byte Conidx { get; private set; }
        /// <summary>
        /// Two bytes in order, alert level and then connection index; offset ends 2 further on.
        /// </summary>
        public FindtAlertInd(byte[] data, ref int offset)
        {
            AlertLvl = Utility.ReadUInt8(data, offset++);
            Conidx = Utility.ReadUInt8(data, offset++);
        }
    }

    /// <summary>
    /// Fixed-size 16-byte value with byte alignment.
    /// </summary>
    public class FixLengthUuid : IEncodable
    {
        public static readonly int ArrayLength = 16;
        public static int Alignment { get { return 1; } }
        public byte[] ArrayInst { get; private set; }
        public FixLengthUuid(byte[] data)
        {
            ArrayInst = data;
        }
        /// <summary>
        /// At least 16 bytes must remain from offset, otherwise ArgumentOutOfRangeException is
        /// thrown before anything is copied and offset is not advanced. On success, offset moves
        /// forward by exactly 16.
        /// </summary>
        public FixLengthUuid(byte[] data, ref int offset)
        {
            offset = (offset + 1 - 1) / 1 * 1;
            if (data.Length - offset < ArrayLength)
                throw new ArgumentOutOfRangeException();
            ArrayInst = new byte[ArrayLength];
            Array.Copy(data, offset, ArrayInst, 0, ArrayLength);
            offset += ArrayLength;
        }
        /// <summary>
        /// Arrays shorter than 16 bytes are zero-filled up to 16; for example, 6 stored bytes are
        /// followed by 10 zeros. Arrays longer than 16 bytes throw ArgumentOutOfRangeException
        /// instead.
        /// </summary>
        public DataBlock Encode()
        {
            var result = new DataBlock();
            if (ArrayInst.Length > ArrayLength)
                throw new ArgumentOutOfRangeException();
            result.Add(ArrayInst);
            for (var i = ArrayInst.Length; i < ArrayLength; ++i)
                result.Add((byte)0);
            return result;
        }
    }

    /// <summary>
    /// An address followed by a one-byte address type, with trailing padding so that consecutive
    /// instances in an array each start aligned.
    /// </summary>
    public class GapBdaddr :IEncodable
    {
        /// <summary>
        /// The largest member alignment, which is BdAddr.Alignment unless that value is below 1.
        /// </summary>
        public static int Alignment { get { return Math.Max(Math.Max(1, BdAddr.Alignment), 1); } }
        public BdAddr Addr { get; private set; }
        public byte AddrType { get; private set; }
        public GapBdaddr(BdAddr addr, byte addrType)
        {
            Addr = addr;
            AddrType = addrType;
        }
        /// <summary>
        /// Decoding does not skip the trailing padding that Encode writes. The next decoder
        /// realigns instead, because this constructor first rounds offset up to BdAddr.Alignment.
        /// </summary>
        public GapBdaddr(byte[] data, ref int offset)
        {
            offset = (offset + BdAddr.Alignment - 1) / BdAddr.Alignment * BdAddr.Alignment;
            Addr = new BdAddr(data, ref offset);
            AddrType = Utility.ReadUInt8(data, offset++);
        }
        public DataBlock Encode()
        {
            var result = new DataBlock();
            while (result.Count % BdAddr.Alignment != 0) result.Add((byte)0);
            result.Add(Addr.Encode());
            while (result.Count % 1 != 0) result.Add((byte)0);
            result.Add(AddrType);
            while (result.Count % Alignment != 0) result.Add((byte)0);
            return result;
        }
    }
    /// <summary>
    /// Variable-length sequence of GapBdaddr. Encode concatenates each element's encoding, and each
    /// element is already padded to its own alignment.
    /// </summary>
    public class GapBdaddrArray:IEncodable
    {
        public DataBlock Encode() 
        {
			var result = new DataBlock();
			foreach (GapBdaddr inst in ArrayInst) 
			{
				result.Add(inst.Encode());
			}
            return result;
        }

		public static readonly int ArrayLength;
        public static int Alignment { get { return GapBdaddr.Alignment; } }
        public GapBdaddr[] ArrayInst { get; private set; }
        public GapBdaddrArray(GapBdaddr[] data)
        {
            ArrayInst = data;
        }
        /// <summary>
        /// There is no element count: elements are decoded one after another until a constructor
        /// throws, typically when a read runs past the end of data. Every element read before that
        /// point is kept.
        /// </summary>
        public GapBdaddrArray(byte[] data, ref int offset)
        {
            offset = (offset + GapBdaddr.Alignment - 1) / GapBdaddr.Alignment * GapBdaddr.Alignment;
            var list = new List<GapBdaddr>();
            try
            {
                while (true)	// break readarray to end anyway
                    list.Add(new GapBdaddr(data, ref offset));
            }
            catch { }
            finally
            {
                // If no element decoded, ArrayInst stays null rather than becoming an empty array.
                // Offset keeps whatever advance the failing constructor made before it threw.
                if (list.Count != 0)
                {
                    ArrayInst = new GapBdaddr[list.Count];
                    for (var i = 0; i < list.Count; ++i)
                        ArrayInst[i] = list[i];
                }
            }
        }
   }

    /// <summary>
    /// Two single bytes, the authentication flags and then the LTK-present flag. Alignment is 1, so
    /// the padding loops add nothing.
    /// </summary>
    public class GapcBondAuth :IEncodable
    {
        public static int Alignment { get { return Math.Max(1, 1); } }
        public GapAuth Info { get; private set; }
        public byte LtkPresent { get; private set; }
        public GapcBondAuth(GapAuth info, byte ltkPresent)
        {
            Info = info;
            LtkPresent = ltkPresent;
        }
        public GapcBondAuth(byte[] data, ref int offset)
        {
            // The first byte is cast directly to GapAuth.
            Info = (GapAuth)Utility.ReadUInt8(data, offset++);
            LtkPresent = Utility.ReadUInt8(data, offset++);
        }
        public DataBlock Encode()
        {
            var result = new DataBlock();
            result.Add((byte)Info);
            while (result.Count % Alignment != 0) result.Add((byte)0);
            result.Add(LtkPresent);
            while (result.Count % Alignment != 0) result.Add((byte)0);
            return result;
        }
    }

    /// <summary>
    /// Confirmation laid out as a Request byte, an Accept byte, and then the union data at
    /// GapcBondCfmData.Alignment.
    /// </summary>
    public class GapcBondCfm :IEncodable
    {
        public DataBlock Encode()
        {
            var result = new DataBlock();
            result.Add((byte)Request);
            while (result.Count % 1 != 0) result.Add((byte)0);
            result.Add(Accept);
            while (result.Count % GapcBondCfmData.Alignment != 0) result.Add((byte)0);
            result.Add(Data.Encode());
            return result;
        }
        public GapcBond Request { get; private set; }
        public byte Accept { get; private set; }
        public GapcBondCfmData Data { get; private set; }
        public GapcBondCfm(GapcBond request, byte accept, GapcBondCfmData data)
        {
            Request = request;
            Accept = accept;
            Data = data;
        }
    }
    /// <summary>
    /// Union in which one member is meaningful. The member is chosen by the constructor used and
    /// recorded in usedVariable, and the other members are set to null.
    /// </summary>
    public class GapcBondCfmData: IEncodable
    {
        enum UsedVariable
        {
            PairingFeat,
            Ltk,
            CsrkOrTk,
            Irk,
            Oob,
        }

        /// <summary>
        /// Selects which member Encode writes. The byte-array constructor never sets it, so it
        /// keeps the default first enum value, PairingFeat.
        /// </summary>
        private UsedVariable usedVariable;
        public static int Alignment { get { return 1; } }
        public GapcPairing PairingFeat { get; private set; }
        public GapcLtk Ltk { get; private set; }
        public GapSecKey CsrkOrTk { get; private set; }
        public GapcIrk Irk { get; private set; }
        public GapcOob Oob { get; private set; }
        public GapcBondCfmData(GapcPairing pairingFeat)
        {
            usedVariable = UsedVariable.PairingFeat;
            PairingFeat = pairingFeat;
            // Initialize other variables.
            Ltk = null;
            CsrkOrTk = null;
            Irk = null;
            Oob = null;
        }
        public GapcBondCfmData(GapcLtk ltk)
        {
            usedVariable = UsedVariable.Ltk;
            Ltk = ltk;
            // Initialize other variables.
            PairingFeat = null;
            CsrkOrTk = null;
            Irk = null;
            Oob = null;
        }
        public GapcBondCfmData(GapSecKey csrkOrTk)
        {
            usedVariable = UsedVariable.CsrkOrTk;
            CsrkOrTk = csrkOrTk;
            // Initialize other variables.
            PairingFeat = null;
            Ltk = null;
            Irk = null;
            Oob = null;
        }
        public GapcBondCfmData(GapcIrk irk)
        {
            usedVariable = UsedVariable.Irk;
            Irk = irk;
            // Initialize other variables.
            PairingFeat = null;
            Ltk = null;
            CsrkOrTk = null;
            Oob = null;
        }
        public GapcBondCfmData(GapcOob oob)
        {
            usedVariable = UsedVariable.Oob;
            Oob = oob;
            // Initialize other variables.
            PairingFeat = null;
            Ltk = null;
            CsrkOrTk = null;
            Irk = null;
        }
        /// <summary>
        /// Tries every member from the same starting offset, each using its own copy of the offset.
        /// Every member that parses is set, a member whose constructor throws stays null, and the
        /// caller's offset is never advanced.
        /// </summary>
        public GapcBondCfmData(byte[] data, ref int offset)
        {
            try
            {
                var offset1 = offset;
                PairingFeat = new GapcPairing(data, ref offset1);
            }
            catch { }
            try
            {
                var offset1 = offset;
                Ltk = new GapcLtk(data, ref offset1);
            }
            catch { }
            try
            {
                var offset1 = offset;
                CsrkOrTk = new GapSecKey(data, ref offset1);
            }
            catch { }
            try
            {
                var offset1 = offset;
                Irk = new GapcIrk(data, ref offset1);
            }
            catch { }
            try
            {
                var offset1 = offset;
                Oob = new GapcOob(data, ref offset1);
            }
            catch { }
        }
        /// <summary>
        /// Emits only the member selected by usedVariable. That member must be non-null, or calling
        /// its Encode throws.
        /// </summary>
        public DataBlock Encode()
        {
            var result = new DataBlock();
            var innerResult = new DataBlock();
            switch (usedVariable)
            {
                case UsedVariable.PairingFeat:
                    innerResult = PairingFeat.Encode();
                    break;
                case UsedVariable.Ltk:
                    innerResult = Ltk.Encode();
                    break;
                case UsedVariable.CsrkOrTk:
                    innerResult = CsrkOrTk.Encode();
                    break;
                case UsedVariable.Irk:
                    innerResult = Irk.Encode();
                    break;
                case UsedVariable.Oob:
                    innerResult = Oob.Encode();
                    break;
            }
            result.Add(innerResult);
            return result;
        }
    }

    /// <summary>
    /// Command laid out as an operation byte, zero padding up to GapcPairing.Alignment, and then
    /// the pairing features.
    /// </summary>
    public class GapcBondCmd :IEncodable
    {
        public DataBlock Encode()
        {
            var result = new DataBlock();
            result.Add((byte)Operation);
            while (result.Count % GapcPairing.Alignment != 0) result.Add((byte)0);
            result.Add(Pairing.Encode());
            return result;
        }
        public GapcOperation Operation { get; private set; }
        public GapcPairing Pairing { get; private set; }
        public GapcBondCmd(GapcOperation operation, GapcPairing pairing)
        {
            Operation = operation;
            Pairing = pairing;
        }
    }
    /// <summary>
    /// Union for bond indication payloads, aligned to 2 bytes.
    /// </summary>
    public class GapcBondData: IEncodable
    {
        enum UsedVariable
        {
            Auth,
            Reason,
            Ltk,
            Irk,
            Csrk,
        }

        private UsedVariable usedVariable;
        /// <summary>
        /// Because this alignment is 2, GapcBondInd skips one byte after its 1-byte Info field
        /// before reading this data.
        /// </summary>
        public static int Alignment { get { return 2; } }
        public GapcBondAuth Auth { get; private set; }
        public HostStackErrorCode Reason { get; private set; }
        public GapcLtk Ltk { get; private set; }
        public GapcIrk Irk { get; private set; }
        public GapSecKey Csrk { get; private set; }
        public GapcBondData(GapcBondAuth auth)
        {
            usedVariable = UsedVariable.Auth;
            Auth = auth;
            // Initialize other variables.
            Reason = HostStackErrorCode.GAP_ERR_NO_ERROR;
            Ltk = null;
            Irk = null;
            Csrk = null;
        }
        public GapcBondData(HostStackErrorCode reason)
        {
            usedVariable = UsedVariable.Reason;
            Reason = reason;
            // Initialize other variables.
            Auth = null;
            Ltk = null;
            Irk = null;
            Csrk = null;
        }
        public GapcBondData(GapcLtk ltk)
        {
            usedVariable = UsedVariable.Ltk;
            Ltk = ltk;
            // Initialize other variables.
            Auth = null;
            Reason = HostStackErrorCode.GAP_ERR_NO_ERROR;
            Irk = null;
            Csrk = null;
        }
        public GapcBondData(GapcIrk irk)
        {
            usedVariable = UsedVariable.Irk;
            Irk = irk;
            // Initialize other variables.
            Auth = null;
            Reason = HostStackErrorCode.GAP_ERR_NO_ERROR;
            Ltk = null;
            Csrk = null;
        }
        public GapcBondData(GapSecKey csrk)
        {
            usedVariable = UsedVariable.Csrk;
            Csrk = csrk;
            // Initialize other variables.
            Auth = null;
            Reason = HostStackErrorCode.GAP_ERR_NO_ERROR;
            Ltk = null;
            Irk = null;
        }
        /// <summary>
        /// Uses the same trial approach as GapcBondCfmData. Reason reads the byte at offset without
        /// moving it, so Reason and the first byte of Auth come from the same byte. usedVariable
        /// keeps its default, Auth.
        /// </summary>
        public GapcBondData(byte[] data, ref int offset)
        {
            try
            {
                var offset1 = offset;
                Auth = new GapcBondAuth(data, ref offset1);
            }
            catch { }
            try
            {
                Reason = (HostStackErrorCode)Utility.ReadUInt8(data, offset);
            }
            catch { }
            try
            {
                var offset1 = offset;
                Ltk = new GapcLtk(data, ref offset1);
            }
            catch { }
            try
            {
                var offset1 = offset;
                Irk = new GapcIrk(data, ref offset1);
            }
            catch { }
            try
            {
                var offset1 = offset;
                Csrk = new GapSecKey(data, ref offset1);
            }
            catch { }
        }
        public DataBlock Encode()
        {
            var result = new DataBlock();
            var innerResult = new DataBlock();
            switch (usedVariable)
            {
                case UsedVariable.Auth:
                    innerResult = Auth.Encode();
                    break;
                // Reason is encoded as a single byte; the other variants delegate to their own
                // Encode.
                case UsedVariable.Reason:
                    innerResult.Add((byte)Reason);
                    break;
                case UsedVariable.Ltk:
                    innerResult = Ltk.Encode();
                    break;
                case UsedVariable.Irk:
                    innerResult = Irk.Encode();
                    break;
                case UsedVariable.Csrk:
                    innerResult = Csrk.Encode();
                    break;
            }
            result.Add(innerResult);
            return result;
        }
    }

    public class GapcBondInd
    {
        public GapcBond Info { get; private set; }
        public GapcBondData Data { get; private set; }
        /// <summary>
        /// Decodes Info and then aligns: from offset 0, reading Info gives 1, which rounds up to 2.
        /// GapcBondData does not advance offset, so offset ends at the start of the data block.
        /// </summary>
        public GapcBondInd(byte[] data, ref int offset)
        {
            Info = (GapcBond)Utility.ReadUInt8(data, offset++);
            offset = (offset + GapcBondData.Alignment - 1) / GapcBondData.Alignment * GapcBondData.Alignment;
            Data = new GapcBondData(data, ref offset);
        }
    }

    /// <summary>
    /// Union of bond request payloads with alignment 1. Three of its variants are scalars rather
    /// than nested types.
    /// </summary>
    public class GapcBondReqData: IEncodable
    {
        enum UsedVariable
        {
            AuthReq,
            KeySize,
            TkType,
            OobData,
            NcData,
        }

        private UsedVariable usedVariable;
        public static int Alignment { get { return 1; } }
        public GapAuth AuthReq { get; private set; }
        public byte KeySize { get; private set; }
        public GapTkType TkType { get; private set; }
        public GapcOob OobData { get; private set; }
        public GapcNc NcData { get; private set; }
        /// <summary>
        /// Scalar members of unused variants get fixed values rather than null: KeySize 0, TkType
        /// GAP_TK_OOB, and AuthReq GAP_AUTH_REQ_NO_MITM_NO_BOND.
        /// </summary>
        public GapcBondReqData(GapAuth authReq)
        {
            usedVariable = UsedVariable.AuthReq;
            AuthReq = authReq;
            // Initialize other variables.
            KeySize = 0;
            TkType = GapTkType.GAP_TK_OOB;
            OobData = null;
            NcData = null;
        }
        public GapcBondReqData(byte keySize)
        {
            usedVariable = UsedVariable.KeySize;
            KeySize = keySize;
            // Initialize other variables.
            AuthReq = GapAuth.GAP_AUTH_REQ_NO_MITM_NO_BOND;
            TkType = GapTkType.GAP_TK_OOB;
            OobData = null;
            NcData = null;
        }
        public GapcBondReqData(GapTkType tkType)
        {
            usedVariable = UsedVariable.TkType;
            TkType = tkType;
            // Initialize other variables.
            AuthReq = GapAuth.GAP_AUTH_REQ_NO_MITM_NO_BOND;
            KeySize = 0;
            OobData = null;
            NcData = null;
        }
        public GapcBondReqData(GapcOob oobData)
        {
            usedVariable = UsedVariable.OobData;
            OobData = oobData;
            // Initialize other variables.
            AuthReq = GapAuth.GAP_AUTH_REQ_NO_MITM_NO_BOND;
            KeySize = 0;
            TkType = GapTkType.GAP_TK_OOB;
            NcData = null;
        }
        public GapcBondReqData(GapcNc ncData)
        {
            usedVariable = UsedVariable.NcData;
            NcData = ncData;
            // Initialize other variables.
            AuthReq = GapAuth.GAP_AUTH_REQ_NO_MITM_NO_BOND;
            KeySize = 0;
            TkType = GapTkType.GAP_TK_OOB;
            OobData = null;
        }
        /// <summary>
        /// AuthReq, KeySize and TkType all read the same byte at offset, so they hold one value
        /// under three types. The nested members use offset copies, and usedVariable keeps its
        /// default, AuthReq.
        /// </summary>
        public GapcBondReqData(byte[] data, ref int offset)
        {
            try
            {
                AuthReq = (GapAuth)Utility.ReadUInt8(data, offset);
            }
            catch { }
            try
            {
                KeySize = Utility.ReadUInt8(data, offset);
            }
            catch { }
            try
            {
                TkType = (GapTkType)Utility.ReadUInt8(data, offset);
            }
            catch { }
            try
            {
                var offset1 = offset;
                OobData = new GapcOob(data, ref offset1);
            }
            catch { }
            try
            {
                var offset1 = offset;
                NcData = new GapcNc(data, ref offset1);
            }
            catch { }
        }
        public DataBlock Encode()
        {
            var result = new DataBlock();
            var innerResult = new DataBlock();
            switch (usedVariable)
            {
                // Each scalar variant is written as exactly one byte.
                case UsedVariable.AuthReq:
                    innerResult.Add((byte)AuthReq);
                    break;
                case UsedVariable.KeySize:
                    innerResult.Add(KeySize);
                    break;
                case UsedVariable.TkType:
                    innerResult.Add((byte)TkType);
                    break;
                case UsedVariable.OobData:
                    innerResult = OobData.Encode();
                    break;
                case UsedVariable.NcData:
                    innerResult = NcData.Encode();
                    break;
            }
            result.Add(innerResult);
            return result;
        }
    }

    public class GapcBondReqInd
    {
        public GapcBond Request { get; private set; }
        public GapcBondReqData Data { get; private set; }
        public GapcBondReqInd(byte[] data, ref int offset)
        {
            // After the Request byte, alignment 1 makes the rounding below a no-op. The data
            // constructor leaves offset just after Request.
            Request = (GapcBond)Utility.ReadUInt8(data, offset++);
            offset = (offset + GapcBondReqData.Alignment - 1) / GapcBondReqData.Alignment * GapcBondReqData.Alignment;
            Data = new GapcBondReqData(data, ref offset);
        }
    }

    /// <summary>
    /// Two bytes, the operation and then the status. Alignment is 1, so no padding is ever
    /// appended.
    /// </summary>
    public class GapcCmpEvt :IEncodable
    {
        public static int Alignment { get { return 1; } }
        public GapcOperation Operation { get; private set; }
        public HostStackErrorCode Status { get; private set; }
        public GapcCmpEvt(GapcOperation operation, HostStackErrorCode status)
        {
            Operation = operation;
            Status = status;
        }
        public GapcCmpEvt(byte[] data, ref int offset)
        {
            Operation = (GapcOperation)Utility.ReadUInt8(data, offset++);
            Status = (HostStackErrorCode)Utility.ReadUInt8(data, offset++);
        }
        public DataBlock Encode()
        {
            var result = new DataBlock();
            result.Add((byte)Operation);
            result.Add((byte)Status);
            while (result.Count % Alignment != 0) result.Add((byte)0);
            return result;
        }
    }

    public class GapcConChannelMapInd
    {
        public LeChnlMap ChMap { get; private set; }
        public GapcConChannelMapInd(byte[] data, ref int offset)
        {
            // Moves offset to LeChnlMap.Alignment before decoding the channel map, which advances
            // offset past itself.
            offset = (offset + LeChnlMap.Alignment - 1) / LeChnlMap.Alignment * LeChnlMap.Alignment;
            ChMap = new LeChnlMap(data, ref offset);
        }
    }

    public class GapcConnectionCfm :IEncodable
    {
        /// <summary>
        /// Layout: Lcsrk, padding to 4, LsignCounter, Rcsrk, padding to 4, RsignCounter, and then
        /// three single bytes with no trailing padding.
        /// </summary>
        public DataBlock Encode()
        {
            var result = new DataBlock();
            while (result.Count % GapSecKey.Alignment != 0) result.Add((byte)0);
            // Before each 32-bit counter, zero bytes bring the count to a multiple of 4. If Lcsrk
            // encoded 16 bytes no padding is added; if it encoded 18, two zero bytes would be
            // added.
            result.Add(Lcsrk.Encode());
            while (result.Count % 4 != 0) result.Add((byte)0);
            result.Add(LsignCounter);
            while (result.Count % GapSecKey.Alignment != 0) result.Add((byte)0);
            result.Add(Rcsrk.Encode());
            while (result.Count % 4 != 0) result.Add((byte)0);
            result.Add(RsignCounter);
            // The Auth, SvcChangedIndEnable and LtkPresent bytes follow RsignCounter directly.
            result.Add((byte)Auth);
            while (result.Count % 1 != 0) result.Add((byte)0);
            result.Add(SvcChangedIndEnable);
            while (result.Count % 1 != 0) result.Add((byte)0);
            result.Add(LtkPresent);
            return result;
        }
        public GapSecKey Lcsrk { get; private set; }
        public uint LsignCounter { get; private set; }
        public GapSecKey Rcsrk { get; private set; }
        public uint RsignCounter { get; private set; }
        public GapAuth Auth { get; private set; }
        public byte SvcChangedIndEnable { get; private set; }
        public byte LtkPresent { get; private set; }
        public GapcConnectionCfm(GapSecKey lcsrk, uint lsignCounter, GapSecKey rcsrk, uint rsignCounter, GapAuth auth, byte svcChangedIndEnable, byte ltkPresent)
        {
            Lcsrk = lcsrk;
            LsignCounter = lsignCounter;
            Rcsrk = rcsrk;
            RsignCounter = rsignCounter;
            Auth = auth;
            SvcChangedIndEnable = svcChangedIndEnable;
            LtkPresent = ltkPresent;
        }
    }

    public class GapcConnectionReqInd
    {
        public ushort Conhdl { get; private set; }
        public ushort ConInterval { get; private set; }
        public ushort ConLatency { get; private set; }
        public ushort SupTo { get; private set; }
        public byte ClkAccuracy { get; private set; }
        public byte PeerAddrType { get; private set; }
        public BdAddr PeerAddr { get; private set; }
        /// <summary>
        /// Each 16-bit field is rounded to an even offset. Starting from offset 0, the four ushorts
        /// occupy bytes 0 to 7, ClkAccuracy is at 8, PeerAddrType is at 9, and offset is then 10
        /// before the BdAddr alignment.
        /// </summary>
        public GapcConnectionReqInd(byte[] data, ref int offset)
        {
            offset = (offset + 2 - 1) / 2 * 2;
            Conhdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = (offset + 2 - 1) / 2 * 2;
            ConInterval = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = (offset + 2 - 1) / 2 * 2;
            ConLatency = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = (offset + 2 - 1) / 2 * 2;
            SupTo = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            ClkAccuracy = Utility.ReadUInt8(data, offset++);
            PeerAddrType = Utility.ReadUInt8(data, offset++);
            offset = (offset + BdAddr.Alignment - 1) / BdAddr.Alignment * BdAddr.Alignment;
            // The address decoder leaves offset just past PeerAddr.
            PeerAddr = new BdAddr(data, ref offset);
        }
    }

    public class GapcConRssiInd
    {
        public sbyte Rssi { get; private set; }
        public GapcConRssiInd(byte[] data, ref int offset)
        {
            // The byte is read as signed, so for example the byte 0xC4 decodes to -60.
            Rssi = Utility.ReadInt8(data, offset++);
        }
    }

    /// <summary>
    /// Device information union whose encoding is zero-padded to at least 8 bytes.
    /// </summary>
    public class GapcDevInfoVal : IEncodable
    {
        enum UsedVariable
        {
            Name,
            Appearance,
            SlvParams,
            CntAddrResol,
        }

        private UsedVariable usedVariable;
        public static int Alignment { get { return 2; } }
        public GapDevName Name { get; private set; }
        public ushort Appearance { get; private set; }
        public GapSlvPref SlvParams { get; private set; }
        public byte CntAddrResol { get; private set; }
        public GapcDevInfoVal(GapDevName name)
        {
            usedVariable = UsedVariable.Name;
            Name = name;
            // Initialize other variables.
            Appearance = 0;
            SlvParams = null;
            CntAddrResol = 0;
        }
        public GapcDevInfoVal(ushort appearance)
        {
            usedVariable = UsedVariable.Appearance;
            Appearance = appearance;
            // Initialize other variables.
            Name = null;
            SlvParams = null;
            CntAddrResol = 0;
        }
        public GapcDevInfoVal(GapSlvPref slvParams)
        {
            usedVariable = UsedVariable.SlvParams;
            SlvParams = slvParams;
            // Initialize other variables.
            Name = null;
            Appearance = 0;
            CntAddrResol = 0;
        }
        public GapcDevInfoVal(byte cntAddrResol)
        {
            usedVariable = UsedVariable.CntAddrResol;
            CntAddrResol = cntAddrResol;
            // Initialize other variables.
            Name = null;
            Appearance = 0;
            SlvParams = null;
        }
        /// <summary>
        /// Tries each variant from the same offset. Appearance rounds its offset copy up to even,
        /// while CntAddrResol reads the unrounded byte at offset. The caller's offset never moves,
        /// and usedVariable keeps its default, Name.
        /// </summary>
        public GapcDevInfoVal(byte[] data, ref int offset)
        {
            try
            {
                var offset1 = offset;
                Name = new GapDevName(data, ref offset1);
            }
            catch { }
            try
            {
                var offset1 = offset;
                offset1 = (offset1 + 2 - 1) / 2 * 2;
                Appearance = Utility.ReadUInt16LittleEndian(data, offset1);
            }
            catch { }
            try
            {
                var offset1 = offset;
                SlvParams = new GapSlvPref(data, ref offset1);
            }
            catch { }
            try
            {
                CntAddrResol = Utility.ReadUInt8(data, offset);
            }
            catch { }
        }
        public DataBlock Encode()
        {
            var result = new DataBlock();
            var innerResult = new DataBlock();
            switch (usedVariable)
            {
                case UsedVariable.Name:
                    innerResult = Name.Encode();
                    break;
                case UsedVariable.Appearance:
                    innerResult.Add(Appearance);
                    break;
                case UsedVariable.SlvParams:
                    innerResult = SlvParams.Encode();
                    break;
                case UsedVariable.CntAddrResol:
                    innerResult.Add(CntAddrResol);
                    break;
            }
            result.Add(innerResult);
            // Zero-fills the block up to 8 bytes. For example, CntAddrResol's single byte gets 7
            // zeros, while an inner encoding of 8 or more bytes is left as it is.
            for (int i = innerResult.Count; i < 8; ++i)
                result.Add((byte)0);
            return result;
        }
    }

    public class GapcDisconnectCmd :IEncodable
    {
        public DataBlock Encode()
        {
            // Exactly two bytes, the operation code and then the disconnection reason.
            return new DataBlock { (byte)Operation, (byte)Reason };
        }
        public GapcOperation Operation { get; private set; }
        public DisconnectionReason Reason { get; private set; }
        public GapcDisconnectCmd(GapcOperation operation, DisconnectionReason reason)
        {
            Operation = operation;
            Reason = reason;
        }
    }

    public class GapcDisconnectInd
    {
        public ushort Conhdl { get; private set; }
        public byte Reason { get; private set; }
        /// <summary>
        /// Conhdl is read at an even offset, then the reason byte follows. From offset 1, offset
        /// rounds to 2, Conhdl occupies 2 to 3, Reason is at 4, and offset ends at 5.
        /// </summary>
        public GapcDisconnectInd(byte[] data, ref int offset)
        {
            offset = (offset + 2 - 1) / 2 * 2;
            Conhdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            Reason = Utility.ReadUInt8(data, offset++);
        }
    }
}
