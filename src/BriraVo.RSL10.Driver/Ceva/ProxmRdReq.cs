/**
 ****************************************************************************************
 *
 * @file ProxmRdReq.cs
 *
 * @brief Read Request message to read service disc client alert level.
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * PROXM_RD_REQ
     *
     * @brief Read Request
     */
    public class ProxmRdReq : IEncodable
    {
        // Service code
        public byte SvcCode { get; private set; }

        public ProxmRdReq(byte svcCode)
        {
            this.SvcCode = svcCode;
        }

        /// <summary>
        /// One byte, the service code. A one-byte field needs no padding, so the block is exactly
        /// one byte long.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock parr = new DataBlock();
            while (parr.Count % 1 != 0) parr.Add((byte)0);
            parr.Add(this.SvcCode);

            return parr;
        }
    }
}
