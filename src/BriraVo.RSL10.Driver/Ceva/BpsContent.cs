using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * BpsContent
     *
     ****************************************************************************************/

    /// <summary>
    ///  Blood Pressure Service Content, reflects the full service (characteristics and descriptor).
    /// </summary>
    public class BpsContent : IEncodable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="svc">Service</param>
        /// <param name="chars">Characteristic content</param>
        /// <param name="descs">Descriptor Content</param>
        public BpsContent(PrfSvc svc, Chars3Array chars, Descs2Array descs)
        {
            this.Svc    = svc;
            this.Chars  = chars;
            this.Descs  = descs;
        }

        /// <summary>
        /// Parses Svc, Chars and Descs in that order, rounding offset up to each part's own
        /// alignment first, which is the same per-part rule Encode pads to.
        /// </summary>
        public BpsContent(byte[] data, ref int offset)
        {
            offset = ((offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment) * PrfSvc.Alignment;
            this.Svc   = new PrfSvc(data, ref offset);
            offset = ((offset + Chars3Array.Alignment - 1) / Chars3Array.Alignment) * Chars3Array.Alignment;
            this.Chars   = new Chars3Array(data, ref offset);
            offset = ((offset + Descs2Array.Alignment - 1) / Descs2Array.Alignment) * Descs2Array.Alignment;
            this.Descs   = new Descs2Array(data, ref offset);
        }

        /// <summary>
        /// Equals the largest alignment of the three parts, and never less than 1. Containers pad
        /// to this value before placing the content.
        /// </summary>
        public static int Alignment
        {
            get
            {
                // For example, part alignments of 1, 2 and 4 give 4.
                return Math.Max(Math.Max(Math.Max(1, PrfSvc.Alignment), Chars3Array.Alignment), Descs2Array.Alignment);
            }
        }

        /// <summary>
        /// Get the Service
        /// Set the Service
        /// </summary>
        public PrfSvc Svc { get; private set; }

        /// <summary>
        /// Get the Characteristic content
        /// Set the Characteristic content
        /// </summary>
        public Chars3Array Chars { get; private set; }

        /// <summary>
        /// Descriptor Content
        /// Get the Descriptor Content
        /// Set the Descriptor Content
        /// </summary>
        public Descs2Array Descs { get; private set; }

        public DataBlock Encode()
        {
            DataBlock ret = new DataBlock();
         
            // Count is 0 on the fresh block, so this first loop never pads.
            while(ret.Count % PrfSvc.Alignment != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.Svc.Encode());
            while(ret.Count % Chars3Array.Alignment != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.Chars.Encode());
            while(ret.Count % Descs2Array.Alignment != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.Descs.Encode());
            // Trailing zero bytes round the length up to a multiple of Alignment, e.g. 14 bytes
            // with alignment 4 become 16.
            while(ret.Count % BpsContent.Alignment != 0)
            {
                ret.Add((Byte)0);
            }
            return ret;
        }
    }
}
