namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GLPC RACP response
    /// </summary>
    public class GlpcRacpRsp
    {
        /// <summary>
        /// RACP Response
        /// </summary>
        public GlpRacpRsp RacpRsp { get; private set; }

        /// <summary>
        /// Status
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpcRacpRsp class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlpcRacpRsp(byte[] data, ref int offset)
        {
            // The response is aligned to 2 before decoding. Status is then read at whatever offset
            // the response leaves, with no further alignment.
            offset = ((offset + GlpRacpRsp.Alignment - 1) / GlpRacpRsp.Alignment) * GlpRacpRsp.Alignment;
            this.RacpRsp = new GlpRacpRsp(data, ref offset);

            // parse  status value
            this.Status = Utility.ReadUInt8(data, offset++);
        }
    }
}
