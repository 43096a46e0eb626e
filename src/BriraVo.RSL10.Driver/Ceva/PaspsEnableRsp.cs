/**
 ****************************************************************************************
 *
 * @file PaspsEnableRsp.cs
 *
 * @brief Enable Response message used by Profile Server to confirm that feature are
 *  enabled.
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * PASPS_ENABLE_RSP
     *
     * @brief Enable Response
     */
    public class PaspsEnableRsp
    {
        // status
        public byte Status { get; private set; }

        /// <summary>
        /// Decode only: reads the one status byte and advances offset by one.
        /// </summary>
        public PaspsEnableRsp(byte[] data, ref int offset)
        {
            this.Status = Utility.ReadUInt8(data, offset++);
        }
    }
}
