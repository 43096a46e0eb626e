namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GLPC Measurement context
    /// </summary>
    public class GlpcMeasCtxInd
    {
        /// <summary>
        /// sequence number of indication message
        /// </summary>
        public ushort SeqNum { get; private set; }

        /// <summary>
        /// Measurement context information
        /// </summary>
        public GlpMeasCtx Ctx { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpcMeasCtxInd class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlpcMeasCtxInd(byte[] data, ref int offset)
        {
            // variables
            int alignOffset;

            // add right alignment bytes before seqNum
            alignOffset = (offset + 1) / 2 * 2;

            // parse  seqNum value
            this.SeqNum = Utility.ReadUInt16LittleEndian(data, alignOffset);
            offset = alignOffset + 2;

            // padding minimal zero to align datablock
            offset = ((offset + GlpMeasCtx.Alignment - 1) / GlpMeasCtx.Alignment) * GlpMeasCtx.Alignment;
            // The sequence number takes two bytes and the offset then rounds up to 4. From offset
            // 0 the context therefore starts at 4, after two skipped bytes.
            this.Ctx = new GlpMeasCtx(data, ref offset);
        }
    }
}
