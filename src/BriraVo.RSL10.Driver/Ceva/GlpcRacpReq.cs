namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GLPC RACP request
    /// </summary>
    public class GlpcRacpReq : IEncodable
    {
        /// <summary>
        /// RACP request
        /// </summary>
        public GlpRacpReq RacpReq { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpcRacpReq class.
        /// </summary>
        /// <param name="racpReq">RACP request</param>
        public GlpcRacpReq(GlpRacpReq racpReq)
        {
            this.RacpReq = racpReq;
        }

        /// <summary>
        /// Encode an instance to DataBlock
        /// </summary>
        /// <returns> An instance of DataBlock</returns>
        public DataBlock Encode()
        {
            DataBlock dblock = new DataBlock();

            // padding minimal zero to align datablock with GlpRacpReq.Alignment
            while (dblock.Count % GlpRacpReq.Alignment != 0)
            {
                dblock.Add((byte)0);
            }

            // The block is fresh, so no padding precedes the request and the result is exactly the
            // RacpReq encoding. The caller must place it at a multiple of 4.
            dblock.Add(this.RacpReq.Encode());

            return dblock;
        }
    }
}
