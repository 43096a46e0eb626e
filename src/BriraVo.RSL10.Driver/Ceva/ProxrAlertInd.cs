/**
 ****************************************************************************************
 *
 * @file ProxrAlertInd.cs
 *
 * @brief Alert Indication message to notify Host that an alert level has been written.
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * PROXR_ALERT_IND
     *
     * @brief Alert Indication
     */
    public class ProxrAlertInd
    {
        // Connection index
        public byte Conidx { get; private set; }

        // LLS alert level
        public byte AlertLvl { get; private set; }

        // Service char code
        public byte CharCode { get; private set; }

        /// <summary>
        /// Three consecutive bytes, Conidx, AlertLvl, CharCode, with no padding since each is one
        /// byte. Offset ends three bytes past its start.
        /// </summary>
        public ProxrAlertInd(byte[] data, ref int offset)
        {
            this.Conidx = Utility.ReadUInt8(data, offset++);
            this.AlertLvl = Utility.ReadUInt8(data, offset++);
            this.CharCode = Utility.ReadUInt8(data, offset++);
        }
    }
}
