namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GLPC enable response
    /// </summary>
    public class GlpcEnableRsp
    {
        /// <summary>
        /// Status
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// glucose characteristics
        /// </summary>
        public GlsContent Gls { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpcEnableRsp class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlpcEnableRsp(byte[] data, ref int offset)
        {
            // parse  status value
            this.Status = Utility.ReadUInt8(data, offset++);

            // After the single status byte the offset is rounded up to GlsContent.Alignment, so
            // from offset 0 Gls starts at index GlsContent.Alignment.
            offset = ((offset + GlsContent.Alignment - 1) / GlsContent.Alignment) * GlsContent.Alignment;
            this.Gls = new GlsContent(data, ref offset);
        }
    }
}
