/**
 ****************************************************************************************
 *
 * @file PaspcWriteValueTag.cs
 *
 * @brief Private Alert Status Profile client Write Value tag structure
 *
 ****************************************************************************************
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * To be used in Ringer Control Point write and Client Configuration update.
     */
    public class PaspcWriteValueTag : IEncodable
    {
        // The struct can contain one of these values at a time.
        private enum UsedVariable
        {
            RingerCtnlPt,
            AlertStatusNtfCfgOrRingerSettingNtfCfg
        }

        // The struct can contain one of the values at any one time; this indicates which.
        private UsedVariable usedVariable;

        public static int Alignment { get { return 2; } }

        // The control point request
        public byte RingerCtnlPt { get; private set; }

        // The bitfield indicating the current state of notification configuration. Used for Alert Status notification and Alert Status Write.
        // Also used for Ringer Setting notification and Ringer Setting Write.
        public UInt16 AlertStatusNtfCfgOrRingerSettingNtfCfg { get; private set; }

        /// <summary>
        /// An integer constant that fits in a byte binds here rather than to the UInt16 overload. A
        /// constant such as 300 fits only UInt16.
        /// </summary>
        public PaspcWriteValueTag(byte ringerCtnlPt)
        {
            this.usedVariable = UsedVariable.RingerCtnlPt;
            this.RingerCtnlPt = ringerCtnlPt;
            this.AlertStatusNtfCfgOrRingerSettingNtfCfg = 0;
        }

        public PaspcWriteValueTag(UInt16 alertStatusNtfCfgOrRingerSettingNtfCfg)
        {
            this.usedVariable = UsedVariable.AlertStatusNtfCfgOrRingerSettingNtfCfg;
            this.AlertStatusNtfCfgOrRingerSettingNtfCfg = alertStatusNtfCfgOrRingerSettingNtfCfg;
            this.RingerCtnlPt = 0;
        }

        /// <summary>
        /// Both views are read from the same start, and offset is not advanced. A view that cannot
        /// be read stays 0, and no exception leaves this constructor. usedVariable is not set, so
        /// Encode writes RingerCtnlPt.
        /// </summary>
        public PaspcWriteValueTag(byte[] data, ref int offset)
        {
            try
            {
                this.RingerCtnlPt = Utility.ReadUInt8(data, offset);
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
            DataBlock pspwVt = new DataBlock();
            DataBlock tempUnion = new DataBlock();

            switch (this.usedVariable)
            {
                case UsedVariable.RingerCtnlPt:
                    {
                        tempUnion.Add(this.RingerCtnlPt);
                        break;
                    }
                case UsedVariable.AlertStatusNtfCfgOrRingerSettingNtfCfg:
                    {
                        tempUnion.Add(this.AlertStatusNtfCfgOrRingerSettingNtfCfg);
                        break;
                    }
            }

            pspwVt.Add(tempUnion);
            // Pads the union to 2 bytes, so a RingerCtnlPt value is followed by one zero byte.
            for (int i = tempUnion.Count; i < sizeof(UInt16); i++) pspwVt.Add((byte)0);

            return pspwVt;
        }
    }
}
