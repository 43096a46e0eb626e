/**
 ****************************************************************************************
 *
 * @file ProxmWrAlertLvlReq.cs
 *
 * @brief Write Alert Level Request message to write link loss alert level
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * PROXM_WR_ALERT_LVL_REQ
     *
     * @brief Write Alert Level Request
     */
    public class ProxmWrAlertLvlReq : IEncodable
    {
        // Service code
        public byte SvcCode { get; private set; }

        // Link loss alert level
        public byte Lvl { get; private set; }

        public ProxmWrAlertLvlReq(byte svcCode, byte lvl)
        {
            this.SvcCode = svcCode;
            this.Lvl = lvl;
        }

        /// <summary>
        /// Two bytes with no padding: byte 0 is the service code and byte 1 the alert level.
        /// Swapping the two Add calls would swap their meaning on the wire.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock pwalreq = new DataBlock();
            while (pwalreq.Count % 1 != 0) pwalreq.Add((byte)0);
            pwalreq.Add(this.SvcCode);
            while (pwalreq.Count % 1 != 0) pwalreq.Add((byte)0);
            pwalreq.Add(this.Lvl);

            return pwalreq;
        }
    }
}
