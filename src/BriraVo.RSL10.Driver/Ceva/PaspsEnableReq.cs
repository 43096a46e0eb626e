/**
 ****************************************************************************************
 *
 * @file PaspsEnableReq.cs
 *
 * @brief Enable Request message used by Profile Client to inform Profile Server to enable
 *  features.
 *
 ****************************************************************************************
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * PASPS_ENABLE_REQ
     *
     * @brief Enable Request
     */
    public class PaspsEnableReq : IEncodable
    {
        //  Alert Status notification: stop/notify (+ind)/indicate
        public UInt16 AlertStatusNtfCfg { get; private set; }

        // Ringer Setting notification: stop/notify (+ind)/indicate
        public UInt16 RingerSettingNtfCfg { get; private set; }

        public PaspsEnableReq(UInt16 alertStatusNtfCfg, UInt16 ringerSettingNtfCfg)
        {
            this.AlertStatusNtfCfg = alertStatusNtfCfg;
            this.RingerSettingNtfCfg = ringerSettingNtfCfg;
        }

        /// <summary>
        /// Both UInt16 fields already land on even offsets, AlertStatusNtfCfg at byte 0 and
        /// RingerSettingNtfCfg at byte 2. The result is 4 bytes with no padding inserted.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock per = new DataBlock();
            while (per.Count % 2 != 0) per.Add((byte)0);
            per.Add(this.AlertStatusNtfCfg);
            while (per.Count % 2 != 0) per.Add((byte)0);
            per.Add(this.RingerSettingNtfCfg);

            return per;
        }
    }
}
