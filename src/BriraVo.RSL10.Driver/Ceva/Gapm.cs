/*
 * Builds and parses the binary messages exchanged with the GAP manager. Command classes append
 * their fields in order to a DataBlock in Encode. Before each multi-byte field they add zero bytes
 * until the block length is a multiple of that field's alignment. Indication classes parse from a
 * byte array through a ref offset: before each field they round the offset up to the field's
 * alignment, then move it past the field, so one buffer can be parsed by a chain of constructors.
 * Nested structures publish a static Alignment, which the enclosing encoder or parser uses to pad
 * before embedding them.
 */
using System;
using System.Linq;
using System.Text;

namespace BriraVo.RSL10.Driver.Ceva
{
    #region Content

    /// <summary>
    /// Holds one of two advertising payloads, a GapmAdvHost or a GapBdaddr, and encodes whichever
    /// one its constructor selected as a fixed 69-byte block. Its alignment of 1 means enclosing
    /// encoders never pad before it.
    /// </summary>
    public class GapmAdvInfo : IEncodable
    {
        #region Nested Types

        /// <summary>
        /// Records which of the two properties Encode writes; the two value constructors each set
        /// it to match the one property they fill.
        /// </summary>
        private enum UsedVariable
        {
            Host,
            Direct
        }

        #endregion

        #region Fields

        /// <summary>
        /// The parsing constructor never assigns this, so it keeps the enum default Host and Encode
        /// writes Host after a parse.
        /// </summary>
        private UsedVariable usedVariable; 

        #endregion

        #region Accessors

        public static int Alignment
        {
            get { return 1; }
        }

        public GapmAdvHost Host { get; private set; }

        public GapBdaddr Direct { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Selects the Host form; Direct is cleared so the instance holds one value only.
        /// </summary>
        public GapmAdvInfo(GapmAdvHost host)
        {
            usedVariable = UsedVariable.Host;
            Host = host;
            Direct = null;
        }

        /// <summary>
        /// Selects the Direct form; Host is cleared, and Encode will call Direct.Encode, so direct
        /// must be non-null.
        /// </summary>
        public GapmAdvInfo(GapBdaddr direct)
        {
            usedVariable = UsedVariable.Direct;
            Direct = direct;
            Host = null;
        }

        /// <summary>
        /// Tries to read the same bytes both as a GapmAdvHost and as a GapBdaddr, starting each
        /// attempt at the same position. A failed attempt is swallowed and leaves that property
        /// null. The ref offset is never written back, so the caller's position does not move past
        /// this structure.
        /// </summary>
        public GapmAdvInfo(Byte[] data, ref int offset)
        {
            try
            {
                // A local copy keeps the first attempt from shifting the start position that the
                // second attempt uses.
                int tmpOffset = offset;
                Host = new GapmAdvHost(data, ref tmpOffset);
            }
            catch
            { }
            try
            {
                int tmpOffset = offset;
                Direct = new GapBdaddr(data, ref tmpOffset);
            }
            catch
            { }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Encodes the selected member, then pads the result with zeros to 69 bytes. For example, a
        /// 7-byte member gets 62 zero bytes, giving 69. The selected property must be non-null,
        /// because Encode is called on it directly.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock result = new DataBlock();
            DataBlock udBlock = new DataBlock();
            switch (usedVariable)
            {
                case (UsedVariable.Host):
                    udBlock = Host.Encode();
                    break;
                case (UsedVariable.Direct):
                    udBlock = Direct.Encode();
                    break;
            }
            result.Add(udBlock);
            // Counts up from the member's own length, so a member of 69 bytes or more gets no
            // padding and is not truncated.
            for (int i = udBlock.Count; i < 69; ++i)
                result.Add((Byte)0);
            return result;
        }

        #endregion
    }

    /// <summary>
    /// Parses an advertising report, after aligning the read position for AdvReport.
    /// </summary>
    public class GapmAdvReportInd
    {
        #region Accessors

        public AdvReport Report { get; private set; }

        #endregion

        #region Constructors

        public GapmAdvReportInd(byte[] data, ref int offset)
        {
            // Rounds offset up to the next multiple of the alignment with integer division. With
            // an alignment of 4, offset 5 becomes (5+3)/4*4 = 8, and offset 8 stays 8. The
            // alignment must be positive, or the division fails.
            offset = (offset + (AdvReport.Alignment) - 1) / AdvReport.Alignment * AdvReport.Alignment;
            Report = new AdvReport(data, ref offset);
        }

        #endregion

        #region Methods

        #endregion
    }

    /// <summary>
    /// Holds the operation header used by the advertise, scan and connect commands: an operation
    /// code byte, an own-address source byte, and a 16-bit state aligned to two bytes.
    /// </summary>
    public class GapmAirOperation : IEncodable
    {
        #region Accessors

        public static int Alignment
        {
            // The structure's alignment is its widest member's, the two-byte State, which gives
            // max(1, 2) = 2.
            get { return Math.Max(1, 2); }
        }

        public GapmOperationFlags Code { get; private set; }

        public GapmOwnAddrSrc AddrSrc { get; private set; }

        public UInt16 State { get; private set; }

        #endregion

        #region Constructors

        public GapmAirOperation(GapmOperationFlags code, GapmOwnAddrSrc addrSrc, UInt16 state)
        {
            Code = code;
            AddrSrc = addrSrc;
            State = state;
        }

