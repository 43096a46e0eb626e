/**
 ****************************************************************************************
 *
 * @file ProxmRdRsp.cs
 *
 * @brief Read Response message containing service disc client alert level.
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * PROXM_RD_RSP
     *
     * @brief Read response
     */
    public class ProxmRdRsp
    {
        // Service code
        public byte SvcCode { get; private set; }

        // ATT status
        public byte Status { get; private set; }

        // Alert level value
        public byte Value { get; private set; }

        /// <summary>
        /// Three single-byte fields with no padding between them, read in the order SvcCode,
        /// Status, Value. Offset ends three bytes past its start.
        /// </summary>
        public ProxmRdRsp(byte[] data, ref int offset)
        {
            this.SvcCode = Utility.ReadUInt8(data, offset++);
            this.Status = Utility.ReadUInt8(data, offset++);
            this.Value = Utility.ReadUInt8(data, offset++);
        }
    }
}
