namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GLPC read Features response
    /// </summary>
    public class GlpcReadFeaturesRsp
    {
        /// <summary>
        /// Glucose Featuress
        /// </summary>
        public ushort Features { get; private set; }

        /// <summary>
        /// Status of read request
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpcReadFeaturesRsp class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlpcReadFeaturesRsp(byte[] data, ref int offset)
        {
            // variables
            int alignOffset;

            // add right alignment bytes before features
            alignOffset = (offset + 1) / 2 * 2;

            // parse  features value
            this.Features = Utility.ReadUInt16LittleEndian(data, alignOffset);
            // Features is read at the offset rounded up to even. From offset 1 it takes bytes 2
            // and 3, status is byte 4, and offset ends at 5.
            offset = alignOffset + 2;

            // parse  status value
            this.Status = Utility.ReadUInt8(data, offset++);
        }
    }
}
