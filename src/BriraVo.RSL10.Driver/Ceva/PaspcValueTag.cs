/**
 ****************************************************************************************
 *
 * @file PaspcValueTag.cs
 *
 * @brief Private Alert Status Profile client Value tag structure
 *
 ****************************************************************************************
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * To be used in Alert Status notification, Alert Status Write, Ringer Setting notification, and Ringer Setting Write responses.
     */
    public class PaspcValueTag : IEncodable
    {
        // The struct can contain one of these values at a time.
        private enum UsedVariable
        {
            AlertStatusOrRingerSetting,
            AlertStatusNtfCfgOrRingerSettingNtfCfg
        }

        // The struct can contain one of the values at any one time; this indicates which.
        private UsedVariable usedVariable;

        public static int Alignment { get { return 2; } }

        // The status flags bitfield. Used for Alert Status notification and Alert Status Write.
        public byte AlertStatusOrRingerSetting { get; private set; }

        // The bitfield indicating the current state of notification configuration. Used for Alert Status notification and Alert Status Write.
        // Also used for Ringer Setting notification and Ringer Setting Write.
        public UInt16 AlertStatusNtfCfgOrRingerSettingNtfCfg { get; private set; }

        /// <summary>
        /// An integer constant that fits in a byte binds here rather than to the UInt16 overload. A
        /// constant such as 300 fits only UInt16.
        /// </summary>
        public PaspcValueTag(byte alertStatusOrRingerSetting)
        {
            this.usedVariable = UsedVariable.AlertStatusOrRingerSetting;

            this.AlertStatusOrRingerSetting = alertStatusOrRingerSetting;
            this.AlertStatusNtfCfgOrRingerSettingNtfCfg = 0;
        }

        public PaspcValueTag(UInt16 alertStatusNtfCfgOrRingerSettingNtfCfg)
        {
            this.usedVariable = UsedVariable.AlertStatusNtfCfgOrRingerSettingNtfCfg;

            this.AlertStatusNtfCfgOrRingerSettingNtfCfg = alertStatusNtfCfgOrRingerSettingNtfCfg;
            this.AlertStatusOrRingerSetting = 0;
        }

        /// <summary>
        /// Both views are read from the same start, and offset is not advanced. A view that cannot
        /// be read stays 0, and no exception leaves this constructor. usedVariable is not set, so
        /// Encode writes AlertStatusOrRingerSetting.
        /// </summary>
        public PaspcValueTag(byte[] data, ref int offset)
        {
            try
            {
                this.AlertStatusOrRingerSetting = Utility.ReadUInt8(data, offset);
            }
            catch { }
            try
            {
                // The UInt16 view sits on an even offset, e.g. 3 becomes 4. The byte view uses
                // offset unchanged.
                int offsetBuf = (offset + 1) / 2 * 2;
                this.AlertStatusNtfCfgOrRingerSettingNtfCfg = Utility.ReadUInt16LittleEndian(data, offsetBuf);
            }
            catch { }
        }

        public DataBlock Encode()
        {
            DataBlock pspcValueTag = new DataBlock();
            DataBlock tempUnion = new DataBlock();

            switch (this.usedVariable)
            {
                case UsedVariable.AlertStatusOrRingerSetting:
                    {
                        tempUnion.Add(this.AlertStatusOrRingerSetting);
                        break;
                    }
                case UsedVariable.AlertStatusNtfCfgOrRingerSettingNtfCfg:
                    {
                        tempUnion.Add(this.AlertStatusNtfCfgOrRingerSettingNtfCfg);
                        break;
                    }
            }

            pspcValueTag.Add(tempUnion);
            // Pads the union to sizeof(UInt16) = 2 bytes, so a byte member is followed by one zero
            // byte.
            for (int i = tempUnion.Count; i < sizeof(UInt16); i++) pspcValueTag.Add((byte)0);

            return pspcValueTag;
        }
    }
}
