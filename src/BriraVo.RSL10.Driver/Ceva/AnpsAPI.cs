using System;
using System.Linq;

namespace BriraVo.RSL10.Driver
{
    namespace Ceva
    {
        /// <summary>
        /// Control point client database structure for one peer device
		/// </summary>
        public class AnpsDbCfg : IEncodable
        {
            // Supported new alert category and content discription (bitfield)
            public AnpCatIdBitMask SuppNewAlertCat { get; private set; }

            // Supported unread alert category and content discription (bitfield)
            public AnpCatIdBitMask SuppUnreadAlertCat { get; private set; }

            /// <summary>
            /// AnpsDbCfg constructor
            /// </summary>
            /// <param name="suppNewAlertCat">Supported new alert category and content</param>
            /// <param name="suppUnreadAlertCat">Supported unread alert category and content</param>
            public AnpsDbCfg(AnpCatIdBitMask suppNewAlertCat, AnpCatIdBitMask suppUnreadAlertCat)
            {
                // Both masks are stored as given and must be non-null before Encode is called.
                SuppNewAlertCat = suppNewAlertCat;
                SuppUnreadAlertCat = suppUnreadAlertCat;
            }

            #region encode/decode

            public DataBlock Encode()
            {
                // Two category masks back to back, four bytes in total: new alert categories at
                // bytes 0–1, unread alert categories at bytes 2–3. Mask alignment is 1, so no pad
                // goes between them.
                var msg = new DataBlock();

                // struct anp_cat_id_bit_mask suppNewAlertCat;
                while (msg.Count % AnpCatIdBitMask.Alignment != 0)
                    msg.Add((byte)0);
                msg.Add(SuppNewAlertCat.Encode());

                // struct anp_cat_id_bit_mask suppUnreadAlertCat;
                while (msg.Count % AnpCatIdBitMask.Alignment != 0)
                    msg.Add((byte)0);
                msg.Add(SuppUnreadAlertCat.Encode());

                return msg;
            }

            #endregion
        }

        /// <summary>
        /// ANP profile server enable request.
		/// </summary>
        public class AnpsEnableReq : IEncodable
        {
            // New alert client configuration descriptor value
            public UInt16 NewAlertNtfCfg { get; private set; }

            // Unread alert client configuration descriptor value
            public UInt16 UnreadAlertStatusNtfCfg { get; private set; }

            /// <summary>
            /// AnpsEnableReq constructor
            /// </summary>
            /// <param name="newAlertNtfCfg">New alert notification configuration value</param>
            /// <param name="unreadAlertStatusNtfCfg">Unread alert notification configuration value</param>
            public AnpsEnableReq(UInt16 newAlertNtfCfg, UInt16 unreadAlertStatusNtfCfg)
            {
                NewAlertNtfCfg = newAlertNtfCfg;
                UnreadAlertStatusNtfCfg = unreadAlertStatusNtfCfg;
            }

            #region encode/decode

            public DataBlock Encode()
            {
                // Two UInt16 values aligned to 2: the first at bytes 0–1, the second at bytes 2–3,
                // with no padding.
                var msg = new DataBlock();

                // uint16_t newAlertNtfCfg;
                while (msg.Count % sizeof(UInt16) != 0)
                    msg.Add((byte)0);
                msg.Add(NewAlertNtfCfg);

                // uint16_t unreadAlertStatusNtfCfg;
                while (msg.Count % sizeof(UInt16) != 0)
                    msg.Add((byte)0);
                msg.Add(UnreadAlertStatusNtfCfg);

                return msg;
            }

            #endregion
        }

        /// <summary>
        /// ANP profile server enable response.
		/// </summary>
        public class AnpsEnableRsp
        {
            // Status value
            public byte Status { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="data">Message data from which to construct</param>
            /// <param name="offset">Offset in the message data to start constructing</param>
            public AnpsEnableRsp(byte[] data, ref int offset)
            {
                // The response holds only a status byte, so offset advances by exactly one.
                Status = Utility.ReadUInt8(data, offset++);
            }

            #region encode/decode

            #endregion
        }

        /// <summary>
        /// Control point profile server notification command
        /// </summary>
        public class AnpsCmpEvt : IEncodable
        {
            // Operation code ID
            public byte Operation { get; private set; }

