namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GLPC register request
    /// </summary>
    public class GlpcRegisterReq : IEncodable
    {
        /// <summary>
        /// Bonding information
        /// </summary>
        public byte MeasCtxEn { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpcRegisterReq class.
        /// </summary>
        /// <param name="measCtxEn">Bonding information</param>
        public GlpcRegisterReq(byte measCtxEn)
        {
            this.MeasCtxEn = measCtxEn;
        }

        /// <summary>
        /// Encode an instance to DataBlock
        /// </summary>
        /// <returns> An instance of DataBlock</returns>
        public DataBlock Encode()
        {
            DataBlock dblock = new DataBlock();

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add measCtxEn value
            dblock.Add(this.MeasCtxEn);

            // The result is a single byte, measCtxEn, with no padding before or after it. The
            // leading loop adds nothing.
            return dblock;
        }
    }
}
