namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GLPS enable PRF
    /// </summary>
    public class GlpsEnableReq : IEncodable
    {
        /// <summary>
        /// Gets or sets the event configuration
        /// </summary>
        public ushort EvtCfg { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpsEnableReq class.
        /// </summary>
        /// <param name="evtCfg">Event configuration</param>
        public GlpsEnableReq(ushort evtCfg)
        {
            this.EvtCfg = evtCfg;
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

            // add evtCfg value
            dblock.Add(this.EvtCfg);

            // The result is the two bytes of evtCfg. The leading loop adds nothing on a fresh
            // block, and no trailing fill follows.
            return dblock;
        }
    }
}
