using BriraVo.RSL10.Driver.Ceva;
using System;
using System.Linq;

namespace BriraVo.RSL10.Driver
{
    namespace Ceva
    {
        /// <summary>
        /// Indication by the service that the battery level has been updated
        /// </summary>
        public class BascBattLevelInd
        {
            /// <summary>
            /// Battery level
            /// </summary>
            public byte BattLevel { get; private set; }

            /// <summary>
            /// Battery Service ID
            /// </summary>
            public byte BasNb { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="data"></param>
            /// <param name="offset"></param>
            public BascBattLevelInd(byte[] data, ref int offset)
            {
                // Level is read before the instance number, and offset advances by exactly 2.
                BattLevel = Utility.ReadUInt8(data, offset++);
                BasNb = Utility.ReadUInt8(data, offset++);
            }
        }

        /// <summary>
        /// Battery level notification configuration request
        /// </summary>
        public class BascBattLevelNtfCfgReq : IEncodable
        {
            /// <summary>
            /// Battery level notification configuration
            /// </summary>
            public UInt16 NtfCfg { get; private set; }

            /// <summary>
            /// BAS instance
            /// </summary>
            public byte BasNb { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="ntfCfg"></param>
            /// <param name="basNb"></param>
            public BascBattLevelNtfCfgReq(UInt16 ntfCfg, byte basNb)
            {
                NtfCfg = ntfCfg;
                BasNb = basNb;
            }

            #region encode

            public DataBlock Encode()
            {
                // NtfCfg comes first at count 0, so the first loop adds nothing. BasNb follows
                // directly after the UInt16, and no trailing pad is added.
                var msg = new DataBlock();

                while (msg.Count % sizeof(UInt16) != 0)
                    msg.Add(0);
                msg.Add(NtfCfg);

                while (msg.Count % sizeof(byte) != 0)
                    msg.Add(0);
                msg.Add(BasNb);

                return msg;
            }

            #endregion
        }

        /// <summary>
        /// Battery level notification configuration response
        /// </summary>
        public class BascBattLevelNtfCfgRsp
        {
            /// <summary>
            /// Status value
            /// </summary>
            public byte Status { get; private set; }

            /// <summary>
            /// Battery Service ID
            /// </summary>
            public byte BasNb { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="data"></param>
            /// <param name="offset"></param>
            public BascBattLevelNtfCfgRsp(byte[] data, ref int offset)
            {
                // Status then instance number, one byte each, so offset advances by exactly 2.
                Status = Utility.ReadUInt8(data, offset++);
                BasNb = Utility.ReadUInt8(data, offset++);
            }
        }

        /// <summary>
        /// BAS profile client - service data
        /// </summary>
        public class BascData : IEncodable
        {
            /// <summary>
            /// Field containing the battery level characteristic as defined in the SIG Battery Service 1.0 specification
            /// </summary>
            public byte BattLevel { get; private set; }

            /// <summary>
            /// Field containing the state of the <char>_CLIENT_CFG descriptor
            /// </summary>
            public UInt16 NtfCfg { get; private set; }

            /// <summary>
            /// Field containing the Characteristic Presentation Format descriptor content as defined in the SIG Battery Service 1.0 specification
            /// </summary>
            public PrfCharPresFmt CharPresFormat { get; private set; }

            /// <summary>
            /// Constructor - Battery Level
            /// </summary>
            /// <param name="battLevel"></param>
            public BascData(byte battLevel)
            {
                // Each constructor picks the one member Encode writes; the other members are
                // zeroed or set to null.
                usedVariable = UsedVariable.BattLevel;
                BattLevel = battLevel;
                NtfCfg = 0;
                CharPresFormat = null;
            }

            /// <summary>
            /// Constructor - Notification configuration
            /// </summary>
            /// <param name="ntfCfg"></param>
            public BascData(UInt16 ntfCfg)
            {
                usedVariable = UsedVariable.NtfCfg;
                NtfCfg = ntfCfg;
                BattLevel = 0;
                CharPresFormat = null;
            }

