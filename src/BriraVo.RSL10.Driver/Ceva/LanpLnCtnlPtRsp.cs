//------------------------------------------------------------------------------
// This file is auto-generated, do not modify manually.
//------------------------------------------------------------------------------
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Location and Navigation control point response: request op code, result code, then a value
    /// whose start is aligned to LanpCtnlPtRspVal.Alignment.
    /// </summary>
    public class LanpLnCtnlPtRsp : IEncodable
    {
        /// <summary>
        /// LN Control Point Response value alignment.
        /// </summary>
        public static int Alignment
        {
            get
            {
                // Both byte fields need alignment 1, so this equals LanpCtnlPtRspVal.Alignment
                // whenever that is 1 or more.
                return Math.Max(Math.Max(Math.Max(1, LanpCtnlPtRspVal.Alignment), 1), 1);
            }
        }

        /// <summary>
        /// Op Code (from Request) whose execution generated this response.
        /// </summary>
        public byte ReqOpCode { get; private set; }

        /// <summary>
        /// Response value. 
        /// </summary>
        public byte RespValue { get; private set; }

        /// <summary>
        /// Optional field indicating further value depending on op codes. 
        /// </summary>
        public LanpCtnlPtRspVal Value { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LanpLnCtnlPtRsp"/>.
        /// </summary>
        public LanpLnCtnlPtRsp(byte reqOpCode, byte respValue, LanpCtnlPtRspVal value)
        {
            ReqOpCode = reqOpCode;
            RespValue = respValue;
            Value = value;
        }

        /// <summary>
        /// Constructs a new <see cref="LanpLnCtnlPtRsp"/> from the provided buffer.
        /// </summary>
        public LanpLnCtnlPtRsp(byte[] data, ref int offset)
        {
            // The two single-byte fields need no alignment and always occupy offsets 0 and 1
            // relative to the start.
            ReqOpCode = Utility.ReadUInt8(data, offset); offset += 1;
            RespValue = Utility.ReadUInt8(data, offset); offset += 1;
            // Rounds offset up to the value's alignment with integer division; with an alignment
            // of 4, offset 2 becomes ((2 + 3) / 4) * 4 = 4, so bytes 2 and 3 are skipped as
            // padding.
            offset = ((offset + LanpCtnlPtRspVal.Alignment - 1) / LanpCtnlPtRspVal.Alignment) * LanpCtnlPtRspVal.Alignment; Value = new LanpCtnlPtRspVal(data, ref offset);
        }

        /// <summary>
        /// Encodes <see cref="LanpLnCtnlPtRsp"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            // Any count modulo 1 is zero, so the byte fields get no padding. The value is preceded
            // by zeros up to its alignment, and the whole block is padded to Alignment so it can
            // sit inside a larger aligned structure.
            DataBlock d = new DataBlock();
            while ((d.Count % 1) != 0) d.Add((byte)0); d.Add(ReqOpCode);
            while ((d.Count % 1) != 0) d.Add((byte)0); d.Add(RespValue);
            while ((d.Count % LanpCtnlPtRspVal.Alignment) != 0) d.Add((byte)0); d.Add(Value.Encode());
            while ((d.Count % Alignment) != 0) d.Add((byte)0);
            return d;
        }
    }

    /// <summary>
    /// Location and Speed value. Field widths and order must match the decoder and encoder below
    /// byte for byte, because the offsets depend on them.
    /// </summary>
    public class LanpLocSpeed : IEncodable
    {
        /// <summary>
        /// Location and speed value alignment.
        /// </summary>
        public static int Alignment
        {
            get
            {
                // The widest plain field is 4 bytes, so this is 4 unless PrfDateTime.Alignment is
                // larger.
                return Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(1, 2), 2), 4), 4), 4), 4), 2), 1), PrfDateTime.Alignment);
            }
        }

        /// <summary>
        /// Flags for data field presence inside Location and Speed value; @see LANP_FLAGS.
        /// </summary>
        public ushort Flags { get; private set; }

        /// <summary>
        /// Instantaneous Speed. Resolution is in meter/s
        /// </summary>
        public ushort InstSpeed { get; private set; }

        /// <summary>
        /// Total Distance. Resolution is in meter
        /// </summary>
        public uint TotalDist { get; private set; }

        /// <summary>
        /// Latitude. Resolution is in Degree
        /// </summary>
        public int Latitude { get; private set; }

        /// <summary>
        /// Longitude. Resolution is in Degree
        /// </summary>
        public int Longitude { get; private set; }

        /// <summary>
        /// Elevation. Resolution is in meter
        /// </summary>
        public int Elevation { get; private set; }

        /// <summary>
        /// Heading. Resolution is in Degree
        /// </summary>
        public ushort Heading { get; private set; }

        /// <summary>
        /// Rolling time. Resolution is in 1/n&#186; second
        /// </summary>
        public byte RollingTime { get; private set; }

        /// <summary>
        /// UTC Time
        /// </summary>
        public PrfDateTime DateTime { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LanpLocSpeed"/>.
        /// </summary>
        public LanpLocSpeed(ushort flags, ushort instSpeed, uint totalDist, int latitude, int longitude, int elevation, ushort heading, byte rollingTime, PrfDateTime dateTime)
        {
            Flags = flags;
            InstSpeed = instSpeed;
            TotalDist = totalDist;
            Latitude = latitude;
            Longitude = longitude;
            Elevation = elevation;
            Heading = heading;
            RollingTime = rollingTime;
            DateTime = dateTime;
        }

        /// <summary>
        /// Constructs a new <see cref="LanpLocSpeed"/> from the provided buffer.
        /// </summary>
        public LanpLocSpeed(byte[] data, ref int offset)
        {
            // Each field is first rounded up to its own size and then read little-endian. From
            // offset 0 the layout is Flags 0-1, InstSpeed 2-3, TotalDist 4-7, Latitude 8-11,
            // Longitude 12-15, Elevation 16-19 and Heading 20-21, with no gaps.
            offset = ((offset + 2 - 1) / 2) * 2; Flags = Utility.ReadUInt16LittleEndian(data, offset); offset += 2;
            offset = ((offset + 2 - 1) / 2) * 2; InstSpeed = Utility.ReadUInt16LittleEndian(data, offset); offset += 2;
            offset = ((offset + 4 - 1) / 4) * 4; TotalDist = Utility.ReadUInt32LittleEndian(data, offset); offset += 4;
            offset = ((offset + 4 - 1) / 4) * 4; Latitude = Utility.ReadInt32LittleEndian(data, offset); offset += 4;
            offset = ((offset + 4 - 1) / 4) * 4; Longitude = Utility.ReadInt32LittleEndian(data, offset); offset += 4;
            offset = ((offset + 4 - 1) / 4) * 4; Elevation = Utility.ReadInt32LittleEndian(data, offset); offset += 4;
            offset = ((offset + 2 - 1) / 2) * 2; Heading = Utility.ReadUInt16LittleEndian(data, offset); offset += 2;
            // RollingTime is a single byte, read at 22 without alignment, so the next offset is
            // 23.
            RollingTime = Utility.ReadUInt8(data, offset); offset += 1;
            // DateTime starts at 23 rounded up to PrfDateTime.Alignment; an alignment of 2 would
            // put it at 24.
            offset = ((offset + PrfDateTime.Alignment - 1) / PrfDateTime.Alignment) * PrfDateTime.Alignment; DateTime = new PrfDateTime(data, ref offset);
        }

        /// <summary>
        /// Encodes <see cref="LanpLocSpeed"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            // Mirrors the decoder's layout: zero padding before each field up to its alignment,
            // then trailing zeros so the block length is a multiple of Alignment, which is at
            // least 4.
            DataBlock d = new DataBlock();
            while ((d.Count % 2) != 0) d.Add((byte)0); d.Add(Flags);
            while ((d.Count % 2) != 0) d.Add((byte)0); d.Add(InstSpeed);
            while ((d.Count % 4) != 0) d.Add((byte)0); d.Add(TotalDist);
            while ((d.Count % 4) != 0) d.Add((byte)0); d.Add(Latitude);
            while ((d.Count % 4) != 0) d.Add((byte)0); d.Add(Longitude);
            while ((d.Count % 4) != 0) d.Add((byte)0); d.Add(Elevation);
            while ((d.Count % 2) != 0) d.Add((byte)0); d.Add(Heading);
            while ((d.Count % 1) != 0) d.Add((byte)0); d.Add(RollingTime);
            while ((d.Count % PrfDateTime.Alignment) != 0) d.Add((byte)0); d.Add(DateTime.Encode());
            while ((d.Count % Alignment) != 0) d.Add((byte)0);
            return d;
        }
    }

    /// <summary>
    /// Navigation value; its layout follows the same alignment rules as LanpLocSpeed.
    /// </summary>
    public class LanpNavigation : IEncodable
    {
        /// <summary>
        /// Navigation value alignment.
        /// </summary>
        public static int Alignment
        {
            get
            {
                // The widest plain field is 4 bytes, so this is at least 4.
                return Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(1, 2), 2), 2), 4), 4), PrfDateTime.Alignment);
            }
        }

        /// <summary>
        /// Flags for data field presence inside Navigation value; @see LANP_FLAGS.
        /// </summary>
        public ushort Flags { get; private set; }

        /// <summary>
        /// Bearing to the next waypoint. Resolution is in Degree
        /// </summary>
        public ushort Bearing { get; private set; }

        /// <summary>
        /// Heading to the next waypoint. Resolution is in Degree
        /// </summary>
        public ushort Heading { get; private set; }

        /// <summary>
        /// remaining distance to the next waypoint. Resolution is in meter
        /// </summary>
        public uint RemainingDistance { get; private set; }

        /// <summary>
        /// remaining vertical distance to the next waypoint. Resolution is in meter
        /// </summary>
        public uint RemainingVerDistance { get; private set; }

        /// <summary>
        /// Estimated Time of Arrival at the next waypoint
        /// </summary>
        public PrfDateTime EstimatedArrivalTime { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LanpNavigation"/>.
        /// </summary>
        public LanpNavigation(ushort flags, ushort bearing, ushort heading, uint remainingDistance, uint remainingVerDistance, PrfDateTime estimatedArrivalTime)
        {
            Flags = flags;
            Bearing = bearing;
            Heading = heading;
            RemainingDistance = remainingDistance;
            RemainingVerDistance = remainingVerDistance;
            EstimatedArrivalTime = estimatedArrivalTime;
        }

        /// <summary>
        /// Constructs a new <see cref="LanpNavigation"/> from the provided buffer.
        /// </summary>
        public LanpNavigation(byte[] data, ref int offset)
        {
            // From offset 0, Flags, Bearing and Heading occupy 0-1, 2-3 and 4-5 with no padding.
            offset = ((offset + 2 - 1) / 2) * 2; Flags = Utility.ReadUInt16LittleEndian(data, offset); offset += 2;
            offset = ((offset + 2 - 1) / 2) * 2; Bearing = Utility.ReadUInt16LittleEndian(data, offset); offset += 2;
            offset = ((offset + 2 - 1) / 2) * 2; Heading = Utility.ReadUInt16LittleEndian(data, offset); offset += 2;
            // Offset 6 is rounded up to 8, so bytes 6 and 7 are padding. RemainingDistance is read
            // from 8-11 and RemainingVerDistance from 12-15.
            offset = ((offset + 4 - 1) / 4) * 4; RemainingDistance = Utility.ReadUInt32LittleEndian(data, offset); offset += 4;
            offset = ((offset + 4 - 1) / 4) * 4; RemainingVerDistance = Utility.ReadUInt32LittleEndian(data, offset); offset += 4;
            offset = ((offset + PrfDateTime.Alignment - 1) / PrfDateTime.Alignment) * PrfDateTime.Alignment; EstimatedArrivalTime = new PrfDateTime(data, ref offset);
        }

        /// <summary>
        /// Encodes <see cref="LanpNavigation"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            // Produces the same 2-byte gap after Heading as the decoder skips, so both sides agree
            // on 8 as the start of RemainingDistance.
            DataBlock d = new DataBlock();
            while ((d.Count % 2) != 0) d.Add((byte)0); d.Add(Flags);
            while ((d.Count % 2) != 0) d.Add((byte)0); d.Add(Bearing);
            while ((d.Count % 2) != 0) d.Add((byte)0); d.Add(Heading);
            while ((d.Count % 4) != 0) d.Add((byte)0); d.Add(RemainingDistance);
            while ((d.Count % 4) != 0) d.Add((byte)0); d.Add(RemainingVerDistance);
            while ((d.Count % PrfDateTime.Alignment) != 0) d.Add((byte)0); d.Add(EstimatedArrivalTime.Encode());
            while ((d.Count % Alignment) != 0) d.Add((byte)0);
            return d;
        }
    }

    /// <summary>
    /// Position Quality value.
    /// </summary>
    public class LanpPosq : IEncodable
    {
        /// <summary>
        /// Position Quality value alignment.
        /// </summary>
        public static int Alignment
        {
            get
            {
                // The widest field is a 4-byte uint, so the alignment is 4.
                return Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(1, 2), 2), 4), 4), 1), 1), 1), 1);
            }
        }

        /// <summary>
        /// Flags for data field presence inside Position Quality value; @see LANP_FLAGS.
        /// </summary>
        public ushort Flags { get; private set; }

        /// <summary>
        /// Time To First Fix. Resolution is in second (maximum value is 300s)
        /// </summary>
        public ushort TimeFirstFix { get; private set; }

        /// <summary>
        /// Estimated Horizontal Position Error. Resolution is in meter
        /// </summary>
        public uint Ehpe { get; private set; }

        /// <summary>
        /// Estimated Vertical Position Error. Resolution is in meter
        /// </summary>
        public uint Evpe { get; private set; }

        /// <summary>
        /// Number of beacons used in position computation
        /// </summary>
        public byte NBeaconsSolution { get; private set; }

        /// <summary>
        /// Number of beacons in view available for position computation
        /// </summary>
        public byte NBeaconsView { get; private set; }

        /// <summary>
        /// Horizontal Dilution Of Precision
        /// </summary>
        public byte Hdop { get; private set; }

        /// <summary>
        /// Vertical Dilution Of Precision
        /// </summary>
        public byte Vdop { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LanpPosq"/>.
        /// </summary>
        public LanpPosq(ushort flags, ushort timeFirstFix, uint ehpe, uint evpe, byte nBeaconsSolution, byte nBeaconsView, byte hdop, byte vdop)
        {
            Flags = flags;
            TimeFirstFix = timeFirstFix;
            Ehpe = ehpe;
            Evpe = evpe;
            NBeaconsSolution = nBeaconsSolution;
            NBeaconsView = nBeaconsView;
            Hdop = hdop;
            Vdop = vdop;
        }

        /// <summary>
        /// Constructs a new <see cref="LanpPosq"/> from the provided buffer.
        /// </summary>
        public LanpPosq(byte[] data, ref int offset)
        {
            // The layout is Flags 0-1, TimeFirstFix 2-3, Ehpe 4-7, Evpe 8-11 and then four single
            // bytes at 12-15, for 16 bytes in total with no padding.
            offset = ((offset + 2 - 1) / 2) * 2; Flags = Utility.ReadUInt16LittleEndian(data, offset); offset += 2;
            offset = ((offset + 2 - 1) / 2) * 2; TimeFirstFix = Utility.ReadUInt16LittleEndian(data, offset); offset += 2;
            offset = ((offset + 4 - 1) / 4) * 4; Ehpe = Utility.ReadUInt32LittleEndian(data, offset); offset += 4;
            offset = ((offset + 4 - 1) / 4) * 4; Evpe = Utility.ReadUInt32LittleEndian(data, offset); offset += 4;
            // The four byte fields need no alignment and are read in order with no gaps.
            NBeaconsSolution = Utility.ReadUInt8(data, offset); offset += 1;
            NBeaconsView = Utility.ReadUInt8(data, offset); offset += 1;
            Hdop = Utility.ReadUInt8(data, offset); offset += 1;
            Vdop = Utility.ReadUInt8(data, offset); offset += 1;
        }

        /// <summary>
        /// Encodes <see cref="LanpPosq"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            // The content is 16 bytes, a multiple of 4, so the trailing padding loop adds nothing
            // from an empty block.
            DataBlock d = new DataBlock();
            while ((d.Count % 2) != 0) d.Add((byte)0); d.Add(Flags);
            while ((d.Count % 2) != 0) d.Add((byte)0); d.Add(TimeFirstFix);
            while ((d.Count % 4) != 0) d.Add((byte)0); d.Add(Ehpe);
            while ((d.Count % 4) != 0) d.Add((byte)0); d.Add(Evpe);
            while ((d.Count % 1) != 0) d.Add((byte)0); d.Add(NBeaconsSolution);
            while ((d.Count % 1) != 0) d.Add((byte)0); d.Add(NBeaconsView);
            while ((d.Count % 1) != 0) d.Add((byte)0); d.Add(Hdop);
            while ((d.Count % 1) != 0) d.Add((byte)0); d.Add(Vdop);
            while ((d.Count % Alignment) != 0) d.Add((byte)0);
            return d;
        }
    }

    /// <summary>
    /// Route name: a length byte followed by a ByteArray that starts at ByteArray.Alignment.
    /// </summary>
    public class LanpRouteName : IEncodable
    {
        /// <summary>
        /// Route name alignment.
        /// </summary>
        public static int Alignment
        {
            get
            {
                // The length byte needs 1, so this equals ByteArray.Alignment whenever that is 1
                // or more.
                return Math.Max(Math.Max(1, 1), ByteArray.Alignment);
            }
        }

        /// <summary>
        /// Name length. Possible values:
        /// - 0: Unknown name
        /// - Otherwise: Length of the route name
        /// </summary>
        public byte Length { get; private set; }

        /// <summary>
        /// Route name. 
        /// </summary>
        public ByteArray Name { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LanpRouteName"/>.
        /// </summary>
        public LanpRouteName(byte length, ByteArray name)
        {
            Length = length;
            Name = name;
        }

        /// <summary>
        /// Constructs a new <see cref="LanpRouteName"/> from the provided buffer.
        /// </summary>
        public LanpRouteName(byte[] data, ref int offset)
        {
            // Length is read as stored and is not checked against the size of Name.
            Length = Utility.ReadUInt8(data, offset); offset += 1;
            // Offset 1 is rounded up to ByteArray.Alignment before Name is read; with an alignment
            // of 1 the name starts directly after the length byte.
            offset = ((offset + ByteArray.Alignment - 1) / ByteArray.Alignment) * ByteArray.Alignment; Name = new ByteArray(data, ref offset);
        }

        /// <summary>
        /// Encodes <see cref="LanpRouteName"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            // Writes the length byte, then pads with zeros up to ByteArray.Alignment before Name,
            // then pads the total to Alignment.
            DataBlock d = new DataBlock();
            while ((d.Count % 1) != 0) d.Add((byte)0); d.Add(Length);
            while ((d.Count % ByteArray.Alignment) != 0) d.Add((byte)0); d.Add(Name.Encode());
            while ((d.Count % Alignment) != 0) d.Add((byte)0);
            return d;
        }
    }

    /// <summary>
    /// Notification configuration indication, decode only.
    /// </summary>
    public class LansCfgNtfindInd
    {
        /// <summary>
        /// Connection index
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>
        /// Characteristic code (@see enum LANP_CODE)
        /// </summary>
        public byte CharCode { get; private set; }

        /// <summary>
        /// Notification Configuration (0x01 - Notification enabled)
        /// </summary>
        public ushort NtfCfg { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LansCfgNtfindInd"/> from the provided buffer.
        /// </summary>
        public LansCfgNtfindInd(byte[] data, ref int offset)
        {
            Conidx = Utility.ReadUInt8(data, offset); offset += 1;
            CharCode = Utility.ReadUInt8(data, offset); offset += 1;
            // Offset 2 is already even, so NtfCfg is read from bytes 2-3 with no padding.
            offset = ((offset + 2 - 1) / 2) * 2; NtfCfg = Utility.ReadUInt16LittleEndian(data, offset); offset += 2;
        }
    }

    /// <summary>
    /// Completion event of three single bytes with no padding, 3 bytes in total.
    /// </summary>
    public class LansCmpEvt : IEncodable
    {
        /// <summary>
        /// Connection index; 0xFF for legacy.
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>
        /// Performed operation (@see enum LANS_OPERATION).
        /// </summary>
        public byte Operation { get; private set; }

        /// <summary>
        /// Completion status (@see enum LANS_STATUS).
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LansCmpEvt"/>.
        /// </summary>
        public LansCmpEvt(byte conidx, byte operation, byte status)
        {
            Conidx = conidx;
            Operation = operation;
            Status = status;
        }

        /// <summary>
        /// Encodes <see cref="LansCmpEvt"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            // No trailing alignment step, so the block is exactly 3 bytes.
            DataBlock d = new DataBlock();
            while ((d.Count % 1) != 0) d.Add((byte)0); d.Add(Conidx);
            while ((d.Count % 1) != 0) d.Add((byte)0); d.Add(Operation);
            while ((d.Count % 1) != 0) d.Add((byte)0); d.Add(Status);
            return d;
        }
    }

    /// <summary>
    /// Database configuration for the LN server.
    /// </summary>
    public class LansDbCfg : IEncodable
    {
        /// <summary>
        /// LN Supported Features (LANP_FEAT)
        /// </summary>
        public uint LnFeature { get; private set; }

        /// <summary>
        /// Profile configuration (0x01 - LN setting service support enabled)
        /// </summary>
        public byte PrflConfig { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LansDbCfg"/>.
        /// </summary>
        public LansDbCfg(uint lnFeature, byte prflConfig)
        {
            LnFeature = lnFeature;
            PrflConfig = prflConfig;
        }

        /// <summary>
        /// Encodes <see cref="LansDbCfg"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            // LnFeature fills bytes 0-3 and PrflConfig byte 4. There is no trailing padding, so
            // the block is 5 bytes.
            DataBlock d = new DataBlock();
            while ((d.Count % 4) != 0) d.Add((byte)0); d.Add(LnFeature);
            while ((d.Count % 1) != 0) d.Add((byte)0); d.Add(PrflConfig);
            return d;
        }
    }

    /// <summary>
    /// Enable request: connection index and notification configuration.
    /// </summary>
    public class LansEnableReq : IEncodable
    {
        /// <summary>
        /// Connection index
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>
        /// Notification Configuration (0x01 - notification enabled)
        /// </summary>
        public ushort PrflNtfIndCfg { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LansEnableReq"/>.
        /// </summary>
        public LansEnableReq(byte conidx, ushort prflNtfIndCfg)
        {
            Conidx = conidx;
            PrflNtfIndCfg = prflNtfIndCfg;
        }

        /// <summary>
        /// Encodes <see cref="LansEnableReq"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            // The byte at 1 is a zero pad that brings PrflNtfIndCfg to offset 2, giving 4 bytes in
            // total.
            DataBlock d = new DataBlock();
            while ((d.Count % 1) != 0) d.Add((byte)0); d.Add(Conidx);
            while ((d.Count % 2) != 0) d.Add((byte)0); d.Add(PrflNtfIndCfg);
            return d;
        }
    }

    /// <summary>
    /// Enable response of two single bytes.
    /// </summary>
    public class LansEnableRsp
    {
        /// <summary>
        /// Connection index
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>
        /// Status of confirmation
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LansEnableRsp"/> from the provided buffer.
        /// </summary>
        public LansEnableRsp(byte[] data, ref int offset)
        {
            Conidx = Utility.ReadUInt8(data, offset); offset += 1;
            Status = Utility.ReadUInt8(data, offset); offset += 1;
        }
    }

    /// <summary>
    /// Control point confirmation: three single bytes followed by a value aligned to 2.
    /// </summary>
    public class LansLnCtnlPtCfm
    {
        /// <summary>
        /// Connection index
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>
        /// Request Op Code value from client
        /// </summary>
        public byte OpCode { get; private set; }

        /// <summary>
        /// Request Execution Status (LANS_CP_STATUS)
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Optional values depending on OpCodes.
        /// </summary>
        public LansLnCtnlPtCfmValue Value { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LansLnCtnlPtCfm"/> from the provided buffer.
        /// </summary>
        public LansLnCtnlPtCfm(byte[] data, ref int offset)
        {
            Conidx = Utility.ReadUInt8(data, offset); offset += 1;
            OpCode = Utility.ReadUInt8(data, offset); offset += 1;
            Status = Utility.ReadUInt8(data, offset); offset += 1;
            // Offset 3 is rounded up to 4, so byte 3 is skipped before the value.
            offset = ((offset + LansLnCtnlPtCfmValue.Alignment - 1) / LansLnCtnlPtCfmValue.Alignment) * LansLnCtnlPtCfmValue.Alignment; Value = new LansLnCtnlPtCfmValue(data, ref offset);
        }
    }

    /// <summary>
    /// Holds either a ushort count/mask or a route name. Encode writes only the member selected by
    /// the constructor used.
    /// </summary>
    public class LansLnCtnlPtCfmValue : IEncodable
    {
        /// <summary>
        /// Selects which member Encode emits.
        /// </summary>
        private enum UsedVariable
        {
            NumberOfRoutesOrMaskLspeedContent,
            Route
        }
        /// <summary>
        /// The buffer constructor does not set this, so a decoded instance keeps the first member,
        /// NumberOfRoutesOrMaskLspeedContent, as its selection.
        /// </summary>
        UsedVariable usedVariable;

        /// <summary>
        /// LN Control Point indications value alignment.
        /// </summary>
        public static int Alignment
        {
            get
            {
                // Matches the ushort member.
                return 2;
            }
        }

        /// <summary>
        /// Number of routes available or Mask Location and Speed Content
        /// </summary>
        public ushort NumberOfRoutesOrMaskLspeedContent { get; private set; }

        /// <summary>
        /// Selected Route
        /// </summary>
        public LanpRouteName Route { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LansLnCtnlPtCfmValue"/>.
        /// </summary>
        public LansLnCtnlPtCfmValue(ushort numberOfRoutesOrMaskLspeedContent)
        {
            // The member not selected is reset so that only one of them carries a meaningful
            // value.
            usedVariable = UsedVariable.NumberOfRoutesOrMaskLspeedContent;
            NumberOfRoutesOrMaskLspeedContent = numberOfRoutesOrMaskLspeedContent;
            Route = null;
        }

        /// <summary>
        /// Constructs a new <see cref="LansLnCtnlPtCfmValue"/>.
        /// </summary>
        public LansLnCtnlPtCfmValue(LanpRouteName route)
        {
            usedVariable = UsedVariable.Route;
            Route = route;
            NumberOfRoutesOrMaskLspeedContent = 0;
        }

        /// <summary>
        /// Constructs a new <see cref="LansLnCtnlPtCfmValue"/> from the provided buffer.
        /// </summary>
        public LansLnCtnlPtCfmValue(byte[] data, ref int offset)
        {
            // Every interpretation is decoded from the same start, and the caller's offset is not
            // moved. If a read throws, the member is left at 0.
            try { int v = ((offset + 2 - 1) / 2) * 2; NumberOfRoutesOrMaskLspeedContent = Utility.ReadUInt16LittleEndian(data, v); } catch { NumberOfRoutesOrMaskLspeedContent = 0; /* Target is useless, declaration was already set to default. */ } 
            // Route reads from the same bytes as the ushort. Its Length is therefore the first
            // byte of the field; for bytes 05 00, NumberOfRoutesOrMaskLspeedContent is 5 and
            // Route.Length is 5. If parsing fails, Route is null.
            try { int v = offset; Route = new LanpRouteName(data, ref v); } catch { Route = null; /* Target is useless, declaration was already set to default. */ } 
        }

        /// <summary>
        /// Encodes <see cref="LansLnCtnlPtCfmValue"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock d = new DataBlock();
            DataBlock v = new DataBlock();
            // Only the selected member is written, so the output length depends on that member: 2
            // bytes for the ushort, or the route's encoded size.
            switch (usedVariable)
            {
                case UsedVariable.NumberOfRoutesOrMaskLspeedContent: v.Add(NumberOfRoutesOrMaskLspeedContent); break;
                case UsedVariable.Route: v = Route.Encode(); break;
            }
            d.Add(v);
            for (int i = v.Count; i < 0; ++i) d.Add((byte)0);
            return d;
        }
    }

    /// <summary>
    /// Control point request indication: connection index, op code, then a value aligned to 4.
    /// </summary>
    public class LansLnCtnlPtReqInd
    {
        /// <summary>
        /// Connection index
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>
        /// Value of Op Code (from LANP_CTNL_PT_OPCODE)
        /// </summary>
        public byte OpCode { get; private set; }

        /// <summary>
        /// Indication values.
        /// </summary>
        public LansLnCtnlPtReqIndValue Value { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LansLnCtnlPtReqInd"/> from the provided buffer.
        /// </summary>
        public LansLnCtnlPtReqInd(byte[] data, ref int offset)
        {
            Conidx = Utility.ReadUInt8(data, offset); offset += 1;
            OpCode = Utility.ReadUInt8(data, offset); offset += 1;
            // Offset 2 is rounded up to 4, so bytes 2 and 3 are skipped before the value.
            offset = ((offset + LansLnCtnlPtReqIndValue.Alignment - 1) / LansLnCtnlPtReqIndValue.Alignment) * LansLnCtnlPtReqIndValue.Alignment; Value = new LansLnCtnlPtReqIndValue(data, ref offset);
        }
    }

    /// <summary>
    /// Holds one of four values whose meaning depends on the op code. Encode writes only the member
    /// chosen by the constructor.
    /// </summary>
    public class LansLnCtnlPtReqIndValue : IEncodable
    {
        private enum UsedVariable
        {
            CumulVal,
            MaskContentOrRouteNumber,
            ControlValueOrFixRate,
            Elevation,
        }
        UsedVariable usedVariable;

        /// <summary>
        /// Value of Optional Field in notification payload of LN Control Point
        /// characteristic indicate resulting function (from LANS_CTNL_PT_IND_OPF).
        /// </summary>
        public static int Alignment
        {
            get
            {
                // Matches the widest members, the 4-byte CumulVal and Elevation.
                return 4;
            }
        }

        /// <summary>
        /// Value of Cumulative Value if set to 1.
        /// </summary>
        public uint CumulVal { get; private set; }

        /// <summary>
        /// Value of Mask Location and Speed or Route Number
        /// </summary>
        public ushort MaskContentOrRouteNumber { get; private set; }

        /// <summary>
        /// Value of Location and Speed Control Point or Navigation Control Point
        /// Fix Rate if more recent available
        /// </summary>
        public byte ControlValueOrFixRate { get; private set; }

        /// <summary>
        /// Value of Elevation
        /// </summary>
        public int Elevation { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LansLnCtnlPtReqIndValue"/>.
        /// </summary>
        public LansLnCtnlPtReqIndValue(uint cumulVal)
        {
            // Each constructor selects one member and zeroes the rest.
            usedVariable = UsedVariable.CumulVal;
            CumulVal = cumulVal;
            MaskContentOrRouteNumber = 0;
            ControlValueOrFixRate = 0;
            Elevation = 0;
        }

        /// <summary>
        /// Constructs a new <see cref="LansLnCtnlPtReqIndValue"/>.
        /// </summary>
        public LansLnCtnlPtReqIndValue(ushort maskContentOrRouteNumber)
        {
            usedVariable = UsedVariable.MaskContentOrRouteNumber;
            MaskContentOrRouteNumber = maskContentOrRouteNumber;
            CumulVal = 0;
            ControlValueOrFixRate = 0;
            Elevation = 0;
        }

        /// <summary>
        /// Constructs a new <see cref="LansLnCtnlPtReqIndValue"/>.
        /// </summary>
        public LansLnCtnlPtReqIndValue(byte controlValueOrFixRate)
        {
            usedVariable = UsedVariable.ControlValueOrFixRate;
            ControlValueOrFixRate = controlValueOrFixRate;
            CumulVal = 0;
            MaskContentOrRouteNumber = 0;
            Elevation = 0;
        }

        /// <summary>
        /// Constructs a new <see cref="LansLnCtnlPtReqIndValue"/>.
        /// </summary>
        public LansLnCtnlPtReqIndValue(int elevation)
        {
            usedVariable = UsedVariable.Elevation;
            Elevation = elevation;
            CumulVal = 0;
            MaskContentOrRouteNumber = 0;
            ControlValueOrFixRate = 0;
        }

        /// <summary>
        /// Constructs a new <see cref="LansLnCtnlPtReqIndValue"/> from the provided buffer.
        /// </summary>
        public LansLnCtnlPtReqIndValue(byte[] data, ref int offset)
        {
            // All four members are read from the same start and offset is left unchanged. Because
            // the caller has already aligned offset to 4, the rounded positions here equal offset.
            try { int v = ((offset + 4 - 1) / 4) * 4; CumulVal = Utility.ReadUInt32LittleEndian(data, v); } catch { CumulVal = 0; /* Target is useless, declaration was already set to default. */ } 
            // A member whose read throws, for example because too few bytes remain, falls back to
            // 0 while the others still decode.
            try { int v = ((offset + 2 - 1) / 2) * 2; MaskContentOrRouteNumber = Utility.ReadUInt16LittleEndian(data, v); } catch { MaskContentOrRouteNumber = 0; /* Target is useless, declaration was already set to default. */ } 
            try { ControlValueOrFixRate = Utility.ReadUInt8(data, offset); } catch { ControlValueOrFixRate = 0; /* Target is useless, declaration was already set to default. */ } 
            // Reads the same four bytes as CumulVal, signed. For FF FF FF FF, CumulVal is
            // 4294967295, Elevation is -1, MaskContentOrRouteNumber is 65535 and
            // ControlValueOrFixRate is 255.
            try { int v = ((offset + 4 - 1) / 4) * 4; Elevation = Utility.ReadInt32LittleEndian(data, v); } catch { Elevation = 0; /* Target is useless, declaration was already set to default. */ } 
        }

        /// <summary>
        /// Encodes <see cref="LansLnCtnlPtReqIndValue"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock d = new DataBlock();
            DataBlock v = new DataBlock();
            // A decoded instance is encoded as CumulVal, because the buffer constructor leaves the
            // selection at its first value.
            switch (usedVariable)
            {
                case UsedVariable.CumulVal: v.Add(CumulVal); break;
                case UsedVariable.MaskContentOrRouteNumber: v.Add(MaskContentOrRouteNumber); break;
                case UsedVariable.ControlValueOrFixRate: v.Add(ControlValueOrFixRate); break;
                case UsedVariable.Elevation: v.Add(Elevation); break;
            }
            d.Add(v);
            for (int i = v.Count; i < 0; ++i) d.Add((byte)0);
            return d;
        }
    }

    /// <summary>
    /// Location and Speed notification request, wrapping a LanpLocSpeed.
    /// </summary>
    public class LansNtfLocSpeedReq : IEncodable
    {
        /// <summary>
        /// Value for Location and Speed (0x0001).
        /// </summary>
        public LanpLocSpeed Parameters { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LansNtfLocSpeedReq"/>.
        /// </summary>
        public LansNtfLocSpeedReq(LanpLocSpeed parameters)
        {
            Parameters = parameters;
        }

        /// <summary>
        /// Encodes <see cref="LansNtfLocSpeedReq"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            // Padding before Parameters adds nothing in an empty block; the inner Encode supplies
            // its own trailing padding.
            DataBlock d = new DataBlock();
            while ((d.Count % LanpLocSpeed.Alignment) != 0) d.Add((byte)0); d.Add(Parameters.Encode());
            return d;
        }
    }

    public class LansNtfLocSpeedRsp
    {
        /// <summary>
        /// Status of confirmation
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LansNtfLocSpeedRsp"/> from the provided buffer.
        /// </summary>
        public LansNtfLocSpeedRsp(byte[] data, ref int offset)
        {
            Status = Utility.ReadUInt8(data, offset); offset += 1;
        }
    }

    /// <summary>
    /// Navigation notification request, wrapping a LanpNavigation.
    /// </summary>
    public class LansNtfNavigationReq : IEncodable
    {
        /// <summary>
        /// Value for Navigation (0x0002 - No navigation value set).
        /// </summary>
        public LanpNavigation Parameters { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LansNtfNavigationReq"/>.
        /// </summary>
        public LansNtfNavigationReq(LanpNavigation parameters)
        {
            Parameters = parameters;
        }

        /// <summary>
        /// Encodes <see cref="LansNtfNavigationReq"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            // Output is the encoded navigation value, padded by LanpNavigation to its own
            // alignment.
            DataBlock d = new DataBlock();
            while ((d.Count % LanpNavigation.Alignment) != 0) d.Add((byte)0); d.Add(Parameters.Encode());
            return d;
        }
    }

    public class LansNtfNavigationRsp
    {
        /// <summary>
        /// Status of confirmation
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LansNtfNavigationRsp"/> from the provided buffer.
        /// </summary>
        public LansNtfNavigationRsp(byte[] data, ref int offset)
        {
            Status = Utility.ReadUInt8(data, offset); offset += 1;
        }
    }

    /// <summary>
    /// Position quality update request, wrapping a LanpPosq.
    /// </summary>
    public class LansUpdPosQReq : IEncodable
    {
        /// <summary>
        /// Value for Position Quality.
        /// </summary>
        public LanpPosq Parameters { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LansUpdPosQReq"/>.
        /// </summary>
        public LansUpdPosQReq(LanpPosq parameters)
        {
            Parameters = parameters;
        }

        /// <summary>
        /// Encodes <see cref="LansUpdPosQReq"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            // Output is the 16-byte LanpPosq encoding.
            DataBlock d = new DataBlock();
            while ((d.Count % LanpPosq.Alignment) != 0) d.Add((byte)0); d.Add(Parameters.Encode());
            return d;
        }
    }

    public class LansUpdPosQRsp
    {
        /// <summary>
        /// Status of confirmation
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LansUpdPosQRsp"/> from the provided buffer.
        /// </summary>
        public LansUpdPosQRsp(byte[] data, ref int offset)
        {
            Status = Utility.ReadUInt8(data, offset); offset += 1;
        }
    }

    /// <summary>
    /// Fixed five-byte channel map.
    /// </summary>
    public class LeChnlMap : IEncodable
    {
        public static readonly int ArrayLength = 5;

        /// <summary>
        /// Alignment of array.
        /// </summary>
        public static int Alignment
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Content of array.
        /// </summary>
        public byte[] ArrayInst { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="LeChnlMap"/>.
        /// </summary>
        public LeChnlMap(byte[] data)
        {
            // Keeps a reference to the caller's array, not a copy, so later changes to it appear
            // in Encode.
            ArrayInst = data;
        }

        /// <summary>
        /// Constructs a new <see cref="LeChnlMap"/> from the provided buffer.
        /// </summary>
        public LeChnlMap(byte[] data, ref int offset)
        {
            // With an alignment of 1, rounding leaves offset unchanged.
            offset = ((offset + 1 - 1) / 1);
            // A buffer with fewer than ArrayLength bytes left is rejected instead of yielding a
            // partial map.
            if ((data.Length - offset) < ArrayLength) throw new ArgumentOutOfRangeException();
            ArrayInst = new byte[ArrayLength];
            // Exactly ArrayLength bytes are copied. The array is sized before the copy, so a
            // longer buffer only advances offset by 5.
            System.Array.Copy(data, offset, ArrayInst, 0, ArrayLength);
            offset = offset + ArrayLength;
        }

        /// <summary>
        /// Encodes <see cref="LeChnlMap"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock d = new DataBlock();
            // Arrays longer than ArrayLength are rejected. Shorter ones are padded with zeros
            // below; a 3-byte array becomes its 3 bytes followed by 2 zeros.
            if (ArrayInst.Length > ArrayLength) throw new ArgumentOutOfRangeException();
            d.Add(ArrayInst);
            for (int i = ArrayInst.Length; i < ArrayLength; ++i) d.Add((byte)0);
            return d;
        }
    }

    /// <summary>
    /// Fixed two-byte array with the same rules as LeChnlMap: decoding needs at least 2 bytes left,
    /// and encoding pads short arrays with zeros and rejects longer ones.
    /// </summary>
    public class OldBattLvlArray : IEncodable
    {
        public static readonly int ArrayLength = 2;

        /// <summary>
        /// Alignment of array.
        /// </summary>
        public static int Alignment
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Content of array.
        /// </summary>
        public byte[] ArrayInst { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="OldBattLvlArray"/>.
        /// </summary>
        public OldBattLvlArray(byte[] data)
        {
            ArrayInst = data;
        }

        /// <summary>
        /// Constructs a new <see cref="OldBattLvlArray"/> from the provided buffer.
        /// </summary>
        public OldBattLvlArray(byte[] data, ref int offset)
        {
            // With an alignment of 1, rounding leaves offset unchanged.
            offset = ((offset + 1 - 1) / 1);
            if ((data.Length - offset) < ArrayLength) throw new ArgumentOutOfRangeException();
            ArrayInst = new byte[ArrayLength];
            System.Array.Copy(data, offset, ArrayInst, 0, ArrayLength);
            offset = offset + ArrayLength;
        }

        /// <summary>
        /// Encodes <see cref="OldBattLvlArray"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock d = new DataBlock();
            if (ArrayInst.Length > ArrayLength) throw new ArgumentOutOfRangeException();
            d.Add(ArrayInst);
            for (int i = ArrayInst.Length; i < ArrayLength; ++i) d.Add((byte)0);
            return d;
        }
    }

    /// <summary>
    /// Variable-length array of little-endian uint words.
    /// </summary>
    public class ParamArray : IEncodable
    {
        public static readonly int ArrayLength;

        /// <summary>
        /// Alignment of array.
        /// </summary>
        public static int Alignment
        {
            get
            {
                // Matches the 4-byte element size.
                return 4;
            }
        }

        /// <summary>
        /// Content of array.
        /// </summary>
        public uint[] ArrayInst { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="ParamArray"/>.
        /// </summary>
        public ParamArray(uint[] data)
        {
            ArrayInst = data;
        }

        /// <summary>
        /// Constructs a new <see cref="ParamArray"/> from the provided buffer.
        /// </summary>
        public ParamArray(byte[] data, ref int offset)
        {
            // Rounds up to a word boundary; offset 1 becomes 4.
            offset = ((offset + 4 - 1) / 4) * 4;
            // Takes every whole word left in the buffer, and any 1 to 3 trailing bytes are
            // ignored. With offset 4 and length 11, (11 - 4) / 4 = 1 word. With no whole word
            // left, the array is empty.
            ArrayInst = new uint[(data.Length - offset) / 4];
            for (int i = 0; i < ArrayInst.Length; ++i) ArrayInst[i] = Utility.ReadUInt32LittleEndian(data, offset + i * 4);
            // Advances past the words read only, so with the example above offset ends at 8 and
            // bytes 8-10 stay unread.
            offset = offset + ArrayInst.Length * 4;
        }

        /// <summary>
        /// Encodes <see cref="ParamArray"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            // The collection initializer passes the whole array to DataBlock.Add. No alignment
            // padding is added before or after.
            return new DataBlock() { ArrayInst };
        }
    }

    /// <summary>
    /// Passive client completion event of two single bytes, with no padding.
    /// </summary>
    public class PaspcCmpEvt : IEncodable
    {
        /// <summary>
        /// Performed operation (@see enum PASPC_OPERATION).
        /// </summary>
        public byte Operation { get; private set; }

        /// <summary>
        /// Completion status (@see enum PASPC_STATUS).
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="PaspcCmpEvt"/>.
        /// </summary>
        public PaspcCmpEvt(byte operation, byte status)
        {
            Operation = operation;
            Status = status;
        }

        /// <summary>
        /// Encodes <see cref="PaspcCmpEvt"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock d = new DataBlock();
            while ((d.Count % 1) != 0) d.Add((byte)0); d.Add(Operation);
            while ((d.Count % 1) != 0) d.Add((byte)0); d.Add(Status);
            return d;
        }
    }

    /// <summary>
    /// Passive client enable request: connection type, then the service content at its alignment.
    /// </summary>
    public class PaspcEnableReq : IEncodable
    {
        /// <summary>
        /// Type of connection (@see enum PASS_SVC):
        /// - Connectable
        /// - SCAN RSP (Got in legacy discovery mode).
        /// </summary>
        public byte ConType { get; private set; }

        /// <summary>
        /// Passive SVC Information.
        /// </summary>
        public PaspcPassContent Pass { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="PaspcEnableReq"/>.
        /// </summary>
        public PaspcEnableReq(byte conType, PaspcPassContent pass)
        {
            ConType = conType;
            Pass = pass;
        }

        /// <summary>
        /// Encodes <see cref="PaspcEnableReq"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            // Zero bytes are inserted after ConType up to PaspcPassContent.Alignment.
            DataBlock d = new DataBlock();
            while ((d.Count % 1) != 0) d.Add((byte)0); d.Add(ConType);
            while ((d.Count % PaspcPassContent.Alignment) != 0) d.Add((byte)0); d.Add(Pass.Encode());
            return d;
        }
    }

    /// <summary>
    /// Enable response: status byte, then the known service content.
    /// </summary>
    public class PaspcEnableRsp
    {
        /// <summary>
        /// Indicate if the command is been handled.
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Already known Passive SVC/IDX.
        /// </summary>
        public PaspcPassContent Pass { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="PaspcEnableRsp"/> from the provided buffer.
        /// </summary>
        public PaspcEnableRsp(byte[] data, ref int offset)
        {
            Status = Utility.ReadUInt8(data, offset); offset += 1;
            // Offset 1 is rounded up to PaspcPassContent.Alignment, the largest alignment of its
            // three parts.
            offset = ((offset + PaspcPassContent.Alignment - 1) / PaspcPassContent.Alignment) * PaspcPassContent.Alignment; Pass = new PaspcPassContent(data, ref offset);
        }
    }

    /// <summary>
    /// Passive service content: service, characteristics and descriptors, each aligned separately.
    /// </summary>
    public class PaspcPassContent : IEncodable
    {
        /// <summary>
        /// Passive Client Content value alignment.
        /// </summary>
        public static int Alignment
        {
            get
            {
                // The largest alignment of the three parts, and at least 1.
                return Math.Max(Math.Max(Math.Max(1, PrfSvc.Alignment), Chars3Array.Alignment), Descs2Array.Alignment);
            }
        }

        /// <summary>
        /// Current SVC dat.
        /// </summary>
        public PrfSvc Svc { get; private set; }

        /// <summary>
        /// Current char dat.
        /// </summary>
        public Chars3Array Chars { get; private set; }

        /// <summary>
        /// Current descs dat.
        /// </summary>
        public Descs2Array Descs { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="PaspcPassContent"/>.
        /// </summary>
        public PaspcPassContent(PrfSvc svc, Chars3Array chars, Descs2Array descs)
        {
            Svc = svc;
            Chars = chars;
            Descs = descs;
        }

        /// <summary>
        /// Constructs a new <see cref="PaspcPassContent"/> from the provided buffer.
        /// </summary>
        public PaspcPassContent(byte[] data, ref int offset)
        {
            // Each part is aligned to its own requirement before it is read, and the parts must be
            // read in this order because each one advances offset for the next.
            offset = ((offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment) * PrfSvc.Alignment; Svc = new PrfSvc(data, ref offset);
            offset = ((offset + Chars3Array.Alignment - 1) / Chars3Array.Alignment) * Chars3Array.Alignment; Chars = new Chars3Array(data, ref offset);
            offset = ((offset + Descs2Array.Alignment - 1) / Descs2Array.Alignment) * Descs2Array.Alignment; Descs = new Descs2Array(data, ref offset);
        }

        /// <summary>
        /// Encodes <see cref="PaspcPassContent"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            // Pads each part the same way the decoder skips, then pads the total to Alignment.
            DataBlock d = new DataBlock();
            while ((d.Count % PrfSvc.Alignment) != 0) d.Add((byte)0); d.Add(Svc.Encode());
            while ((d.Count % Chars3Array.Alignment) != 0) d.Add((byte)0); d.Add(Chars.Encode());
            while ((d.Count % Descs2Array.Alignment) != 0) d.Add((byte)0); d.Add(Descs.Encode());
            while ((d.Count % Alignment) != 0) d.Add((byte)0);
            return d;
        }
    }

    /// <summary>
    /// Read command carrying a single code byte.
    /// </summary>
    public class PaspcReadCmd : IEncodable
    {
        /// <summary>
        /// Value of PASPC_RD_CODE.
        /// </summary>
        public byte ReadCode { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="PaspcReadCmd"/>.
        /// </summary>
        public PaspcReadCmd(byte readCode)
        {
            ReadCode = readCode;
        }

        /// <summary>
        /// Encodes <see cref="PaspcReadCmd"/> into a block of data.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock d = new DataBlock();
            while ((d.Count % 1) != 0) d.Add((byte)0); d.Add(ReadCode);
            return d;
        }
    }

    /// <summary>
    /// Value indication: attribute code, then a tagged value.
    /// </summary>
    public class PaspcValueInd
    {
        /// <summary>
        /// PASPC_ATT_CODE.
        /// </summary>
        public byte AttCode { get; private set; }

        /// <summary>
        /// Constructs a new <see cref="PaspcValueInd"/> from the provided buffer.
        /// </summary>
        public PaspcValueInd(byte[] data, ref int offset)
        {
            AttCode = Utility.ReadUInt8(data, offset); offset += 1;
            // Offset 1 is rounded up to PaspcValueTag.Alignment before the value is read.
            offset = ((offset + PaspcValueTag.Alignment - 1) / PaspcValueTag.Alignment) * PaspcValueTag.Alignment; Value = new PaspcValueTag(data, ref offset);
        }
        /// <summary>
        /// Value arrival tag.
        /// </summary>
        public PaspcValueTag Value { get; private set; }
    }
}