        /// <summary>
        /// Reads the two single bytes, skips to an even offset, then reads State in little-endian
        /// order. Starting at 0, this reads bytes 0 and 1, then State from 2–3, and ends at 4.
        /// Starting at 1, it reads bytes 1 and 2, rounds 3 up to 4, reads State from 4–5, and ends
        /// at 6.
        /// </summary>
        public GapmAirOperation(byte[] data, ref int offset)
        {
            Code = (GapmOperationFlags) Utility.ReadUInt8(data, offset++);
            AddrSrc = (GapmOwnAddrSrc) Utility.ReadUInt8(data, offset++);
            // Skips the padding byte that sits before State whenever the two byte fields end at an
            // odd offset.
            offset = (offset + (2) - 1) / 2 * 2;
            State = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the two code bytes, then State, then trailing zeros up to a multiple of
        /// Alignment. This matches the rounding the parsing constructor does.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock block = new DataBlock();
            // get val
            block.Add((byte) Code);
            // get val
            block.Add((byte) AddrSrc);
            // After two bytes the count is already even, so no byte is inserted here for a block
            // that starts empty.
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(State);
            // Trailing padding keeps the encoded length a multiple of 2, so the next field in an
            // enclosing command starts where the receiver expects it.
            while ((block.Count%(Alignment)) != 0)
                block.Add(0);
            return block;
        }

        #endregion
    }

    /// <summary>
    /// Packs several attribute settings into one 16-bit word. Bits 0–2 hold the name write
    /// permission, bits 3–5 the appearance permission, bit 6 and bit 7 the two boolean options, and
    /// bit 15 debug mode.
    /// </summary>
    public class GapmAttCfgFlag : IEncodable
    {
        #region Accessors

        public static int Alignment
        {
            get { return 2; }
        }

        public UInt16 Data { get; private set; }

        #endregion

        #region Constructors

        public GapmAttCfgFlag(GapmWriteAttPerm namePermission,
                              GapmWriteAttPerm appearancePermission,
                              bool preferredConnectionParameters,
                              bool serviceChange,
                              bool debugMode)
        {
            // Set Att Perm
            Data = (UInt16) ((UInt16) namePermission & 7);
            // Each permission is masked to its low three bits before shifting, so a value above 7
            // cannot spill into a neighbouring field. Because the fields never overlap, += acts
            // like bitwise OR. Example: name 2, appearance 1, preferred parameters true: 2 + 8 +
            // 64 = 74 (0x004A).
            Data += (UInt16) (((UInt16) appearancePermission & 7) << 3);
            Data += (UInt16) (preferredConnectionParameters ? 64 : 0);
            Data += (UInt16) (serviceChange ? 128 : 0);
            // 32768 is 0x8000, bit 15, the top bit of the word.
            Data += (UInt16) (debugMode ? 32768 : 0);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the packed word as one UInt16; enclosing encoders pad to Alignment 2 first.
        /// </summary>
        public DataBlock Encode()
        {
            return new DataBlock
                {
                    Data
                };
        }

        #endregion
    }

    /// <summary>
    /// Holds a 16-bit audio configuration word in which only bit 0 is set by the constructor.
    /// </summary>
    public class GapmAudioCfgFlag : IEncodable
    {
        #region Limits

        public static int Alignment
        {
            get { return 2; }
        }

        #endregion

        #region Fields

        public UInt16 Data { get; private set; }

        #endregion

        #region Constructors

        public GapmAudioCfgFlag(bool audioMode0Supported)
        {
            // Data starts at the default 0, so the result is 1 when audio mode 0 is supported and
            // 0 otherwise.
            Data = (UInt16) (Data + (UInt16) (audioMode0Supported ? 1 : 0));
        }
        #endregion

        #region Methods

        public DataBlock Encode()
        {
            return new DataBlock
                {
                    Data
                };
        }
        #endregion
    }

    /// <summary>
    /// Encodes a cancel request as a single byte holding the operation code.
    /// </summary>
    public class GapmCancelCmd : IEncodable
    {
        #region Accessors

        public GapmOperationFlags Operation { get; private set; }

        #endregion

        #region Constructors

        public GapmCancelCmd(GapmOperationFlags operation)
        {
            Operation = operation;
        }

        #endregion

        #region Methods

        public DataBlock Encode()
        {
            return new DataBlock
                {
                    (byte) Operation
                };
        }

        #endregion
    }

    /// <summary>
    /// Parses a completion event as two consecutive bytes, operation then status, and advances
    /// offset by 2. Single bytes need no alignment step.
    /// </summary>
    public class GapmCmpEvt
    {
        #region Accessors

        public GapmOperationFlags Operation { get; private set; }

        public HostStackErrorCode Status { get; private set; }

        #endregion

        #region Constructors

        public GapmCmpEvt(byte[] data, ref int offset)
        {
            Operation = (GapmOperationFlags) Utility.ReadUInt8(data, offset++);
            Status = (HostStackErrorCode) Utility.ReadUInt8(data, offset++);
        }

        #endregion

        #region Methods

        #endregion
    }

    /// <summary>
    /// Encodes a connection confirmation: an address, an address-type byte, an explicit padding
    /// byte written as given, then six 16-bit connection parameters, each aligned to 2.
    /// </summary>
    public class GapmConnectionCfm : IEncodable
    {
        #region Accessors

        public BdAddr Addr { get; private set; }

        public byte AddrType { get; private set; }

        public byte Padding { get; private set; }

        public UInt16 ConIntvMin { get; private set; }

        public UInt16 ConIntvMax { get; private set; }

        public UInt16 ConLatency { get; private set; }

        public UInt16 SupervTo { get; private set; }

