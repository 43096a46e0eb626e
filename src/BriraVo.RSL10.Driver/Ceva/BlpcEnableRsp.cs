namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * BlpcEnableRsp
     *
     ****************************************************************************************/

    /// <summary>
    ///  Enable BLP client role task step response
    /// </summary>
    public class BlpcEnableRsp
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Received data</param>
        /// <param name="offset">Read offset</param>
        public BlpcEnableRsp(byte[] data, ref int offset)
        {
            // Status comes first and is read unaligned.
            Status = Utility.ReadUInt8(data, offset++);
            // Rounds offset up to a multiple of BpsContent.Alignment before the content, e.g.
            // offset 1 with alignment 2 becomes 2, and offset 5 with alignment 4 becomes 8.
            offset = ((offset + BpsContent.Alignment - 1) / BpsContent.Alignment) * BpsContent.Alignment;
            this.Bps   = new BpsContent(data, ref offset);
        }

        /// <summary>
        /// ATT status value:
        ///         PRF_ERR_OK                :  0x00
        ///         PRF_ERR_PROC_IN_PROGRESS  :  0x80
        ///         PRF_ERR_INVALID_PARAM     :  0x81
        ///         PRF_ERR_REQ_DISALLOWED    :  0x82
        /// Get the Status
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Get the Discovered BPS attributes
        /// </summary>
        public BpsContent Bps { get; private set; }
    }
}