            /// <summary>
            /// Constructor - Characteristic Presentation Format working
            /// </summary>
            /// <param name="charPresFormat"></param>
            public BascData(PrfCharPresFmt charPresFormat)
            {
                usedVariable = UsedVariable.CharPresFormat;
                CharPresFormat = charPresFormat;
                BattLevel = 0;
                NtfCfg = 0;
            }

            /// <summary>
            /// Parser constructor
            /// </summary>
            /// <param name="data"></param>
            /// <param name="offset"></param>
            public BascData(byte[] data, ref int offset)
            {
                // All three members are tried from the same start on copies of offset. A read that
                // throws leaves its member at 0 or null, and the caller's offset is never
                // advanced. usedVariable stays at BattLevel, the first enum member.
                try
                {
                    int tempOffset = offset;
                    BattLevel = Utility.ReadUInt8(data, tempOffset++);
                }
                catch
                {
                    // Non-fatal, just do not parse
                }
                try
                {
                    // The configuration is read at the start rounded up to an even index. For
                    // example, offset 3 reads from byte 4.
                    int tempOffset = (offset + 1) / 2 * 2;      // Align to 2
                    NtfCfg = Utility.ReadUInt16LittleEndian(data, tempOffset);
                }
                catch
                {
                    // Non-fatal, just do not parse
                }
                try
                {
                    int tempOffset = offset;
                    CharPresFormat = new PrfCharPresFmt(data, ref tempOffset);
                }
                catch
                {
                    // Non-fatal, just do not parse
                }
            }

            #region encode

            public DataBlock Encode()
            {
                // Only the active member is written, with no trailing padding, so a battery level
                // encodes to a single byte.
                var dataType = new DataBlock();
                var bacsData = new DataBlock();

                switch (usedVariable)
                {
                    case UsedVariable.BattLevel:
                        bacsData.Add(BattLevel);
                        break;
                    case UsedVariable.NtfCfg:
                        bacsData.Add(NtfCfg);
                        break;
                    case UsedVariable.CharPresFormat:
                        bacsData = CharPresFormat.Encode();
                        break;
                    default:
                        break;
                }
                dataType.Add(bacsData);

                return dataType;
            }

            public static int Alignment
            {
                // This is fixed at 2. BascReadInfoRsp rounds its offset up to this before parsing
                // the value.
                get { return sizeof(UInt16); }
            }

            private enum UsedVariable
            {
                BattLevel,
                NtfCfg,
                CharPresFormat,
            }
            private UsedVariable usedVariable;

            #endregion
        }

        /// <summary>
        /// BAS profile client, enable request.
        /// </summary>
        public class BascEnableReq : IEncodable
        {
            /// <summary>
            /// Connection type
            /// </summary>
            public byte ConType { get; private set; }

            /// <summary>
            /// Number of BAS instances found on the peer device
            /// </summary>
            public byte BasNb { get; private set; }

            /// <summary>
            /// Profiler and service data
            /// </summary>
            public BasContentArray Bas { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="conType"></param>
            /// <param name="basNb"></param>
            /// <param name="bas"></param>
            public BascEnableReq(byte conType, byte basNb, BasContentArray bas)
            {
                // Bas must be non-null and hold at least ArrayLength entries for Encode to
                // succeed.
                ConType = conType;
                BasNb = basNb;
                Bas = bas;
            }


            #region encode

            public DataBlock Encode()
            {
                // conType and BasNb fill bytes 0 and 1. The content array then starts at the next
                // multiple of BasContentArray.Alignment. For example, with alignment 4, two zero
                // bytes go in and the array starts at byte 4.
                var msg = new DataBlock();

                // conType
                while (msg.Count % sizeof(byte) != 0)
                    msg.Add(0);
                msg.Add(ConType);

                // Number of BAS instances
                while (msg.Count % sizeof(byte) != 0)
                    msg.Add(0);
                msg.Add(BasNb);

                // Array of BAS service information
                while (msg.Count % BasContentArray.Alignment != 0)
                    msg.Add(0);
                msg.Add(Bas.Encode());

                return msg;
            }

            #endregion
        }

