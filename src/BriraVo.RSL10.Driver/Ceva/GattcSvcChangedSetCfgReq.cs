namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Set Service Changed indication configuration in DB.
    /// </summary>
    public class GattcSvcChangedSetCfgReq : IEncodable
    {
        /// <summary>
        /// New configuration
        /// </summary>
        public ushort IndCfg
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="indCfg">New configuration</param>
        public GattcSvcChangedSetCfgReq(ushort indCfg)
        {
            IndCfg = indCfg;
        }

        /// <summary>
        /// Encodes into a data block.
        /// </summary>
        /// <returns>Data block.</returns>
        public DataBlock Encode()
        {
            // The block starts empty, so the padding loop adds nothing and IndCfg is the whole
            // payload, with no trailing padding.
            var ret = new DataBlock();

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* indCfg */
            ret.Add(IndCfg);

            return ret;
        }
    }
}
