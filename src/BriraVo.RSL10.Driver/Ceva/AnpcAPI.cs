using System;
using System.Linq;

namespace BriraVo.RSL10.Driver
{
    namespace Ceva
    {
        /// <summary>
        /// ANP profile client enable request
        /// </summary>
        /// <remarks>
        /// Loosely based on anpc_enable_req_t
        /// </remarks>
        public class AnpcEnableReq : IEncodable
        {
            /// <summary>
            /// Connection type (@see enum anp_con_type)
            /// </summary>
            public byte ConType { get; private set; }

            /// <summary>
            /// New alert category enabled
            /// </summary>
            public AnpCatIdBitMask NewAlertEnable { get; private set; }

            /// <summary>
            /// Unread alert category enabled
            /// </summary>
            public AnpCatIdBitMask UnreadAlertEnable { get; private set; }

            /// <summary>
            /// Alert Notification Service answer (union)
            /// </summary>
            public AnpcAnsContent Ans { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="conType">Connection type</param>
            /// <param name="newAlertEnable">New alert category</param>
            /// <param name="unreadAlertEnable">Unread alert category</param>
            /// <param name="ans">Service answer</param>
            public AnpcEnableReq(byte conType, AnpCatIdBitMask newAlertEnable, AnpCatIdBitMask unreadAlertEnable, AnpcAnsContent ans)
            {
                // The three references are stored as given. Encode calls Encode on each of them,
                // so none may be null.
                ConType = conType;
                NewAlertEnable = newAlertEnable;
                UnreadAlertEnable = unreadAlertEnable;
                Ans = ans;
            }

            #region encode

            public DataBlock Encode()
            {
                // The layout is the conType byte, then the two category masks and the answer
                // union, each preceded by zero bytes until the count is a multiple of that
                // member's alignment. Masks align to 1, so they sit at bytes 1–2 and 3–4, and the
                // union starts at byte 5 rounded up to AnpcAnsContent.Alignment.
                var msg = new DataBlock();

                // uint8_t conType;
                while (msg.Count % sizeof(byte) != 0)
                    msg.Add((byte)0);
                msg.Add(ConType);

                // struct anp_cat_id_bit_mask new_alert_enable;
                while (msg.Count % AnpCatIdBitMask.Alignment != 0)
                    msg.Add((byte)0);
                msg.Add(NewAlertEnable.Encode());

                // struct anp_cat_id_bit_mask unread_alert_enable;
                while (msg.Count % AnpCatIdBitMask.Alignment != 0)
                    msg.Add((byte)0);
                msg.Add(UnreadAlertEnable.Encode());

                // union anpc_ans_content ans;
                while (msg.Count % AnpcAnsContent.Alignment != 0)
                    msg.Add((byte)0);
                msg.Add(Ans.Encode());

                return msg;
            }

            #endregion
        }

        /// <summary>
        /// ANP profile client enable response
        /// </summary>
        /// <remarks>
        /// Loosely based on anpc_enable_rsp_t
        /// </remarks>
        public class AnpcEnableRsp
        {
            /// <summary>
            /// Status value
            /// </summary>
            public byte Status { get; private set; }

            /// <summary>
            /// Alert Notification Server content
            /// </summary>
            public AnpcAnsContent Ans { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="data">Message data from which to construct</param>
            /// <param name="offset">Offset in the message data to start constructing</param>
            public AnpcEnableRsp(byte[] data, ref int offset)
            {
                // uint8_t status;
                Status = Utility.ReadUInt8(data, offset++);

                // union anpc_ans_content ans;
                offset = (offset + AnpcAnsContent.Alignment - 1) / AnpcAnsContent.Alignment * AnpcAnsContent.Alignment;
                // The rounding above moves offset up to the next multiple of
                // AnpcAnsContent.Alignment, matching the zero bytes the encoder places before the
                // union. For example, with alignment 2, a status at byte 0 leaves offset at 1,
                // which becomes 2.
                Ans = new AnpcAnsContent(data, ref offset);
            }

            #region encode/decode

            #endregion
        }

