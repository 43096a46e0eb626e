using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GLPC enable request
    /// </summary>
    public class GlpcEnableReq : IEncodable
    {
        /// <summary>
        /// Type of connection (0: none; 1: standard; 2: secured)
        /// </summary>
        public byte ConType { get; private set; }

        /// <summary>
        /// glucose characteristics
        /// </summary>
        public GlsContent Gls { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpcEnableReq class.
        /// </summary>
        /// <param name="conType">Type of connection (0: none; 1: standard; 2: secured)</param>
        /// <param name="gls">glucose characteristics</param>
        public GlpcEnableReq(byte conType, GlsContent gls)
        {
            this.ConType = conType;
            this.Gls = gls;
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

            // add conType value
            dblock.Add(this.ConType);

            // padding minimal zero to align datablock with GlsContent.Alignment
            while (dblock.Count % GlsContent.Alignment != 0)
            {
                dblock.Add((byte)0);
            }

            // conType leaves the count at 1, which rounds up to GlsContent.Alignment itself, so
            // Gls always begins at that index. No trailing fill follows it.
            dblock.Add(this.Gls.Encode());

            return dblock;
        }
    }
}