        /// <summary>
        /// BAS profile client, enable response.
        /// </summary>
        public class BascEnableRsp
        {
            /// <summary>
            /// Status
            /// </summary>
            public byte Status { get; private set; }

            /// <summary>
            /// Number of BAS instances found on the peer device
            /// </summary>
            public byte BasNb { get; private set; }

            /// <summary>
            /// Profiler and service data
            /// </summary>
            public BasContentArray Bas { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="data"></param>
            /// <param name="offset"></param>
            public BascEnableRsp(byte[] data, ref int offset)
            {
                // Status and count take two bytes, then offset rounds up to the array alignment.
                // For example, with alignment 4, offset 2 becomes 4.
                Status = Utility.ReadUInt8(data, offset++);
                BasNb = Utility.ReadUInt8(data, offset++);

                // Align structure
                offset = (offset + BasContentArray.Alignment - 1) / BasContentArray.Alignment * BasContentArray.Alignment;

                Bas = new BasContentArray(data, ref offset);
            }
        }

        /// <summary>
        /// BAS profile content
        /// </summary>
        public class BasContent : IEncodable
        {
            /// <summary>
            /// Service information
            /// </summary>
            public PrfSvc Svc { get; private set; }

            /// <summary>
            /// Number of characteristic found
            /// </summary>
            public byte Chars { get; private set; }

