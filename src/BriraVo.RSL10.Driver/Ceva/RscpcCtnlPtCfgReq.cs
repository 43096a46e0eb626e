/**
 ****************************************************************************************
 *
 * @file RscpcCtnlPtCfgReq.cs
 *
 * @brief This request message is send by the application to configure the RSC Service
 *  Control Point Characteristic.
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * RSCPC_CTNL_PT_CFG_REQ
     *
     * @brief This command is send by the application to configure the RSC Service Control Point Characteristic
     */
    public class RscpcCtnlPtCfgReq : IEncodable
    {
        // The operation code
        public byte Operation { get; private set; }

        // The control point request
        public RscpScCtnlPtReq ScCtnlPt { get; private set; }

        /// <summary>
        /// scCtnlPt must not be null, since Encode calls its Encode.
        /// </summary>
        public RscpcCtnlPtCfgReq(byte operation, RscpScCtnlPtReq scCtnlPt)
        {
            this.Operation = operation;
            this.ScCtnlPt = scCtnlPt;
        }

        public DataBlock Encode()
        {
            DataBlock prccpcr = new DataBlock();

            while (prccpcr.Count % 1 != 0) prccpcr.Add((byte)0);
            prccpcr.Add(this.Operation);
            while (prccpcr.Count % RscpScCtnlPtReq.Alignment != 0) prccpcr.Add((byte)0);
            // After the one-byte operation, zero bytes pad up to RscpScCtnlPtReq.Alignment. With
            // an alignment of 2, one byte goes in and the request starts at offset 2.
            prccpcr.Add(this.ScCtnlPt.Encode());

            return prccpcr;
        }
    }
}
