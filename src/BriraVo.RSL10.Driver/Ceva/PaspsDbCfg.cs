/**
 ****************************************************************************************
 *
 * @file PaspsDbCfg.cs
 *
 * @brief Database configuration structure.
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * PASPS_DB_CFG
     *
     * @brief Database configuration
     */
    public class PaspsDbCfg : IEncodable
    {
        // Alert Status info
        public byte AlertStatus { get; private set; }

        // ringer setting info
        public byte RingerSetting { get; private set; }

        /// <summary>
        /// Keeps both bytes as given; neither constructor nor Encode checks their range.
        /// </summary>
        public PaspsDbCfg(byte alertStatus, byte ringerSetting)
        {
            this.AlertStatus = alertStatus;
            this.RingerSetting = ringerSetting;
        }

        /// <summary>
        /// Emits exactly two bytes, AlertStatus then RingerSetting. The Count % 1 loops never add
        /// padding because every count is a multiple of 1, so no gap or trailing zero appears. The
        /// fields are written back to back, and a caller that places this block needs no extra
        /// alignment beyond one byte.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock pdc = new DataBlock();
            while (pdc.Count % 1 != 0) pdc.Add((byte)0);
            pdc.Add(this.AlertStatus);
            while (pdc.Count % 1 != 0) pdc.Add((byte)0);
            pdc.Add(this.RingerSetting);

            return pdc;
        }
    }
}