        public UInt16 CeLenMin { get; private set; }

        public UInt16 CeLenMax { get; private set; }

        #endregion

        #region Constructors

        public GapmConnectionCfm(BdAddr addr, byte addrType, byte padding, UInt16 conIntvMin, UInt16 conIntvMax,
            UInt16 conLatency, UInt16 supervTo, UInt16 ceLenMin, UInt16 ceLenMax)
        {
            Addr = addr;
            AddrType = addrType;
            Padding = padding;
            ConIntvMin = conIntvMin;
            ConIntvMax = conIntvMax;
            ConLatency = conLatency;
            SupervTo = supervTo;
            CeLenMin = ceLenMin;
            CeLenMax = ceLenMax;
        }

        #endregion

        #region Encoding

        public DataBlock Encode()
        {
            DataBlock block = new DataBlock();
            // The block is empty here, and 0 is a multiple of any alignment, so this loop adds
            // nothing.
            while ((block.Count%(BdAddr.Alignment)) != 0)
                block.Add(0);
            block.Add(Addr.Encode());
            // Modulo 1 is always 0, so this loop and the other alignment-1 loops never add bytes.
            while ((block.Count%(1)) != 0)
                block.Add(0);
            // Type is Byte
            block.Add(AddrType);
            while ((block.Count%(1)) != 0)
                block.Add(0);
            // Type is Byte
            block.Add(Padding);
            // Whether a zero byte goes in before ConIntvMin depends on the length of Addr.Encode()
            // plus the two single bytes. If that total is odd, one pad byte is inserted.
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(ConIntvMin);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(ConIntvMax);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(ConLatency);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(SupervTo);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(CeLenMin);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(CeLenMax);
            return block;
        }

        #endregion
    }

    /// <summary>
    /// Parses a single byte holding the advertising transmit power level and advances offset by 1.
    /// </summary>
    public class GapmDevAdvTxPowerInd
    {
        #region Accessors

        public byte PowerLvl { get; private set; }

        #endregion

        #region Constructors

        public GapmDevAdvTxPowerInd(byte[] data, ref int offset)
        {
            PowerLvl = Utility.ReadUInt8(data, offset++);
        }

        #endregion

        #region Methods

        #endregion
    }

    /// <summary>
    /// Aligns the offset to GapBdaddr.Alignment, then lets GapBdaddr read the device address and
    /// advance offset.
    /// </summary>
    public class GapmDevBdaddrInd
    {
        #region Accessors

        public GapBdaddr Addr { get; private set; }

        #endregion

        #region Constructors

        public GapmDevBdaddrInd(byte[] data, ref int offset)
        {
            offset = (offset + (GapBdaddr.Alignment) - 1) / GapBdaddr.Alignment * GapBdaddr.Alignment;
            Addr = new GapBdaddr(data, ref offset);
        }

        #endregion

        #region Methods

        #endregion
    }

    /// <summary>
    /// This indication carries no payload: the constructor reads nothing and leaves offset
    /// unchanged.
    /// </summary>
    public class GapmDeviceReadyInd
    {
        #region Constructors

        public GapmDeviceReadyInd(byte[] data, ref int offset)
        {
        }

        #endregion
    }

    /// <summary>
    /// Parses three version bytes followed by four 16-bit values, each aligned to two bytes.
    /// </summary>
    public class GapmDevVersionInd
    {
        #region Accessors

        public byte HciVer { get; private set; }

        public byte LmpVer { get; private set; }

        public byte HostVer { get; private set; }

        public UInt16 HciSubver { get; private set; }

        public UInt16 LmpSubver { get; private set; }

        public UInt16 HostSubver { get; private set; }

        public UInt16 ManufName { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Starting at offset 0, this reads bytes 0–2, skips byte 3, reads the four UInt16 values
        /// from 4–5, 6–7, 8–9 and 10–11, and leaves offset at 12.
        /// </summary>
        public GapmDevVersionInd(byte[] data, ref int offset)
        {
            HciVer = Utility.ReadUInt8(data, offset++);
            LmpVer = Utility.ReadUInt8(data, offset++);
            HostVer = Utility.ReadUInt8(data, offset++);
            // Three single bytes leave the offset odd when it started even, so this rounding skips
            // one padding byte before HciSubver.
            offset = (offset + (2) - 1) / 2 * 2;
            HciSubver = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            // Each read adds 2, so once even the offset stays even and the later roundings change
            // nothing. They still guarantee alignment if the field order changes.
            offset = (offset + (2) - 1) / 2 * 2;
            LmpSubver = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = (offset + (2) - 1) / 2 * 2;
            HostSubver = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = (offset + (2) - 1) / 2 * 2;
            ManufName = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }

        #endregion

        #region Methods

        #endregion
    }

    /// <summary>
    /// Encodes two single bytes, the operation code and then the random address type, with no
    /// padding between them.
    /// </summary>
    public class GapmGenRandAddrCmd : IEncodable
    {
        #region Accessors

        public GapmOperationFlags Operation { get; private set; }

        public GapRndAddrType RndType { get; private set; }

        #endregion

        #region Constructors

        public GapmGenRandAddrCmd(GapmOperationFlags operation, GapRndAddrType rndType)
        {
            Operation = operation;
            RndType = rndType;
        }

        #endregion

        #region Methods

        public DataBlock Encode()
        {
            return new DataBlock
                {
                    (byte) Operation,
                    (byte) RndType
                };
        }

        #endregion
    }

