/*
 * Holds the service entry, five characteristic entries and two descriptor entries of an Alert
 * Notification Service client, and converts them to and from a packed byte layout that pads each
 * member to its own alignment. The parsing constructor and Encode walk the three members in the
 * same order with the same padding rule, so a change to one must be made in the other.
 */
using System;

namespace BriraVo.RSL10.Driver
{
    namespace Ceva
    {
        /// <summary>
        /// Alert Notification Service content used by the ANP profile client
        /// </summary>
        /// <remarks>
        /// Loosely based on anpc_ans_content
        /// </remarks>
        public class AnpcAnsContent : IEncodable
        {
            /// <summary>
            /// The structure's alignment is the largest of its members' alignments. For example, if
            /// PrfSvc had alignment 2 and the two arrays had alignment 1, the result would be 2.
            /// </summary>
            public static int Alignment { get { return Math.Max(Math.Max(PrfSvc.Alignment, Chars5Array.Alignment), Descs2Array.Alignment); } }

            /// <summary>
            /// Service info
            /// </summary>
            public PrfSvc Svc { get; private set; }

            /// <summary>
            /// Characteristic info (ANPC_CHAR_MAX = 5)
            /// </summary>
            public Chars5Array Chars { get; private set; }

            /// <summary>
            /// Descriptor handles (ANPC_DESC_MAX = 2)
            /// </summary>
            public Descs2Array Descs { get; private set; }

            public AnpcAnsContent(PrfSvc svc, Chars5Array chars, Descs2Array descs)
            {
                Svc = svc;
                Chars = chars;
                Descs = descs;
            }

            /// <summary>
            /// Each step rounds the offset up to the next member's alignment before parsing it.
            /// With alignment 2 and offset 5, (5 + 2 - 1) / 2 * 2 = 6. The offset is left after the
            /// last member and is not rounded to Alignment, unlike the trailing padding in Encode.
            /// </summary>
            public AnpcAnsContent(byte[] data, ref int offset)
            {
                // struct prf_svc svc;
                offset = (offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment * PrfSvc.Alignment;
                Svc = new PrfSvc(data, ref offset);

                // struct prf_char_inf chars[ANPC_CHAR_MAX];
                offset = (offset + Chars5Array.Alignment - 1) / Chars5Array.Alignment * Chars5Array.Alignment;
                Chars = new Chars5Array(data, ref offset);

                // struct prf_char_desc_inf descs[ANPC_DESC_MAX];
                offset = (offset + Descs2Array.Alignment - 1) / Descs2Array.Alignment * Descs2Array.Alignment;
                Descs = new Descs2Array(data, ref offset);
            }

            public DataBlock Encode()
            {
                var msg = new DataBlock();

                // Padding is counted from the start of msg, so alignment is relative to the start
                // of this structure.
                while (msg.Count % PrfSvc.Alignment != 0)
                    msg.Add((byte)0);
                msg.Add(Svc.Encode());

                while (msg.Count % Chars5Array.Alignment != 0)
                    msg.Add((byte)0);
                msg.Add(Chars.Encode());

                while (msg.Count % Descs2Array.Alignment != 0)
                    msg.Add((byte)0);
                msg.Add(Descs.Encode());

                // Trailing padding makes the encoded length a multiple of Alignment, as an element
                // of a packed array would be.
                while (msg.Count % Alignment != 0)
                    msg.Add((byte)0);

                return msg;
            }
        }
    }
}