        /// <summary>
        /// Alert Notification Control Point Profile Server Notification command
        /// </summary>
        /// <remarks>
        /// Loosely based on anpc_cmp_evt_t
        /// </remarks>
        public class AnpcCmpEvt : IEncodable
        {
            /// <summary>
            /// Operation code ID
            /// </summary>
            public byte Operation { get; private set; }

            /// <summary>
            /// Status of operation
            /// </summary>
            public byte Status { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="operation">Operation code</param>
            /// <param name="status">Status</param>
            public AnpcCmpEvt(byte operation, byte status)
            {
                Operation = operation;
                Status = status;
            }

            #region encode

            public DataBlock Encode()
            {
                // Operation then status, two bytes with no padding, because both fields are one
                // byte.
                var msg = new DataBlock();

                // uint8_t operation;
                while (msg.Count % sizeof(byte) != 0)
                    msg.Add((byte)0);
                msg.Add(Operation);

                // uint8_t status;
                while (msg.Count % sizeof(byte) != 0)
                    msg.Add((byte)0);
                msg.Add(Status);

                return msg;
            }

            #endregion
        }

        /// <summary>
        /// Alert Notification Service read command
        /// </summary>
        /// <remarks>
        /// Loosely based on anpc_read_cmd_t
        /// </remarks>
        public class AnpcReadCmd : IEncodable
        {
            /// <summary>
            /// Read operation code
            /// </summary>
            public byte Operation { get; private set; }

            /// <summary>
            /// Attribute code to read
            /// </summary>
            public byte ReadCode { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="operation">Read operation code</param>
            /// <param name="readCode">Attribute code to read</param>
            public AnpcReadCmd(byte operation, byte readCode)
            {
                Operation = operation;
                ReadCode = readCode;
            }

            #region encode

            public DataBlock Encode()
            {
                // Operation at byte 0 and the attribute code at byte 1. There is no trailing
                // padding.
                var msg = new DataBlock();

                // uint8_t operation;
                while (msg.Count % sizeof(byte) != 0)
                    msg.Add((byte)0);
                msg.Add(Operation);

                // uint8_t readCode;
                while (msg.Count % sizeof(byte) != 0)
                    msg.Add((byte)0);
                msg.Add(ReadCode);

                return msg;
            }

            #endregion
        }

        /// <summary>
        /// Client Control Point profile server write command
        /// </summary>
        /// <remarks>
        /// Loosely based on anpc_write_cmd_t
        /// </remarks>
        public class AnpcWriteCmd : IEncodable
        {
            /// <summary>
            /// Write operation code
            /// </summary>
            public byte Operation { get; private set; }

            /// <summary>
            /// Attribute code to write
            /// </summary>
            public byte WriteCode { get; private set; }

            /// <summary>
            /// Value to write
            /// </summary>
            public AnpcWriteValueTag Value { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="operation">Write operation code</param>
            /// <param name="writeCode">Attribute code to write</param>
            /// <param name="value">Value to write</param>
            public AnpcWriteCmd(byte operation, byte writeCode, AnpcWriteValueTag value)
            {
                Operation = operation;
                WriteCode = writeCode;
                Value = value;
            }

            #region encode

            public DataBlock Encode()
            {
                // Operation and write code occupy bytes 0 and 1. The value union then starts at
                // the next multiple of AnpcWriteValueTag.Alignment (2), which is byte 2, so no pad
                // byte is needed. Value must not be null.
                var msg = new DataBlock();

                // uint8_t operation;
                while (msg.Count % sizeof(byte) != 0)
                    msg.Add((byte)0);
                msg.Add(Operation);

                // uint8_t writeCode;
                while (msg.Count % sizeof(byte) != 0)
                    msg.Add((byte)0);
                msg.Add(WriteCode);

                // union anpc_value_tag value;
                while (msg.Count % AnpcWriteValueTag.Alignment != 0)
                    msg.Add((byte)0);
                msg.Add(Value.Encode());

                return msg;
            }

            #endregion
        }

