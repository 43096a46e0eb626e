using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Glucose Facing Time
    /// </summary>
    public class GlpFacingTime : IEncodable
    {
        /// <summary>
        /// Alignment of data block
        /// </summary>
        public static int Alignment
        {
            // This reduces to PrfDateTime.Alignment, and never less than 1, since both members are
            // PrfDateTime.
            get { return Math.Max(Math.Max(1, PrfDateTime.Alignment), PrfDateTime.Alignment); }
        }

        /// <summary>
        /// Minimum Facing Time
        /// </summary>
        public PrfDateTime FacetimeMin { get; private set; }

        /// <summary>
        /// Maximal Facing Time
        /// </summary>
        public PrfDateTime FacetimeMax { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpFacingTime class.
        /// </summary>
        /// <param name="facetimeMin">Minimum Facing Time</param>
        /// <param name="facetimeMax">Maximal Facing Time</param>
        public GlpFacingTime(PrfDateTime facetimeMin, PrfDateTime facetimeMax)
        {
            this.FacetimeMin = facetimeMin;
            this.FacetimeMax = facetimeMax;
        }

        /// <summary>
        /// Initializes a new instance of the GlpFacingTime class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlpFacingTime(byte[] data, ref int offset)
        {
            // padding minimal zero to align datablock
            offset = ((offset + PrfDateTime.Alignment - 1) / PrfDateTime.Alignment) * PrfDateTime.Alignment;
            // The decoder rounds the absolute index into data up to a multiple of
            // PrfDateTime.Alignment, while Encode pads relative to its own block start. The two
            // agree only when the structure starts at a multiple of that alignment.
            this.FacetimeMin = new PrfDateTime(data, ref offset);

            // padding minimal zero to align datablock
            offset = ((offset + PrfDateTime.Alignment - 1) / PrfDateTime.Alignment) * PrfDateTime.Alignment;
            // FacetimeMax starts at the first aligned position after the bytes FacetimeMin
            // consumed, which mirrors the padding Encode inserts between the two.
            this.FacetimeMax = new PrfDateTime(data, ref offset);
        }

        /// <summary>
        /// Encode an instance to DataBlock
        /// </summary>
        /// <returns> An instance of DataBlock</returns>
        public DataBlock Encode()
        {
            DataBlock dblock = new DataBlock();

            // padding minimal zero to align datablock with PrfDateTime.Alignment
            while (dblock.Count % PrfDateTime.Alignment != 0)
            {
                dblock.Add((byte)0);
            }

            dblock.Add(this.FacetimeMin.Encode());

            // padding minimal zero to align datablock with PrfDateTime.Alignment
            while (dblock.Count % PrfDateTime.Alignment != 0)
            {
                dblock.Add((byte)0);
            }

            dblock.Add(this.FacetimeMax.Encode());

            // fill minimal bytes to align to Alignment
            while (dblock.Count % Alignment != 0)
            {
                dblock.Add((byte)0);
            }

            return dblock;
        }
    }
}
