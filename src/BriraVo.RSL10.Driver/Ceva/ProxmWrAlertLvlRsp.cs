/**
 ****************************************************************************************
 *
 * @file ProxmWrAlertLvlRsp.cs
 *
 * @brief Write Alert Level Response message containing operation completion status.
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * PROXM_WR_ALERT_LVL_RSP
     *
     * @brief Write Alert Level Response
     */
    public class ProxmWrAlertLvlRsp
    {
        // status
        public byte Status { get; private set; }

        /// <summary>
        /// The whole parameter is one status byte. Offset advances by one so the caller can read on
        /// past it.
        /// </summary>
        public ProxmWrAlertLvlRsp(byte[] data, ref int offset)
        {
            this.Status = Utility.ReadUInt8(data, offset++);
        }
    }
}