    /// <summary>
    /// Encodes only the operation code byte.
    /// </summary>
    public class GapmGenRandNbCmd : IEncodable
    {
        #region Accessors

        public GapmOperationFlags Operation { get; private set; }

        #endregion

        #region Constructors

        public GapmGenRandNbCmd(GapmOperationFlags operation)
        {
            Operation = operation;
        }

        #endregion

        #region Methods

        public DataBlock Encode()
        {
            return new DataBlock
                {
                    (byte) Operation
                };
        }

        #endregion
    }

    /// <summary>
    /// Aligns the offset to RandNb.Alignment, then parses the random number structure, which
    /// advances offset.
    /// </summary>
    public class GapmGenRandNbInd
    {
        #region Accessors

        public RandNb Randnb { get; private set; }

        #endregion

        #region Constructors

        public GapmGenRandNbInd(byte[] data, ref int offset)
        {
            offset = (offset + (RandNb.Alignment) - 1) / RandNb.Alignment * RandNb.Alignment;
            Randnb = new RandNb(data, ref offset);
        }

        #endregion

        #region Methods

        #endregion
    }

    /// <summary>
    /// Encodes only the operation code byte.
    /// </summary>
    public class GapmGetDevInfoCmd : IEncodable
    {
        #region Accessors

        public GapmOperationFlags Operation { get; private set; }

        #endregion

        #region Constructors

        public GapmGetDevInfoCmd(GapmOperationFlags operation)
        {
            Operation = operation;
        }

        #endregion

        #region Methods

        public DataBlock Encode()
        {
            return new DataBlock
                {
                    (byte) Operation
                };
        }

        #endregion
    }

    /// <summary>
    /// Encodes an operation byte, two 16-bit values aligned to 2, and a trailing security-level
    /// byte. With each UInt16 taking two bytes, the layout is op at 0, pad at 1, LePsm at 2–3,
    /// AppTask at 4–5, SecLvl at 6, seven bytes with no trailing padding.
    /// </summary>
    public class GapmLepsmRegisterCmd : IEncodable
    {
        #region Accessors

        public GapmOperationFlags Operation { get; private set; }

        public UInt16 LePsm { get; private set; }

        public UInt16 AppTask { get; private set; }

        public byte SecLvl { get; private set; }

        #endregion

        #region Constructors

        public GapmLepsmRegisterCmd(GapmOperationFlags operation, UInt16 lePsm, UInt16 appTask, byte secLvl)
        {
            Operation = operation;
            LePsm = lePsm;
            AppTask = appTask;
            SecLvl = secLvl;
        }

        #endregion

        #region Methods

        public DataBlock Encode()
        {
            DataBlock block = new DataBlock();
            block.Add((byte) Operation);
            // After the single operation byte the count is 1, so one zero byte is inserted to put
            // LePsm at offset 2.
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(LePsm);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(AppTask);
            while ((block.Count%(1)) != 0)
                block.Add(0);
            // Type is Byte
            block.Add(SecLvl);
            return block;
        }

        #endregion
    }

    /// <summary>
    /// Encodes the operation byte, one zero pad byte, then LePsm at offset 2.
    /// </summary>
    public class GapmLepsmUnregisterCmd : IEncodable
    {
        #region Accessors

        public GapmOperationFlags Operation { get; private set; }

        public UInt16 LePsm { get; private set; }

        #endregion

        #region Constructors

        public GapmLepsmUnregisterCmd(GapmOperationFlags operation, UInt16 lePsm)
        {
            Operation = operation;
            LePsm = lePsm;
        }

        #endregion

        #region Methods

        public DataBlock Encode()
        {
            DataBlock block = new DataBlock();
            block.Add((byte) Operation);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(LePsm);
            return block;
        }

        #endregion
    }

    /// <summary>
    /// Parses four 16-bit data-length limits, rounding the offset to even before each one. If the
    /// offset starts odd, one byte is skipped before the first value.
    /// </summary>
    public class GapmMaxDataLenInd
    {
        #region Accessors

        public UInt16 SupptedMaxTxOctets { get; private set; }

        public UInt16 SupptedMaxTxTime { get; private set; }

        public UInt16 SupptedMaxRxOctets { get; private set; }

        public UInt16 SupptedMaxRxTime { get; private set; }

        #endregion

        #region Constructors

        public GapmMaxDataLenInd(byte[] data, ref int offset)
        {
            offset = (offset + (2) - 1) / 2 * 2;
            // Type is UInt16
            SupptedMaxTxOctets = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = (offset + (2) - 1) / 2 * 2;
            // Type is UInt16
            SupptedMaxTxTime = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = (offset + (2) - 1) / 2 * 2;
            // Type is UInt16
            SupptedMaxRxOctets = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = (offset + (2) - 1) / 2 * 2;
            // Type is UInt16
            SupptedMaxRxTime = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }

        #endregion

        #region Methods

        #endregion
    }

    /// <summary>
    /// Wraps a fixed-size 16-byte array. Parsing requires all 16 bytes to be present, and encoding
    /// zero-fills a shorter array up to 16.
    /// </summary>
    public class GapmOperand : IEncodable
    {
        #region Fields

        /// <summary>
        /// Shared by both the parsing constructor and Encode, so the two always agree on the fixed
        /// size.
        /// </summary>
        public static readonly int ArrayLength = 16;

        #endregion

        #region Accessors

        public static int Alignment
        {
            get { return 1; }
        }

