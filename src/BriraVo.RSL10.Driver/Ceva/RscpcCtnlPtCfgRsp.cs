/**
 ****************************************************************************************
 *
 * @file RscpcCtnlPtCfgRsp.cs
 *
 * @brief Response by the profile client to send the status of the configuration of
 *  Control Point Characteristic.
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * RSCPC_CTNL_PT_CFG_RSP
     *
     * @brief Response by the profile client to send the status of the configuration of
     *  Control Point Characteristic
     */
    public class RscpcCtnlPtCfgRsp
    {
        // Control point response
        public RscpScCtnlPtRsp CtnlPtRsp { get; private set; }

        public RscpcCtnlPtCfgRsp(byte[] data, ref int offset)
        {
            // Rounds offset up to the response's alignment before decoding. At offset 0 nothing is
            // skipped.
            offset = (offset + RscpScCtnlPtRsp.Alignment - 1) / RscpScCtnlPtRsp.Alignment * RscpScCtnlPtRsp.Alignment;
            this.CtnlPtRsp = new RscpScCtnlPtRsp(data, ref offset);
        }
    }
}
