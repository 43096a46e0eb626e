/**
 ****************************************************************************************
 *
 * @file RscpcEnableRsp.cs
 *
 * @brief Enable Response message used by Profile Server to confirm that feature are
 *  enabled.
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * RSCPC_ENABLE_RSP
     *
     * @brief Enable Response
     */
    public class RscpcEnableRsp
    {
        // status
        public byte Status { get; private set; }

        // RSCPC_RSCS content
        public RscpcRscsContent Rscs { get; private set; }

        public RscpcEnableRsp(byte[] data, ref int offset)
        {
            this.Status = Utility.ReadUInt8(data, offset++);
            // Skips the padding after the status byte: with an alignment of 2, offset 1 becomes 2
            // before the content is decoded.
            offset = (offset + RscpcRscsContent.Alignment - 1) / RscpcRscsContent.Alignment * RscpcRscsContent.Alignment;
            this.Rscs = new RscpcRscsContent(data, ref offset);
        }
    }
}
