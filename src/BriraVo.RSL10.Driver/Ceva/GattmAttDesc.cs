namespace BriraVo.RSL10.Driver.Ceva
{
    using System;

    /// <summary>
    /// Characteristic or descriptor description
    /// </summary>
    public class GattmAttDesc : IEncodable
    {
        /// <summary>
        /// The alignment of this structure
        /// </summary>
        public static int Alignment
        {
            get
            {
                // The structure alignment is the larger of 2, set by the three 16-bit fields, and
                // the alignment of FixLengthUuid.
                return Math.Max(Math.Max(Math.Max(Math.Max(/*struct*/ 1, /*uuid*/FixLengthUuid.Alignment), /*perm*/ 2), /*maxLen*/ 2), /*extPerm*/ 2);
            }
        }

        /// <summary>
        /// Attribute UUID.
        /// </summary>
        public FixLengthUuid Uuid
        {
            get;
            private set;
        }

        /// <summary>
        /// Attribute permissions (@see gatt_perm_flag).
        /// </summary>
        public ushort Perm
        {
            get;
            private set;
        }

        /// <summary>
        /// Maximum length of the attribute.
        /// </summary>
        public ushort MaxLen
        {
            get;
            private set;
        }

        /// <summary>
        /// Attribute extended permissions (@see gatt_ext_perm_flag).
        /// </summary>
        public ushort ExtPerm
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="uuid">Attribute UUID.</param>
        /// <param name="perm">Attribute permissions (@see gatt_perm_flag).</param>
        /// <param name="maxLen">Maximum length of the attribute.</param>
        /// <param name="extPerm">Attribute extended permissions (@see gatt_ext_perm_flag).</param>
        public GattmAttDesc(FixLengthUuid uuid, ushort perm, ushort maxLen, ushort extPerm)
        {
            Uuid = uuid;
            Perm = perm;
            MaxLen = maxLen;
            ExtPerm = extPerm;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="data">The aligned data stream to parse.</param>
        /// <param name="offset">One element shall be Alignment aligned.</param>
        /// <returns>Parsed object.</returns>
        public GattmAttDesc(byte[] data, ref int offset)
        {
            // Parse order mirrors Encode: the UUID at a multiple of its alignment, then Perm,
            // MaxLen and ExtPerm, each rounded up to an even offset. Any change to the order must
            // be made in both places.
            offset = ((offset + FixLengthUuid.Alignment - 1) / FixLengthUuid.Alignment) * FixLengthUuid.Alignment; /* Align start position to next alignment.*/
            Uuid = new FixLengthUuid(data, ref offset);
            // The UUID can end on an odd offset, in which case this skips one byte; for example 17
            // becomes 18.
            offset = ((offset + /*perm*/ 2 - 1) / /*perm*/ 2) * /*perm*/ 2; /* Align start position to next alignment.*/
            Perm = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*perm*/ 2;

            offset = ((offset + /*maxLen*/ 2 - 1) / /*maxLen*/ 2) * /*maxLen*/ 2; /* Align start position to next alignment.*/
            MaxLen = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*maxLen*/ 2;

            offset = ((offset + /*extPerm*/ 2 - 1) / /*extPerm*/ 2) * /*extPerm*/ 2; /* Align start position to next alignment.*/
            ExtPerm = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*extPerm*/ 2;
        }

        /// <summary>
        /// Encodes into a data block.
        /// </summary>
        /// <returns>Data block.</returns>
        public DataBlock Encode()
        {
            var ret = new DataBlock();

            /* Pad previous content to apply FixLengthUuid alignment.*/
            while ((ret.Count % FixLengthUuid.Alignment) != 0)
            {
                // The block is empty here, so the UUID starts at byte 0.
                ret.Add((byte)0);
            }

            /* uuid */
            ret.Add(Uuid.Encode());

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* perm */
            ret.Add(Perm);

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* maxLen */
            ret.Add(MaxLen);

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* extPerm */
            ret.Add(ExtPerm);

            /* Pad with zeroes up to expected alignment. */
            while ((ret.Count % Alignment) != 0)
            {
                // Trailing zeros bring the length to a multiple of Alignment, so an element that
                // follows starts aligned.
                ret.Add((byte)0);
            }

            return ret;
        }
    }
}