        /// <summary>
        /// Indication by the server with the value for a characteristic
        /// </summary>
        public class AnpcValueInd
        {
            /// <summary>
            /// Received attribute code
            /// </summary>
            public byte AttCode { get; private set; }

            /// <summary>
            /// Attribute value
            /// </summary>
            public AnpcValueTag Value { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="data">Received data to parse</param>
            /// <param name="offset">Current index of buffer to parse (byte granularity) - shall be updated to account for bytes consumed</param>
            public AnpcValueInd(byte[] data, ref int offset)
            {
                // The attribute code comes first and the value union follows at the next even
                // index. For example, starting at 0, the code is byte 0, byte 1 is skipped, and
                // the union is read from byte 2.
                AttCode = Utility.ReadUInt8(data, offset++);

                offset = (offset + AnpcValueTag.Alignment - 1) / AnpcValueTag.Alignment * AnpcValueTag.Alignment;
                // AnpcValueTag reads through its own copies of offset. After this call, offset
                // still points at the start of the union, not past it.
                Value = new AnpcValueTag(data, ref offset);
            }
        }

        /// <summary>
        /// Alert Notification profile client value tag
        /// </summary>
        public class AnpcValueTag : IEncodable
        {
            // Present if Supported New Alert Category and/or Supported Unread Alert Category characteristic has been found in the service.
            public AnpCatIdBitMask SuppCat { get; private set; }

            // Present if New Alert characteristic has been found in the service.
            public AnpNewAlert NewAlert { get; private set; }

            // Present if Unread Alert Status characteristic has been found in the service.
            public AnpUnreadAlert UnreadAlert { get; private set; }

            // Present if New Alert Client Char Cfg and/or Unread Alert Client Char Cfg descriptor has been found in the service.
            public UInt16 NtfCfg { get; private set; }

            /// <summary>
            /// Value tag constructor (for supported categories)
            /// </summary>
            /// <param name="suppCat">Supported categories</param>
            public AnpcValueTag(AnpCatIdBitMask suppCat)
            {
                // Each typed constructor records which member is active. Encode writes only that
                // member, and the others are set to null or 0.
                usedVariable = AnpcValueTag.UsedVariable.SuppCat;
                SuppCat = suppCat;
                NewAlert = null;
                UnreadAlert = null;
                NtfCfg = 0;
            }

            /// <summary>
            /// Value tag constructor (for new alert)
            /// </summary>
            /// <param name="newAlert">New alert</param>
            public AnpcValueTag(AnpNewAlert newAlert)
            {
                usedVariable = AnpcValueTag.UsedVariable.NewAlert;
                NewAlert = newAlert;
                SuppCat = null;
                UnreadAlert = null;
                NtfCfg = 0;
            }

            /// <summary>
            /// Value tag constructor (for unread alert)
            /// </summary>
            /// <param name="unreadAlert">Unread alert</param>
            public AnpcValueTag(AnpUnreadAlert unreadAlert)
            {
                usedVariable = AnpcValueTag.UsedVariable.UnreadAlert;
                UnreadAlert = unreadAlert;
                SuppCat = null;
                NewAlert = null;
                NtfCfg = 0;
            }

            /// <summary>
            /// Value tag constructor (for notification configuration)
            /// </summary>
            /// <param name="ntfCfg">Notification configuration</param>
            public AnpcValueTag(UInt16 ntfCfg)
            {
                usedVariable = AnpcValueTag.UsedVariable.NtfCfg;
                NtfCfg = ntfCfg;
                SuppCat = null;
                NewAlert = null;
                UnreadAlert = null;
            }

