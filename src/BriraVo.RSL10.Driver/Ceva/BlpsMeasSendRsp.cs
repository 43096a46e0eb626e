namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * BlpsMeasSendRsp
     *
     ****************************************************************************************/

    /// <summary>
    ///  Measurement confirmation
    /// </summary>
    public class BlpsMeasSendRsp
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Received data</param>
        /// <param name="offset">Read offset</param>
        public BlpsMeasSendRsp(byte[] data, ref int offset)
        {
            // Conidx then Status, one byte each with no alignment; offset moves on by two. This is
            // the same layout BlpsEnableRsp reads.
            this.Conidx     = Utility.ReadUInt8(data, offset++);
            Status = Utility.ReadUInt8(data, offset++);
        }

        /// <summary>
        /// conidx Connection index
        ///         First profile: 'END_CONIDX_0'
        ///         Second profile: 'END_CONIDX_1'
        /// Get Connection index
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>
        /// Status Status of the measurement send operation:
        ///         ATT_ERR_NO_ERROR
        ///         PRF_ERR_REQ_DISALLOWED
        /// Get the Status
        /// </summary>
        public byte Status { get; private set; }
    }
}
