/**
 ****************************************************************************************
 *
 * @file RscpcRscsContent.cs
 *
 * @brief Service content used to configure discovered services in Profile Client.
 *
 ****************************************************************************************
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * RSCPC_RSCS_CONTENT
     *
     * @brief Service content used to configure discovered services in Profile Client
     */
    public class RscpcRscsContent : IEncodable
    {
        /// <summary>
        /// Takes the largest alignment among the three members. It is at least 2 because of PrfSvc,
        /// and callers use it to place this struct and pad its end.
        /// </summary>
        public static int Alignment { get { return Math.Max(Math.Max(Math.Max(1, PrfSvc.Alignment), Chars4Array.Alignment), Descs2Array.Alignment); } }

        // Service
        public PrfSvc Svc { get; private set; }

        // Array of characteristics array (default)
        public Chars4Array Chars { get; private set; }

        // Array of descriptor array (default)
        public Descs2Array Descs { get; private set; }

        public RscpcRscsContent(PrfSvc svc, Chars4Array chars, Descs2Array descs)
        {
            this.Svc = svc;
            this.Chars = chars;
            this.Descs = descs;
        }

        /// <summary>
        /// Reads Svc, Chars and Descs in that order, rounding offset up to each member's own
        /// alignment first. With alignment 2 and offset 5, (5 + 2 - 1) / 2 * 2 = 6. Each member
        /// constructor advances offset past what it read, so the next rounding starts from the
        /// correct position. This order must match Encode.
        /// </summary>
        public RscpcRscsContent(byte[] data, ref int offset)
        {
            offset = (offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment * PrfSvc.Alignment;
            this.Svc = new PrfSvc(data, ref offset);
            offset = (offset + Chars4Array.Alignment - 1) / Chars4Array.Alignment * Chars4Array.Alignment;
            this.Chars = new Chars4Array(data, ref offset);
            offset = (offset + Descs2Array.Alignment - 1) / Descs2Array.Alignment * Descs2Array.Alignment;
            this.Descs = new Descs2Array(data, ref offset);
        }

        /// <summary>
        /// Mirrors the decoder by zero-padding before each member to its alignment. The block
        /// starts empty, and PrfSvc contributes 4 bytes, so Chars begins at 4 rounded to
        /// Chars4Array.Alignment. The last loop pads the whole block to a multiple of Alignment, so
        /// a struct following it in a larger message starts aligned.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock prcs = new DataBlock();
            while (prcs.Count % PrfSvc.Alignment != 0) prcs.Add((byte)0);
            prcs.Add(this.Svc.Encode());
            while (prcs.Count % Chars4Array.Alignment != 0) prcs.Add((byte)0);
            prcs.Add(this.Chars.Encode());
            while (prcs.Count % Descs2Array.Alignment != 0) prcs.Add((byte)0);
            prcs.Add(this.Descs.Encode());
            while (prcs.Count % Alignment != 0) prcs.Add((byte)0);

            return prcs;
        }
    }
}