            /// <summary>
            /// Descriptor information
            /// </summary>
            public Descs2Array Descs { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="svc"></param>
            /// <param name="chars"></param>
            /// <param name="descs"></param>
            public BasContent(PrfSvc svc, byte chars, Descs2Array descs)
            {
                Svc = svc;
                Chars = chars;
                Descs = descs;
            }

            /// <summary>
            /// Parser constructor
            /// </summary>
            /// <param name="data"></param>
            /// <param name="offset"></param>
            public BasContent(byte[] data, ref int offset)
            {
                // Align structure
                offset = (offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment * PrfSvc.Alignment;

                // Members are parsed in wire order: the service block, the one-byte count, then
                // the descriptors rounded up to Descs2Array.Alignment. This is the same order and
                // padding Encode writes.
                Svc = new PrfSvc(data, ref offset);
                Chars = Utility.ReadUInt8(data, offset);
                offset++;

                // Align structure
                offset = (offset + Descs2Array.Alignment - 1) / Descs2Array.Alignment * Descs2Array.Alignment;

                Descs = new Descs2Array(data, ref offset);
            }

            #region encode

            public DataBlock Encode()
            {
                // Each member is preceded by zero bytes up to its own alignment, and the block
                // ends padded to Alignment. The next BasContent in an array therefore starts
                // aligned without any padding added by the array.
                var msg = new DataBlock();

                // svc
                while (msg.Count % PrfSvc.Alignment != 0)
                    msg.Add(0);
                msg.Add(Svc.Encode());

                // chars
                while (msg.Count % sizeof(byte) != 0)
                    msg.Add(0);
                msg.Add(Chars);

                // descs
                while (msg.Count % Descs2Array.Alignment != 0)
                    msg.Add(0);
                msg.Add(Descs.Encode());

                // Align structure
                while (msg.Count % Alignment != 0)
                    msg.Add(0);

                return msg;
            }

            public static int Alignment
            {
                // This is the largest alignment among the members. The one-byte count contributes
                // 1, so the result is the larger of the PrfSvc and Descs2Array alignments.
                get { return Math.Max(Math.Max(Math.Max(sizeof(byte), PrfSvc.Alignment), sizeof(byte)), Descs2Array.Alignment); }
            }

            #endregion
        }

        /// <summary>
        /// BAS profile content array
        /// </summary>
        public class BasContentArray : IEncodable
        {
            /// <summary>
            /// data array
            /// </summary>
            public BasContent[] ArrayInst { get; private set; }

            /// <summary>
            /// The entry count is fixed. Parsing always reads two entries and Encode always writes
            /// two, whatever BasNb says.
            /// </summary>
            public static readonly int ArrayLength = 2;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="data"></param>
            public BasContentArray(BasContent[] data)
            {
                // The array is stored as given. Encode reads indexes 0 and 1, so it needs at least
                // two entries, and any entries beyond two are not written.
                ArrayInst = data;
            }

            /// <summary>
            /// Parser constructor
            /// </summary>
            /// <param name="data"></param>
            /// <param name="offset"></param>
            public BasContentArray(byte[] data, ref int offset)
            {
                // Each entry's offset is rounded up to BasContent.Alignment before parsing,
                // mirroring the trailing padding in BasContent.Encode.
                ArrayInst = new BasContent[ArrayLength];

                for (int i = 0; i < ArrayLength; i++)
                {
                    // Align array
                    offset = (offset + BasContent.Alignment - 1) / BasContent.Alignment * BasContent.Alignment;
                    ArrayInst[i] = new BasContent(data, ref offset);
                }
            }

            #region encode

            public DataBlock Encode()
            {
                // Add array data
                var msg = new DataBlock();

                for (int i = 0; i < ArrayLength; i++)
                {
                    // No padding is added between entries here, because each BasContent.Encode
                    // already ends on its own alignment.
                    msg.Add(ArrayInst[i].Encode());
                }

                return msg;
            }

            public static int Alignment
            {
                // This equals the alignment of one entry, since every entry has the same layout.
                get { return BasContent.Alignment; }
            }

            #endregion
        }

        /// <summary>
        /// BAS profile client - read information request.
        /// </summary>
        public class BascReadInfoReq : IEncodable
        {
            /// <summary>
            /// Characteristic to read
            /// </summary>
            public byte Info { get; private set; }

            /// <summary>
            /// BAS instance
            /// </summary>
            public byte BasNb { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="info"></param>
            /// <param name="basNb"></param>
            public BascReadInfoReq(byte info, byte basNb)
            {
                Info = info;
                BasNb = basNb;
            }

            #region encode

            public DataBlock Encode()
            {
                // Info at byte 0 and instance at byte 1; there is no padding.
                var msg = new DataBlock();

                // Info
                while (msg.Count % sizeof(byte) != 0)
                    msg.Add(0);
                msg.Add(Info);

                // BascNb
                while (msg.Count % sizeof(byte) != 0)
                    msg.Add(0);
                msg.Add(BasNb);

                return msg;
            }

            #endregion
        }

        /// <summary>
        /// BAS profile client - read information response.
        /// </summary>
        public class BascReadInfoRsp
        {
            /// <summary>
            /// Field containing the status of the read request.
            /// This parameter can be one of the following values:
            /// KE_STATUS_SUCCESSFUL: success
            /// </summary>
            public byte Status { get; private set; }

            /// <summary>
            /// Characteristic to read
            /// </summary>
            public byte Info { get; private set; }

            /// <summary>
            /// BAS instance in the peer device
            /// </summary>
            public byte BasNb { get; private set; }

            /// <summary>
            /// Value of characteristic read
            /// </summary>
            public BascData Data { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="data"></param>
            /// <param name="offset"></param>
            public BascReadInfoRsp(byte[] data, ref int offset)
            {
                // Three single bytes are read, then the value sits at the next multiple of
                // BascData.Alignment (2). Starting at 0, offset 3 rounds to 4, leaving byte 3 as a
                // pad.
                Status = Utility.ReadUInt8(data, offset++);
                Info = Utility.ReadUInt8(data, offset++);
                BasNb = Utility.ReadUInt8(data, offset++);

                // Align structure
                offset = (offset + BascData.Alignment - 1) / BascData.Alignment * BascData.Alignment;

                // BascData reads through copies of offset, so afterwards offset still points at
                // the start of the value.
                Data = new BascData(data, ref offset);
            }
        }
    }
}