            /// <summary>
            /// Parse value tag
            /// </summary>
            /// <param name="data">Data to read from</param>
            /// <param name="offset">Current index of buffer to read (byte granularity) - shall be updated to account for skipped bytes</param>
            public AnpcValueTag(byte[] data, ref int offset)
           {
                // Every member is tried from the same start on a private copy of offset, so
                // several members can be filled from the same bytes and the caller's offset never
                // moves. A read that throws leaves its member null or 0. usedVariable keeps its
                // default, the first enum member.
                try
                {
                    int tempOffset = offset;
                    SuppCat = new AnpCatIdBitMask(data, ref tempOffset);
                }
                catch
                {
                    // Parsing failed - we were not trying to send supported categories
                }

                try
                {
                    int tempOffset = offset;
                    NewAlert = new AnpNewAlert(data, ref tempOffset);
                }
                catch
                {
                    // Parsing failed - we were not trying to send a new alert
                }

                try
                {
                    int tempOffset = offset;
                    UnreadAlert = new AnpUnreadAlert(data, ref tempOffset);
                }
                catch
                {
                    // Parsing failed - we were not trying to send an unread alert
                }

                try
                {
                    // NtfCfg is read at the start rounded up to an even index. For example, offset
                    // 3 reads from byte 4, matching the UInt16 alignment of the union.
                    int tempOffset = (offset + 1) / 2 * 2;      // Align to 2
                    NtfCfg = Utility.ReadUInt16LittleEndian(data, tempOffset);
                }
                catch
                {
                    // Parsing failed - we were not trying to send a notification configuration
                }
            }

            #region encode

            public DataBlock Encode()
            {
                // This writes the active member, then zero bytes until at least Alignment bytes
                // are out. A two-byte mask or unread-alert value needs no pad, and a four-byte new
                // alert is written whole. The active member must not be null.
                var dataType = new DataBlock();
                var valueTag = new DataBlock();

                switch (usedVariable)
                {
                    case AnpcValueTag.UsedVariable.SuppCat:
                        valueTag = SuppCat.Encode();
                        break;
                    case AnpcValueTag.UsedVariable.NewAlert:
                        valueTag = NewAlert.Encode();
                        break;
                    case AnpcValueTag.UsedVariable.UnreadAlert:
                        valueTag = UnreadAlert.Encode();
                        break;
                    case AnpcValueTag.UsedVariable.NtfCfg:
                        valueTag.Add(NtfCfg);
                        break;
                    default:
                        break;
                }
                dataType.Add(valueTag);

                // Pad upper bits if less than variable size
                for (int i = valueTag.Count; i < Alignment; i++)
                {
                    dataType.Add((byte)0);
                }

                return dataType;
            }

            /// <summary>
            /// Alignment (use alignment of biggest variable)
            /// </summary>
            public static int Alignment
            {
                // Only NtfCfg is wider than a byte, so this is 2. Parsers round offsets up to an
                // even index before the union, and Encode pads shorter members to two bytes.
                get { return Math.Max(Math.Max(Math.Max(Math.Max(sizeof(byte), sizeof(byte)), sizeof(byte)), sizeof(byte)), sizeof(UInt16)); }
            }

            /// <summary>
            /// enum UsedVariable
            /// </summary>
            private enum UsedVariable
            {
                /// <summary>
                /// The order matters: a tag built by the parsing constructor is left at the first
                /// member, so SuppCat is what its Encode writes.
                /// </summary>
                SuppCat,
                NewAlert,
                UnreadAlert,
                NtfCfg,
            };

            private UsedVariable usedVariable;

            #endregion
        }

        /// <summary>
        /// Client Control Point profile write value tag
        /// </summary>
        /// <remarks>
        /// Loosely based on anpc_write_value_tag_t
        /// </remarks>
        public class AnpcWriteValueTag : IEncodable
        {
            // Present if write code is ANPC_CMD_CTNL_PT_WR and write type is ANPC_CTNL_PT_TYPE
            public AnpCtnlPt CtnlPt { get; private set; }

            // Present if write code is ANPC_NEW_ALERT_CMD_NTF_CFG_WR
            // and/or ANPC_URD_ALERT_CMD_NTF_CFG_CO write type is ANPC_NTF_CFG_TYPE
            public UInt16 NewAlertNtfCfgOrUnreadAlertStatusNtfCfg { get; private set; }