        public Byte[] ArrayInst { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the caller's array reference as is. Its length is not checked until Encode.
        /// </summary>
        public GapmOperand(Byte[] data)
        {
            ArrayInst = data;
        }

        /// <summary>
        /// Copies exactly ArrayLength bytes starting at offset into a new array and advances offset
        /// by that amount.
        /// </summary>
        public GapmOperand(Byte[] data, ref int offset)
        {
            // With alignment 1 this rounding leaves offset unchanged.
            offset = (offset + (1) - 1) / 1 * 1;
            // Throws when fewer than 16 bytes remain. For example, a 20-byte buffer at offset 5
            // has 15 left and is rejected.
            if ((data.Length - offset) < ArrayLength)
                throw new ArgumentOutOfRangeException();
            ArrayInst = new Byte[ArrayLength];
            Array.Copy(data, offset, ArrayInst, 0, ArrayLength);
            offset += ArrayLength;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rejects arrays longer than 16 bytes and pads shorter ones with zeros. A 10-byte array
        /// gains 6 zeros, giving 16 bytes.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock block = new DataBlock();
            if (ArrayInst.Length > ArrayLength)
                throw new ArgumentOutOfRangeException();
            block.Add(ArrayInst);
            for (int i = ArrayInst.Length; i < ArrayLength; i++)
                block.Add(0);
            return block;
        }

        #endregion
    }

    /// <summary>
    /// Parses a peer name report: an aligned address, an address-type byte, a name-length byte,
    /// then an aligned name array.
    /// </summary>
    public class GapmPeerNameInd
    {
        #region Accessors

        public BdAddr Addr { get; private set; }

        public byte AddrType { get; private set; }

        public byte NameLen { get; private set; }

        public GapDevNameArray Name { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// GapDevNameArray parses the name by itself. NameLen is stored as read and is not passed
        /// to it.
        /// </summary>
        public GapmPeerNameInd(byte[] data, ref int offset)
        {
            offset = (offset + (BdAddr.Alignment) - 1) / BdAddr.Alignment * BdAddr.Alignment;
            Addr = new BdAddr(data, ref offset);
            // Type is Byte
            AddrType = Utility.ReadUInt8(data, offset++);
            // Type is Byte
            NameLen = Utility.ReadUInt8(data, offset++);
            // The two single bytes may leave the offset unaligned for the name array, so it is
            // rounded up to GapDevNameArray.Alignment first.
            offset = (offset + (GapDevNameArray.Alignment) - 1) / GapDevNameArray.Alignment * GapDevNameArray.Alignment;
            Name = new GapDevNameArray(data, ref offset);
        }

        #endregion

        #region Methods

        #endregion
    }

    /// <summary>
    /// Parses three consecutive 16-bit values, the profile task id, task number and start handle,
    /// each aligned to two bytes.
    /// </summary>
    public class GapmProfileAddedInd
    {
        #region Accessors

        public UInt16 PrfTaskId { get; private set; }

        public UInt16 PrfTaskNb { get; private set; }

        public UInt16 StartHdl { get; private set; }

        #endregion

        #region Constructors

        public GapmProfileAddedInd(byte[] data, ref int offset)
        {
            offset = (offset + (2) - 1) / 2 * 2;
            // Type is UInt16
            PrfTaskId = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = (offset + (2) - 1) / 2 * 2;
            // Type is UInt16
            PrfTaskNb = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = (offset + (2) - 1) / 2 * 2;
            // Type is UInt16
            StartHdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }

        #endregion

        #region Methods

        #endregion
    }

    /// <summary>
    /// Encodes a request to add a profile task: two single bytes, three 16-bit values, then the
    /// parameter array aligned to its own alignment.
    /// </summary>
    public class GapmProfileTaskAddCmd : IEncodable
    {
        #region Accessors

        public GapmOperationFlags Operation { get; private set; }

        public byte SecLvl { get; private set; }

        public UInt16 PrfTaskId { get; private set; }

        public UInt16 AppTask { get; private set; }

        public UInt16 StartHdl { get; private set; }

        public ParamArray Param { get; private set; }

        #endregion

        #region Constructors

        public GapmProfileTaskAddCmd(GapmOperationFlags operation, byte secLvl, UInt16 prfTaskId, UInt16 appTask,
                                     UInt16 startHdl, ParamArray param)
        {
            Operation = operation;
            SecLvl = secLvl;
            PrfTaskId = prfTaskId;
            AppTask = appTask;
            StartHdl = startHdl;
            Param = param;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The two leading bytes bring the count to 2, so PrfTaskId needs no padding. With each
        /// UInt16 taking two bytes, StartHdl ends at offset 8.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock block = new DataBlock();
            block.Add((byte) Operation);
            while ((block.Count%(1)) != 0)
                block.Add(0);
            // Type is Byte
            block.Add(SecLvl);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(PrfTaskId);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(AppTask);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(StartHdl);
            // Pads with zeros until the count is a multiple of ParamArray.Alignment, so the
            // parameters start where the receiver expects them.
            while ((block.Count%(ParamArray.Alignment)) != 0)
                block.Add(0);
            block.Add(Param.Encode());
            return block;
        }

        #endregion
    }

    /// <summary>
    /// Parses an operation byte, then an address aligned to GapBdaddr.Alignment. With an alignment
    /// of 2 and a start at 0, the byte at 1 is skipped and the address starts at 2.
    /// </summary>
    public class GapmRalAddrInd
    {
        #region Accessors

        public GapmOperationFlags Operation { get; private set; }

        public GapBdaddr Addr { get; private set; }

        #endregion

        #region Constructors

