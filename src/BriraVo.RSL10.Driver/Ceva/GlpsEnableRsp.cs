namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GLPS enable response
    /// </summary>
    public class GlpsEnableRsp
    {
        /// <summary>
        /// Gets or sets the status of request
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpsEnableRsp class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlpsEnableRsp(byte[] data, ref int offset)
        {
            // parse  status value
            this.Status = Utility.ReadUInt8(data, offset++);
        }
    }
}