            /// <summary>
            /// Write value tag constructor (for control point)
            /// </summary>
            /// <param name="ctnlPt">Control point command</param>
            public AnpcWriteValueTag(AnpCtnlPt ctnlPt)
            {
                // Encode writes only the member chosen by the constructor; the other member is
                // cleared.
                usedVariable = AnpcWriteValueTag.UsedVariable.CtnlPt;
                CtnlPt = ctnlPt;
                NewAlertNtfCfgOrUnreadAlertStatusNtfCfg = 0;
            }

            /// <summary>
            /// Write value tag constructor (for notification configuration)
            /// </summary>
            /// <param name="newAlertNtfCfgOrUnreadAlertStatusNtfCfg">(New) unread alert status notification configuration</param>
            public AnpcWriteValueTag(UInt16 newAlertNtfCfgOrUnreadAlertStatusNtfCfg)
            {
                usedVariable = AnpcWriteValueTag.UsedVariable.NewAlertNtfCfgOrUnreadAlertStatusNtfCfg;
                NewAlertNtfCfgOrUnreadAlertStatusNtfCfg = newAlertNtfCfgOrUnreadAlertStatusNtfCfg;
                CtnlPt = null;
            }

            /// <summary>
            /// Parse write tag
            /// </summary>
            /// <param name="data">Data to read from</param>
            /// <param name="offset">Current index of buffer to read (byte granularity) - shall be updated to account for skipped bytes</param>
            public AnpcWriteValueTag(byte[] data, ref int offset)
            {
                // Both members are read from the same start on copies of offset. The caller's
                // offset is unchanged, and usedVariable stays at CtnlPt, the first enum member.
                try
                {
                    int tempOffset = offset;
                    CtnlPt = new AnpCtnlPt(data, ref tempOffset);
                }
                catch
                {
                    // Parsing failed - we were not trying to send a control point command
                }

                try
                {
                    // The configuration is read at the next even index. For example, offset 5
                    // reads bytes 6 and 7.
                    int tempOffset = (offset + 1) / 2 * 2;      // Align to 2
                    NewAlertNtfCfgOrUnreadAlertStatusNtfCfg = Utility.ReadUInt16LittleEndian(data, tempOffset);
                }
                catch
                {
                    // Parsing failed - we were not trying to send a notification configuration
                }
            }

            #region encode

            public DataBlock Encode()
            {
                // This writes the active member, then zero bytes until Alignment bytes are out. A
                // control point already encodes to two bytes, so it gets no padding.
                var dataType = new DataBlock();
                var valueTag = new DataBlock();

                switch (usedVariable)
                {
                    case AnpcWriteValueTag.UsedVariable.CtnlPt:
                        valueTag = CtnlPt.Encode();
                        break;
                    case AnpcWriteValueTag.UsedVariable.NewAlertNtfCfgOrUnreadAlertStatusNtfCfg:
                        valueTag.Add(NewAlertNtfCfgOrUnreadAlertStatusNtfCfg);
                        break;
                    default:
                        break;
                }
                dataType.Add(valueTag);

                // Pad upper bits if less than variable size
                for (int i = valueTag.Count; i < Alignment; i++)
                {
                    dataType.Add((byte)0);
                }

                return dataType;
            }

            /// <summary>
            /// Alignment (use alignment of biggest variable)
            /// </summary>
            public static int Alignment
            {
                // This is 2 because of the UInt16 member. AnpcWriteCmd pads to this value before
                // placing the union.
                get { return Math.Max(Math.Max(Math.Max(Math.Max(sizeof(byte), sizeof(byte)), sizeof(byte)), sizeof(byte)), sizeof(UInt16)); }
            }

            /// <summary>
            /// enum UsedVariable
            /// </summary>
            private enum UsedVariable
            {
                CtnlPt,
                NewAlertNtfCfgOrUnreadAlertStatusNtfCfg,
            };

            private UsedVariable usedVariable;

            #endregion
        }
    }
}
