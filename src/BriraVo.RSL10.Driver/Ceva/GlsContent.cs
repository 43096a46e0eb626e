using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Glucose service content
    /// </summary>
    public class GlsContent : IEncodable
    {
        /// <summary>
        /// Alignment of data block
        /// </summary>
        public static int Alignment
        {
            // This takes the largest of the three member alignments. GlpcEnableReq and
            // GlpcEnableRsp align the whole structure to this value.
            get { return Math.Max(Math.Max(Math.Max(1, PrfSvc.Alignment), Chars4Array.Alignment), Descs3Array.Alignment); }
        }

        /// <summary>
        /// char. service description
        /// </summary>
        public PrfSvc Svc { get; private set; }

        /// <summary>
        /// glucose characteristics
        /// </summary>
        public Chars4Array Chars { get; private set; }

        /// <summary>
        /// characteristic and client configuration descriptors
        /// </summary>
        public Descs3Array Descs { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlsContent class.
        /// </summary>
        /// <param name="svc">char. service description</param>
        /// <param name="chars">glucose characteristics</param>
        /// <param name="descs">characteristic and client configuration descriptors</param>
        public GlsContent(PrfSvc svc, Chars4Array chars, Descs3Array descs)
        {
            this.Svc = svc;
            this.Chars = chars;
            this.Descs = descs;
        }

        /// <summary>
        /// Initializes a new instance of the GlsContent class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlsContent(byte[] data, ref int offset)
        {
            // parse  svc value
            offset = ((offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment) * PrfSvc.Alignment;
            // Each member is preceded by rounding the absolute offset up to that member's
            // alignment, so the gaps depend on where the previous member ended rather than on a
            // fixed layout.
            this.Svc = new PrfSvc(data, ref offset);

            // parse  chars value
            offset = ((offset + Chars4Array.Alignment - 1) / Chars4Array.Alignment) * Chars4Array.Alignment;
            this.Chars = new Chars4Array(data, ref offset);

            // parse  descs value
            offset = ((offset + Descs3Array.Alignment - 1) / Descs3Array.Alignment) * Descs3Array.Alignment;
            // The member order Svc, Chars, Descs must match Encode, since each position depends on
            // where the member before it ended.
            this.Descs = new Descs3Array(data, ref offset);
        }

        /// <summary>
        /// Encode an instance to DataBlock
        /// </summary>
        /// <returns> An instance of DataBlock</returns>
        public DataBlock Encode()
        {
            DataBlock dblock = new DataBlock();

            // padding minimal zero to align datablock with PrfSvc.Alignment
            while (dblock.Count % PrfSvc.Alignment != 0)
            {
                dblock.Add((byte)0);
            }

            dblock.Add(this.Svc.Encode());

            // padding minimal zero to align datablock with Chars4Array.Alignment
            while (dblock.Count % Chars4Array.Alignment != 0)
            {
                dblock.Add((byte)0);
            }

            dblock.Add(this.Chars.Encode());

            // padding minimal zero to align datablock with Descs3Array.Alignment
            while (dblock.Count % Descs3Array.Alignment != 0)
            {
                dblock.Add((byte)0);
            }

            dblock.Add(this.Descs.Encode());

            // fill minimal bytes to align to Alignment
            while (dblock.Count % Alignment != 0)
            {
                // This rounds the total up to Alignment, so the block length is a multiple of the
                // largest member alignment.
                dblock.Add((byte)0);
            }

            return dblock;
        }
    }
}
