namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GLPS indication/notification configuration indication
    /// </summary>
    public class GlpsCfgIndntfInd
    {
        /// <summary>
        /// Event configuration (4 lsb must be 0)
        /// </summary>
        public byte EvtCfg { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpsCfgIndntfInd class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlpsCfgIndntfInd(byte[] data, ref int offset)
        {
            // parse  evtCfg value
            this.EvtCfg = Utility.ReadUInt8(data, offset++);
        }
    }
}