        public GapmRalAddrInd(byte[] data, ref int offset)
        {
            Operation = (GapmOperationFlags) Utility.ReadUInt8(data, offset++);
            offset = (offset + (GapBdaddr.Alignment) - 1) / GapBdaddr.Alignment * GapBdaddr.Alignment;
            Addr = new GapBdaddr(data, ref offset);
        }

        #endregion

        #region Methods

        #endregion
    }

    /// <summary>
    /// Encodes the operation byte, the device count Nb as given, then the device array after
    /// padding to its alignment. Nb is not checked against the array contents.
    /// </summary>
    public class GapmRalMgtCmd : IEncodable
    {
        #region Accessors

        public GapmOperationFlags Operation { get; private set; }

        public byte Nb { get; private set; }

        public GapRalDevInfoArray Devices { get; private set; }

        #endregion

        #region Constructors

        public GapmRalMgtCmd(GapmOperationFlags operation, byte nb, GapRalDevInfoArray devices)
        {
            Operation = operation;
            Nb = nb;
            Devices = devices;
        }

        #endregion

        #region Methods

        public DataBlock Encode()
        {
            DataBlock block = new DataBlock();
            block.Add((byte) Operation);
            while ((block.Count%(1)) != 0)
                block.Add(0);
            // Type is Byte
            block.Add(Nb);
            while ((block.Count%(GapRalDevInfoArray.Alignment)) != 0)
                block.Add(0);
            block.Add(Devices.Encode());
            return block;
        }

        #endregion
    }

    /// <summary>
    /// Parses a single size byte and advances offset by 1.
    /// </summary>
    public class GapmRalSizeInd
    {
        #region Accessors

        public byte Size { get; private set; }

        #endregion

        #region Constructors

        public GapmRalSizeInd(byte[] data, ref int offset)
        {
            Size = Utility.ReadUInt8(data, offset++);
        }

        #endregion

        #region Methods

        #endregion
    }

    /// <summary>
    /// Encodes only the operation code byte.
    /// </summary>
    public class GapmResetCmd : IEncodable
    {
        #region Accessors

        public GapmOperationFlags Operation { get; private set; }

        #endregion

        #region Constructors

        public GapmResetCmd(GapmOperationFlags operation)
        {
            Operation = operation;
        }

        #endregion

        #region Methods

        public DataBlock Encode()
        {
            return new DataBlock
                {
                    (byte) Operation
                };
        }

        #endregion
    }

    /// <summary>
    /// Encodes the operation byte, the key count, an address padded to BdAddr.Alignment, then the
    /// key array padded to GapSecKeyArray.Alignment. NbKey is written as supplied.
    /// </summary>
    public class GapmResolvAddrCmd : IEncodable
    {
        #region Accessors

        public GapmOperationFlags Operation { get; private set; }

        public byte NbKey { get; private set; }

        public BdAddr Addr { get; private set; }

        public GapSecKeyArray Irk { get; private set; }

        #endregion

        #region Constructors

        public GapmResolvAddrCmd(GapmOperationFlags operation, byte nbKey, BdAddr addr, GapSecKeyArray irk)
        {
            Operation = operation;
            NbKey = nbKey;
            Addr = addr;
            Irk = irk;
        }

        #endregion

        #region Methods

        public DataBlock Encode()
        {
            DataBlock block = new DataBlock();
            block.Add((byte) Operation);
            while ((block.Count%(1)) != 0)
                block.Add(0);
            // Type is Byte
            block.Add(NbKey);
            while ((block.Count%(BdAddr.Alignment)) != 0)
                block.Add(0);
            block.Add(Addr.Encode());
            while ((block.Count%(GapSecKeyArray.Alignment)) != 0)
                block.Add(0);
            block.Add(Irk.Encode());
            return block;
        }

        #endregion
    }

    /// <summary>
    /// Encodes the operation byte, then pads to LeChnlMap.Alignment before the channel map's own
    /// encoding.
    /// </summary>
    public class GapmSetChannelMapCmd : IEncodable
    {
        #region Accessors

        public GapmOperationFlags Operation { get; private set; }

        public LeChnlMap Chmap { get; private set; }

        #endregion

        #region Constructors

        public GapmSetChannelMapCmd(GapmOperationFlags operation, LeChnlMap chmap)
        {
            Operation = operation;
            Chmap = chmap;
        }

        #endregion

        #region Methods

        public DataBlock Encode()
        {
            DataBlock block = new DataBlock();
            block.Add((byte) Operation);
            while ((block.Count%(LeChnlMap.Alignment)) != 0)
                block.Add(0);
            block.Add(Chmap.Encode());
            return block;
        }

        #endregion
    }

    /// <summary>
    /// Encodes the full device configuration as one block. The field order and the padding before
    /// each field must match what the receiver expects, so reordering these properties in Encode
    /// changes the wire layout.
    /// </summary>
    public class GapmSetDevConfigCmd : IEncodable
    {
        #region Accessors

        public GapmOperationFlags Operation { get; private set; }

        public GapRole Role { get; private set; }

        public UInt16 RenewDur { get; private set; }

        public BdAddr Addr { get; private set; }

        public GapSecKey Irk { get; private set; }

        public GapmAddrType AddrType { get; private set; }

        public GapmPairingMode PairingMode { get; private set; }

        public UInt16 GapStartHdl { get; private set; }

        public UInt16 GattStartHdl { get; private set; }

        public GapmAttCfgFlag AttCfg { get; private set; }

        public UInt16 SuggMaxTxOctets { get; private set; }