            // Status of operation
            public byte Status { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="operation">Operation code</param>
            /// <param name="status">Status</param>
            public AnpsCmpEvt(byte operation, byte status)
            {
                Operation = operation;
                Status = status;
            }

            #region encode

            public DataBlock Encode()
            {
                // Operation then status, two bytes; the padding loops never add anything for
                // one-byte fields.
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
        /// ANP profile server notification of alert command
        /// </summary>
        public class AnpsNtfAlertCmd : IEncodable
        {
            // Operation code ID
            public byte Operation { get; private set; }

            // Value of the update
            public AnpsValueTag Value { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="operation">Operation code</param>
            /// <param name="value">Value of the update</param>
            public AnpsNtfAlertCmd(byte operation, AnpsValueTag value)
            {
                Operation = operation;
                Value = value;
            }

            #region encode

            public DataBlock Encode()
            {
                // Operation is at byte 0. AnpsValueTag.Alignment is 1, so the union starts at byte
                // 1 with no pad. Value must not be null.
                var msg = new DataBlock();

                // uint8_t operation;
                while (msg.Count % sizeof(byte) != 0)
                    msg.Add((byte)0);
                msg.Add(Operation);

                // union anps_value_tag value;
                while (msg.Count % AnpsValueTag.Alignment != 0)
                    msg.Add((byte)0);
                msg.Add(Value.Encode());

                return msg;
            }

            #endregion
        }

        /// <summary>
        /// Notification immediate request notification for a characteristic notification
        /// </summary>
        public class AnpsNtfImmediateReqInd
        {
            // Type of alert (new or unread alert)
            public byte AlertType { get; private set; }

            // Category notification configuration
            public AnpCatIdBitMask CatNtfCfg { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="data">Data to read from</param>
            /// <param name="offset">Current index of buffer to read (byte granularity) - shall be updated to account
            /// for skipped bytes</param>
            public AnpsNtfImmediateReqInd(byte[] data, ref int offset)
            {
                // Alert type comes first. Mask alignment is 1, so the rounding below leaves offset
                // unchanged, and the mask occupies the next two bytes. A full parse advances
                // offset by 3.
                AlertType = Utility.ReadUInt8(data, offset++);

                // align structure
                offset = (offset + AnpCatIdBitMask.Alignment - 1) / AnpCatIdBitMask.Alignment * AnpCatIdBitMask.Alignment;

                CatNtfCfg = new AnpCatIdBitMask(data, ref offset);
            }
        }

        /// <summary>
        /// Notification status update request notification for a characteristic notification
        /// </summary>
        public class AnpsNtfStatusUpdateInd
        {
            // Type of alert (new or unread alert)
            public byte AlertType { get; private set; }

            // Notification configuration value
            public UInt16 NtfCccCfg { get; private set; }

            // Category notification configuration
            public AnpCatIdBitMask CatNtfCfg { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="data">Data to read from</param>
            /// <param name="offset">Current index of buffer to read (byte granularity) - shall be updated to account
            /// for skipped bytes</param>
            public AnpsNtfStatusUpdateInd(byte[] data, ref int offset)
            {
                // Worked layout from offset 0: alert type at byte 0, pad at byte 1, configuration
                // at bytes 2–3, mask at bytes 4–5, and offset ends at 6. From offset 1, the type
                // is byte 1 and the configuration starts at byte 2 with no pad.
                AlertType = Utility.ReadUInt8(data, offset++);

                // align data
                offset = (offset + sizeof(UInt16) - 1) / sizeof(UInt16) * sizeof(UInt16);
                NtfCccCfg = Utility.ReadUInt16LittleEndian(data, offset);
                offset += sizeof(UInt16);

                // Mask alignment is 1, so this rounding keeps offset as it is.
                offset = (offset + AnpCatIdBitMask.Alignment - 1) / AnpCatIdBitMask.Alignment * AnpCatIdBitMask.Alignment;
                CatNtfCfg = new AnpCatIdBitMask(data, ref offset);
            }
        }

        /// <summary>
        /// Characteristic value structure for ANPS_NTF_ALERT_CMD
        /// </summary>
        public class AnpsValueTag : IEncodable
        {
            // New alert value
            public AnpNewAlert NewAlert { get; private set; }

            // Unread alert value
            public AnpUnreadAlert UnreadAlertStatus { get; private set; }

            /// <summary>
            /// AnpaValueTag constructor for new alert characteristic
            /// </summary>
            /// <param name="newAlert"></param>
            public AnpsValueTag(AnpNewAlert newAlert)
            {
                // Encode writes only the member picked here; the other member is set to null.
                usedVariable = AnpsValueTag.UsedVariable.NewAlert;
                NewAlert = newAlert;
                UnreadAlertStatus = null;
            }

            /// <summary>
            /// AnpaValueTag constructor for unread alert characteristic
            /// </summary>
            /// <param name="unreadAlertStatus"></param>
            public AnpsValueTag(AnpUnreadAlert unreadAlertStatus)
            {
                usedVariable = AnpsValueTag.UsedVariable.UnreadAlertStatus;
                UnreadAlertStatus = unreadAlertStatus;
                NewAlert = null;
            }

            /// <summary>
            /// ANPS value tag constructor
            /// </summary>
            /// <param name="data">Data to parse</param>
            /// <param name="offset">Offset into the data to parse</param>
            public AnpsValueTag(byte[] data, ref int offset)
            {
                // Both members are parsed from the same start on copies of offset, so the caller's
                // offset does not move, and both can be set from the same bytes. usedVariable
                // stays at NewAlert, the first enum member.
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
                    UnreadAlertStatus = new AnpUnreadAlert(data, ref tempOffset);
                }
                catch
                {
                    // Parsing failed - we were not trying to send an unread alert status
                }
            }

            #region encode/decode

            public DataBlock Encode()
            {
                /// Variable that will hold the message
                var dataType = new DataBlock();

                // Selected variable
                DataBlock anpaValue = new DataBlock();

                // This writes the active member, then pads only if the result is shorter than
                // Alignment (1). Neither alert encoding is that short.
                switch (usedVariable)
                {
                    case AnpsValueTag.UsedVariable.NewAlert:
                        anpaValue = NewAlert.Encode();
                        break;
                    case AnpsValueTag.UsedVariable.UnreadAlertStatus:
                        anpaValue = UnreadAlertStatus.Encode();
                        break;
                }
                dataType.Add(anpaValue);

                // Pad upper bits if less than variable size
                for (int i = anpaValue.Count; i < Alignment; i++)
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
                // Both members consist only of bytes, so the union aligns to 1. AnpsNtfAlertCmd
                // relies on this to place the value directly after the operation byte.
                get { return sizeof(byte); }
            }

            /// <summary>
            /// enum UsedVariable
            /// </summary>
            private enum UsedVariable
            {
                NewAlert,
                UnreadAlertStatus,
            };
            private UsedVariable usedVariable;

            #endregion
        }

        /// <summary>
        /// Unread alert status structure - used to exchange unread alert values
        /// </summary>
        public class AnpUnreadAlert : IEncodable
        {
            // Category ID
            public byte CatId { get; private set; }

            // Number of unread alerts
            public byte NbUnreadAlert { get; private set; }

            /// <summary>
            /// AnpUnreadAlert constructor
            /// </summary>
            /// <param name="catId"></param>
            /// <param name="nbUnreadAlert"></param>
            public AnpUnreadAlert(byte catId, byte nbUnreadAlert)
            {
                CatId = catId;
                NbUnreadAlert = nbUnreadAlert;
            }

            /// <summary>
            /// Parse unread alert
            /// </summary>
            /// <param name="data">Data to read from</param>
            /// <param name="offset">Current index of buffer to read (byte granularity) - shall be updated to account
            /// for skipped bytes</param>
            public AnpUnreadAlert(byte[] data, ref int offset)
            {
                // uint8_t catId;
                CatId = Utility.ReadUInt8(data, offset++);

                // uint8_t nbUnreadAlert;
                NbUnreadAlert = Utility.ReadUInt8(data, offset++);
            }

            #region encode

            public DataBlock Encode()
            {
                // Category then count, two bytes; Alignment is 1, so no pad is added.
                var dataType = new DataBlock();

                // uint8_t catId;
                while (dataType.Count % sizeof(byte) != 0)
                    dataType.Add((byte)0);
                dataType.Add(CatId);

                // uint8_t nbUnreadAlert;
                while (dataType.Count % sizeof(byte) != 0)
                    dataType.Add((byte)0);
                dataType.Add(NbUnreadAlert);

                // Pad upper bits if less than variable size
                while (dataType.Count % Alignment != 0)
                    dataType.Add((byte)0);

                return dataType;
            }

            /// <summary>
            /// Alignment
            /// </summary>
            public static int Alignment
            {
                // The largest member is one byte, so this is 1.
                get { return Math.Max(Math.Max(sizeof(byte), sizeof(byte)), sizeof(byte)); }
            }

            #endregion
        }
    }
}
