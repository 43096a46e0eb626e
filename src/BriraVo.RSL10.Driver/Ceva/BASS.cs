namespace BriraVo.RSL10.Driver
{
    namespace Ceva
    {
        /// <summary>
        /// Indication by the server that battery level notifications will be sent if the battery level has changed.
        /// </summary>
        public class BassBattLevelNtfCfgInd
        {
            /// <summary>
            /// Connection index
            /// </summary>
            public byte Conidx { get; private set; }

            /// <summary>
            /// Field containing the state of the <char>_CLIENT_CFG descriptor
            /// </summary>
            public byte NtfCfg { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="data"></param>
            /// <param name="offset"></param>
            public BassBattLevelNtfCfgInd(byte[] data, ref int offset)
            {
                // The connection index comes first, then a one-byte configuration, so offset
                // advances by exactly 2.
                Conidx = Utility.ReadUInt8(data, offset++);
                NtfCfg = Utility.ReadUInt8(data, offset++);
            }
        }

        /// <summary>
        /// Battery service server - battery level update request
        /// </summary>
        public class BassBattLevelUpdReq : IEncodable
        {
            /// <summary>
            /// BAS instance 
            /// </summary>
            public byte BasInstance { get; private set; }

            /// <summary>
            /// Battery level to update
            /// </summary>
            public byte BattLevel { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="basInstance"></param>
            /// <param name="battLevel"></param>
            public BassBattLevelUpdReq(byte basInstance, byte battLevel)
            {
                BasInstance = basInstance;
                BattLevel = battLevel;
            }

            #region encode

            public DataBlock Encode()
            {
                // Instance number at byte 0 and level at byte 1, with no padding.
                var msg = new DataBlock();

                // basinstance
                while (msg.Count % sizeof(byte) != 0)
                    msg.Add(0);
                msg.Add(BasInstance);

                // battLevel
                while (msg.Count % sizeof(byte) != 0)
                    msg.Add(0);
                msg.Add(BattLevel);

                return msg;
            }

            #endregion
        }

        /// <summary>
        /// Battery service server - battery level update response
        /// </summary>
        public class BassBattLevelUpdRsp
        {
            /// <summary>
            /// Status
            /// </summary>
            public byte Status { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="data"></param>
            /// <param name="offset"></param>
            public BassBattLevelUpdRsp(byte[] data, ref int offset)
            {
                // The response holds only a status byte, so offset advances by one.
                Status = Utility.ReadUInt8(data, offset++);
            }
        }

        /// <summary>
        /// Battery service server, enable request.
        /// This request enables the <service>_SERVICE profile role.
        /// </summary>
        public class BassEnableReq : IEncodable
        {
            /// <summary>
            /// Connection index
            /// </summary>
            public byte Conidx { get; private set; }

            /// <summary>
            /// Battery level notification configuration
            /// </summary>
            public byte NtfCfg { get; private set; }

            /// <summary>
            /// Old value of battery levels
            /// </summary>
            public OldBattLvlArray OldBattLvl { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="conidx"></param>
            /// <param name="ntfCfg"></param>
            /// <param name="oldBattLvl"></param>
            public BassEnableReq(byte conidx, byte ntfCfg, OldBattLvlArray oldBattLvl)
            {
                // OldBattLvl must be non-null, because Encode calls its Encode.
                Conidx = conidx;
                NtfCfg = ntfCfg;
                OldBattLvl = oldBattLvl;
            }

            #region encode

            public DataBlock Encode()
            {
                // conidx and ntfCfg take bytes 0 and 1. The old battery level array starts at the
                // next multiple of OldBattLvlArray.Alignment, with zero bytes filling any gap.
                var msg = new DataBlock();

                // conidx
                while (msg.Count % sizeof(byte) != 0)
                    msg.Add(0);
                msg.Add(Conidx);

                // ntfCfg
                while (msg.Count % sizeof(byte) != 0)
                    msg.Add(0);
                msg.Add(NtfCfg);

                // oldbattlvl array
                while (msg.Count % OldBattLvlArray.Alignment != 0)
                    msg.Add(0);
                msg.Add(OldBattLvl.Encode());

                return msg;
            }

            #endregion
        }

        /// <summary>
        /// Battery service server, enable response.
        /// </summary>
        public class BassEnableRsp
        {
            /// <summary>
            /// Connection index
            /// </summary>
            public byte Conidx { get; private set; }

            /// <summary>
            /// Status
            /// </summary>
            public byte Status { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="data"></param>
            /// <param name="offset"></param>
            public BassEnableRsp(byte[] data, ref int offset)
            {
                // The connection index is read before the status, and offset advances by exactly
                // 2.
                Conidx = Utility.ReadUInt8(data, offset++);
                Status = Utility.ReadUInt8(data, offset++);
            }
        }
    }
}
