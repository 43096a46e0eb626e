/**
 ****************************************************************************************
 *
 * @file ProxmEnableReq.cs
 *
 * @brief Enable Request message used by Profile Client to inform Profile Server to enable
 *  features.
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * PROXM_ENABLE_REQ
     *
     * @brief Enable Request
     */
    public class ProxmEnableReq : IEncodable
    {
        // Connection type PROXM_CON_*
        public byte ConType { get; private set; }

        // Link Loss Service Info
        public SvcContent Lls { get; private set; }

        // Immediate Alert Info
        public SvcContent Ias { get; private set; }

        // Tx Power Service Info
        public SvcContent Txps { get; private set; }

        /// <summary>
        /// The three service contents must not be null, since Encode calls Encode on each of them.
        /// </summary>
        public ProxmEnableReq(byte conType, SvcContent lls, SvcContent ias, SvcContent txps)
        {
            this.ConType = conType;
            this.Lls = lls;
            this.Ias = ias;
            this.Txps = txps;
        }

        public DataBlock Encode()
        {
            DataBlock pmer = new DataBlock();
            while (pmer.Count % 1 != 0) pmer.Add((byte)0);
            pmer.Add(this.ConType);
            while (pmer.Count % SvcContent.Alignment != 0) pmer.Add((byte)0);
            // Zero bytes after the one-byte ConType bring Lls to a multiple of
            // SvcContent.Alignment, and the same padding goes before Ias and Txps. Field order and
            // padding make up the wire layout, so neither may change.
            pmer.Add(this.Lls.Encode());
            while (pmer.Count % SvcContent.Alignment != 0) pmer.Add((byte)0);
            pmer.Add(this.Ias.Encode());
            while (pmer.Count % SvcContent.Alignment != 0) pmer.Add((byte)0);
            pmer.Add(this.Txps.Encode());

            return pmer;
        }
    }
}
