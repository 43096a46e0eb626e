namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GLPS RACP request received indication
    /// </summary>
    public class GlpsRacpReqRcvInd
    {
        /// <summary>
        /// Gets the RACP request received
        /// </summary>
        public GlpRacpReq RacpReq { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpsRacpReqRcvInd class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlpsRacpReqRcvInd(byte[] data, ref int offset)
        {
            // The offset is rounded up to a multiple of 4, GlpRacpReq.Alignment, before the
            // request is decoded, so offset 2 becomes 4.
            offset = ((offset + GlpRacpReq.Alignment - 1) / GlpRacpReq.Alignment) * GlpRacpReq.Alignment;
            this.RacpReq = new GlpRacpReq(data, ref offset);
        }
    }
}
