/**
 ****************************************************************************************
 *
 * @file RscpcEnableReq.cs
 *
 * @brief Enable Request message used by Profile Client to inform Profile Server to enable features.
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * RSCPC_ENABLE_REQ
     *
     * @brief Enable Request
     */
    public class RscpcEnableReq : IEncodable
    {
        // Connection type
        public byte ConType { get; private set; }

        // RSCPC_RSCS content
        public RscpcRscsContent Rscs { get; private set; }

        /// <summary>
        /// rscs must not be null, since Encode calls its Encode.
        /// </summary>
        public RscpcEnableReq(byte conType, RscpcRscsContent rscs)
        {
            this.ConType = conType;
            this.Rscs = rscs;
        }

        public DataBlock Encode()
        {
            DataBlock prrer = new DataBlock();
            while (prrer.Count % 1 != 0) prrer.Add((byte)0);
            prrer.Add(this.ConType);
            while (prrer.Count % RscpcRscsContent.Alignment != 0) prrer.Add((byte)0);
            // Zero bytes after the one-byte connection type bring the content to a multiple of
            // RscpcRscsContent.Alignment. This matches the rounding RscpcEnableRsp applies after
            // its status byte.
            prrer.Add(this.Rscs.Encode());

            return prrer;
        }
    }
}