        public UInt16 SuggMaxTxTime { get; private set; }

        public UInt16 MaxMtu { get; private set; }

        public UInt16 MaxMps { get; private set; }

        public byte MaxNbLecb { get; private set; }

        public GapmAudioCfgFlag AudioCfg { get; private set; }

        public GapRate TxPrefRates { get; private set; }

        public GapRate RxPrefRates { get; private set; }

        #endregion

        #region Constructors

        public GapmSetDevConfigCmd(GapmOperationFlags operation, GapRole role, UInt16 renewDur, BdAddr addr,
            GapSecKey irk, GapmAddrType addrType, GapmPairingMode pairingMode, UInt16 gapStartHdl, UInt16 gattStartHdl,
            GapmAttCfgFlag attCfg, UInt16 suggMaxTxOctets, UInt16 suggMaxTxTime, UInt16 maxMtu, UInt16 maxMps,
            byte maxNbLecb, GapmAudioCfgFlag audioCfg, GapRate txPrefRates, GapRate rxPrefRates)
        {
            Operation = operation;
            Role = role;
            RenewDur = renewDur;
            Addr = addr;
            Irk = irk;
            AddrType = addrType;
            PairingMode = pairingMode;
            GapStartHdl = gapStartHdl;
            GattStartHdl = gattStartHdl;
            AttCfg = attCfg;
            SuggMaxTxOctets = suggMaxTxOctets;
            SuggMaxTxTime = suggMaxTxTime;
            MaxMtu = maxMtu;
            MaxMps = maxMps;
            MaxNbLecb = maxNbLecb;
            AudioCfg = audioCfg;
            TxPrefRates = txPrefRates;
            RxPrefRates = rxPrefRates;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Addr, Irk, AttCfg and AudioCfg are nested encoders and must be non-null. The enum and
        /// byte fields are cast to single bytes.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock block = new DataBlock();
            block.Add((byte) Operation);
            block.Add((byte) Role);
            // Operation and Role fill two bytes, so no zero is added before RenewDur.
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(RenewDur);
            while ((block.Count%(BdAddr.Alignment)) != 0)
                block.Add(0);
            block.Add(Addr.Encode());
            while ((block.Count%(GapSecKey.Alignment)) != 0)
                block.Add(0);
            block.Add(Irk.Encode());
            // Single-byte enum fields need no alignment, so they follow the key directly.
            block.Add((byte) AddrType);
            block.Add((byte) PairingMode);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(GapStartHdl);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(GattStartHdl);
            // AttCfg has alignment 2, so a zero byte is inserted here if the two preceding bytes
            // left the count odd.
            while ((block.Count%(GapmAttCfgFlag.Alignment)) != 0)
                block.Add(0);
            block.Add(AttCfg.Encode());
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(SuggMaxTxOctets);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(SuggMaxTxTime);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(MaxMtu);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(MaxMps);
            while ((block.Count%(1)) != 0)
                block.Add(0);
            // Type is Byte
            block.Add(MaxNbLecb);
            // The byte-sized MaxNbLecb follows an even count, so the count is odd here and one
            // zero byte is inserted before the two-byte AudioCfg.
            while ((block.Count%(GapmAudioCfgFlag.Alignment)) != 0)
                block.Add(0);
            block.Add(AudioCfg.Encode());
            // The two rate bytes end the block with no trailing padding.
            block.Add((byte) TxPrefRates);
            block.Add((byte) RxPrefRates);
            return block;
        }

        #endregion
    }

    /// <summary>
    /// Encodes the operation byte, pads to GapSecKey.Alignment, then appends the key's encoding.
    /// </summary>
    public class GapmSetIrkCmd : IEncodable
    {
        #region Accessors

        public GapmOperationFlags Operation { get; private set; }

        public GapSecKey Irk { get; private set; }

        #endregion

        #region Constructors

        public GapmSetIrkCmd(GapmOperationFlags operation, GapSecKey irk)
        {
            Operation = operation;
            Irk = irk;
        }

        #endregion

        #region Methods

        public DataBlock Encode()
        {
            DataBlock block = new DataBlock();
            block.Add((byte) Operation);
            while ((block.Count%(GapSecKey.Alignment)) != 0)
                block.Add(0);
            block.Add(Irk.Encode());
            return block;
        }

        #endregion
    }

    /// <summary>
    /// Encodes the advertising start command. It writes the operation header, two intervals, the
    /// channel map byte and the advertising data block. With the header at 4 bytes, each UInt16
    /// taking two bytes and data at 69, the total is 4+2+2+1+69 = 78.
    /// </summary>
    public class GapmStartAdvertiseCmd : IEncodable
    {
        #region Accessors

        public GapmAirOperation Operation { get; private set; }

        public UInt16 IntvMin { get; private set; }

        public UInt16 IntvMax { get; private set; }

        public AdvChannelMap ChannelMap { get; private set; }

        public GapmAdvInfo Data { get; private set; }

        #endregion

        #region Constructors

        public GapmStartAdvertiseCmd(GapmAirOperation operation, UInt16 intvMin, UInt16 intvMax,
            AdvChannelMap channelMap, GapmAdvInfo data)
        {
            Operation = operation;
            IntvMin = intvMin;
            IntvMax = intvMax;
            ChannelMap = channelMap;
            Data = data;
        }

        #endregion

        #region Methods

