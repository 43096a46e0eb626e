namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GLPS send measurement without context
    /// </summary>
    public class GlpsSendMeasWithoutCtxCmd : IEncodable
    {
        /// <summary>
        /// Gets or sets the sequence number
        /// </summary>
        public ushort SeqNum { get; private set; }

        /// <summary>
        /// Gets or sets the measurement value
        /// </summary>
        public GlpMeas Meas { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpsSendMeasWithoutCtxCmd class.
        /// </summary>
        /// <param name="seqNum">Sequence number</param>
        /// <param name="meas">Measurement value</param>
        public GlpsSendMeasWithoutCtxCmd(ushort seqNum, GlpMeas meas)
        {
            this.SeqNum = seqNum;
            this.Meas = meas;
        }

        /// <summary>
        /// Encode an instance to DataBlock
        /// </summary>
        /// <returns> An instance of DataBlock</returns>
        public DataBlock Encode()
        {
            DataBlock dblock = new DataBlock();

            // padding minimal zero to align datablock with 2
            while (dblock.Count % 2 != 0)
            {
                dblock.Add((byte)0);
            }

            // add seqNum value
            dblock.Add(this.SeqNum);

            // padding minimal zero to align datablock with GlpMeas.Alignment
            while (dblock.Count % GlpMeas.Alignment != 0)
            {
                dblock.Add((byte)0);
            }

            // seqNum fills bytes 0 and 1, two zero bytes follow, and the 20-byte measurement
            // occupies bytes 4 to 23. That gives 24 bytes with no trailing fill.
            dblock.Add(this.Meas.Encode());

            return dblock;
        }
    }
}
