/**
 ****************************************************************************************
 *
 * @file ProxmEnableRsp.cs
 *
 * @brief Enable Response message used by Profile Server to confirm that feature are
 *  enabled.
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * PROXM_ENABLE_RSP
     *
     * @brief Enable Response
     */
    public class ProxmEnableRsp
    {
        // status
        public byte Status { get; private set; }

        // Found Link Loss Service Info
        public SvcContent Lls { get; private set; }

        // Found Immediate Alert Info
        public SvcContent Ias { get; private set; }

        // Found Tx Power Service Info
        public SvcContent Txps { get; private set; }

        /// <summary>
        /// Same layout as ProxmEnableReq writes, with a status byte in place of ConType, then three
        /// service contents, each starting at a multiple of SvcContent.Alignment.
        /// </summary>
        public ProxmEnableRsp(byte[] data, ref int offset)
        {
            this.Status = Utility.ReadUInt8(data, offset++);
            // Rounds up to the next multiple: with an alignment of 4, offset 1 becomes 4 and
            // offset 8 stays 8.
            offset = (offset + SvcContent.Alignment - 1) / SvcContent.Alignment * SvcContent.Alignment;
            this.Lls = new SvcContent(data, ref offset);
            offset = (offset + SvcContent.Alignment - 1) / SvcContent.Alignment * SvcContent.Alignment;
            this.Ias = new SvcContent(data, ref offset);
            offset = (offset + SvcContent.Alignment - 1) / SvcContent.Alignment * SvcContent.Alignment;
            this.Txps = new SvcContent(data, ref offset);
        }
    }
}
