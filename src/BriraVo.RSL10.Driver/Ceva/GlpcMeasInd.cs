namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GLP measurement indication
    /// </summary>
    public class GlpcMeasInd
    {
        /// <summary>
        /// sequence number of indication message
        /// </summary>
        public ushort SeqNum { get; private set; }

        /// <summary>
        /// Measurement value
        /// </summary>
        public GlpMeas MeasVal { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpcMeasInd class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlpcMeasInd(byte[] data, ref int offset)
        {
            // variables
            int alignOffset;

            // add right alignment bytes before seqNum
            alignOffset = (offset + 1) / 2 * 2;

            // parse  seqNum value
            this.SeqNum = Utility.ReadUInt16LittleEndian(data, alignOffset);
            offset = alignOffset + 2;

            // padding minimal zero to align datablock
            offset = ((offset + GlpMeas.Alignment - 1) / GlpMeas.Alignment) * GlpMeas.Alignment;
            // The sequence number takes two bytes and the offset then rounds up to 4. From offset
            // 0 the measurement therefore starts at 4, after two skipped bytes.
            this.MeasVal = new GlpMeas(data, ref offset);
        }
    }
}