        public DataBlock Encode()
        {
            DataBlock block = new DataBlock();
            // The block is empty, so no bytes are added before the header.
            while ((block.Count%(GapmAirOperation.Alignment)) != 0)
                block.Add(0);
            block.Add(Operation.Encode());
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(IntvMin);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(IntvMax);
            block.Add((byte) ChannelMap);
            // GapmAdvInfo.Alignment is 1, so the data block follows the channel map byte directly.
            while ((block.Count%(GapmAdvInfo.Alignment)) != 0)
                block.Add(0);
            block.Add(Data.Encode());
            return block;
        }

        #endregion
    }

    /// <summary>
    /// Encodes the connection start command: the operation header, scan interval and window, six
    /// connection parameters aligned to 2, a peer count byte, then the peer array aligned to its
    /// own alignment.
    /// </summary>
    public class GapmStartConnectionCmd : IEncodable
    {
        #region Accessors

        public GapmAirOperation Operation { get; private set; }

        public UInt16 ScanInterval { get; private set; }

        public UInt16 ScanWindow { get; private set; }

        public UInt16 ConIntvMin { get; private set; }

        public UInt16 ConIntvMax { get; private set; }

        public UInt16 ConLatency { get; private set; }

        public UInt16 SupervTo { get; private set; }

        public UInt16 CeLenMin { get; private set; }

        public UInt16 CeLenMax { get; private set; }

        public byte NbPeers { get; private set; }

        public GapBdaddrArray Peers { get; private set; }

        #endregion

        #region Constructors

        public GapmStartConnectionCmd(GapmAirOperation operation, UInt16 scanInterval, UInt16 scanWindow,
            UInt16 conIntvMin, UInt16 conIntvMax, UInt16 conLatency, UInt16 supervTo, UInt16 ceLenMin, UInt16 ceLenMax,
            byte nbPeers, GapBdaddrArray peers)
        {
            Operation = operation;
            ScanInterval = scanInterval;
            ScanWindow = scanWindow;
            ConIntvMin = conIntvMin;
            ConIntvMax = conIntvMax;
            ConLatency = conLatency;
            SupervTo = supervTo;
            CeLenMin = ceLenMin;
            CeLenMax = ceLenMax;
            NbPeers = nbPeers;
            Peers = peers;
        }

        #endregion

        #region Methods

        public DataBlock Encode()
        {
            DataBlock block = new DataBlock();
            while ((block.Count%(GapmAirOperation.Alignment)) != 0)
                block.Add(0);
            block.Add(Operation.Encode());
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(ScanInterval);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(ScanWindow);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(ConIntvMin);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(ConIntvMax);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(ConLatency);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(SupervTo);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(CeLenMin);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(CeLenMax);
            // After the 16-bit fields the count is even, and modulo 1 adds nothing, so NbPeers
            // directly follows CeLenMax.
            while ((block.Count%(1)) != 0)
                block.Add(0);
            // Type is Byte
            block.Add(NbPeers);
            // The count is odd after NbPeers, so a zero is inserted when GapBdaddrArray.Alignment
            // is greater than 1.
            while ((block.Count%(GapBdaddrArray.Alignment)) != 0)
                block.Add(0);
            block.Add(Peers.Encode());
            return block;
        }

        #endregion
    }

    /// <summary>
    /// Encodes the scan start command: the operation header, interval and window, then three
    /// single-byte enums. With the 4-byte header and each UInt16 taking two bytes, this gives 11
    /// bytes with no trailing padding.
    /// </summary>
    public class GapmStartScanCmd : IEncodable
    {
        #region Accessors

        public GapmAirOperation Operation { get; private set; }

        public UInt16 Interval { get; private set; }

        public UInt16 Window { get; private set; }

        public GapScanMode Mode { get; private set; }

        public ScanFilterPolicy FiltPolicy { get; private set; }

        public ScanDupFilterPolicy FilterDuplic { get; private set; }

        #endregion

        #region Constructors

        public GapmStartScanCmd(GapmAirOperation operation, UInt16 interval, UInt16 window, GapScanMode mode,
            ScanFilterPolicy filtPolicy, ScanDupFilterPolicy filterDuplic)
        {
            Operation = operation;
            Interval = interval;
            Window = window;
            Mode = mode;
            FiltPolicy = filtPolicy;
            FilterDuplic = filterDuplic;
        }

        #endregion

        #region Methods

        public DataBlock Encode()
        {
            DataBlock block = new DataBlock();
            while ((block.Count%(GapmAirOperation.Alignment)) != 0)
                block.Add(0);
            block.Add(Operation.Encode());
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(Interval);
            while ((block.Count%(2)) != 0)
                block.Add(0);
            // Type is UInt16
            block.Add(Window);
            block.Add((byte) Mode);
            block.Add((byte) FiltPolicy);
            block.Add((byte) FilterDuplic);
            return block;
        }

        #endregion
    }

    /// <summary>
    /// Parses two 16-bit suggested default data-length values, rounding the offset to even before
    /// each read and advancing it by 2 after.
    /// </summary>
    public class GapmSuggDfltDataLenInd
    {
        #region Accessors

        public UInt16 SuggtedMaxTxOctets { get; private set; }

        public UInt16 SuggtedMaxTxTime { get; private set; }

        #endregion

        #region Constructors

        public GapmSuggDfltDataLenInd(byte[] data, ref int offset)
        {
            offset = (offset + (2) - 1) / 2 * 2;
            // Type is UInt16
            SuggtedMaxTxOctets = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = (offset + (2) - 1) / 2 * 2;
            // Type is UInt16
            SuggtedMaxTxTime = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }

        #endregion

        #region Methods

        #endregion
    }

    #endregion
}
