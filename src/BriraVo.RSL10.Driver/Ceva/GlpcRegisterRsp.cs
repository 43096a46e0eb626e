namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GLPC register response
    /// </summary>
    public class GlpcRegisterRsp
    {
        /// <summary>
        /// Status
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpcRegisterRsp class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlpcRegisterRsp(byte[] data, ref int offset)
        {
            // parse  status value
            this.Status = Utility.ReadUInt8(data, offset++);
        }
    }
}
