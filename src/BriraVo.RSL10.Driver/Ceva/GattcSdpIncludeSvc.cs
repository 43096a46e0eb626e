namespace BriraVo.RSL10.Driver.Ceva
{
    using System;

    /// <summary>
    /// Attribute Type : Included Service (Service Discovery response)
    /// </summary>
    public class GattcSdpIncludeSvc : IEncodable
    {
        /// <summary>
        /// The alignment of this structure
        /// </summary>
        public static int Alignment
        {
            get
            {
                // Besides the byte and 16-bit fields, the UUID's alignment also counts, so the
                // structure is aligned to the larger of 2 and VariableLengthUuid.Alignment.
                return Math.Max(Math.Max(Math.Max(Math.Max(/*attType*/ 1, /*uuidLen*/ 1), /*uuid1*/VariableLengthUuid.Alignment), /*startHdl*/ 2), /*endHdl*/ 2);
            }
        }

        /// <summary>
        /// Attribute Type (shall be GATTC_SDP_INC_SVC)
        /// </summary>
        public GattcSdpAttType AttType
        {
            get;
            private set;
        }

        /// <summary>
        /// UUID length (0 (16-bits), 2(32-bits) or 16(128-bits))
        /// </summary>
        public byte UuidLen
        {
            get;
            private set;
        }

        /// <summary>
        /// UUID
        /// </summary>
        public VariableLengthUuid Uuid
        {
            get;
            private set;
        }

        /// <summary>
        /// Attribute service start handle
        /// </summary>
        public ushort StartHdl
        {
            get;
            private set;
        }

        /// <summary>
        /// Attribute service end handle
        /// </summary>
        public ushort EndHdl
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="attType">Attribute Type (shall be GATTC_SDP_INC_SVC)</param>
        /// <param name="uuidLen">UUID length (0 (16-bits), 2(32-bits) or 16(128-bits))</param>
        /// <param name="uuid">UUID</param>
        /// <param name="startHdl">Attribute service start handle</param>
        /// <param name="endHdl">Attribute service end handle</param>
        public GattcSdpIncludeSvc(GattcSdpAttType attType, byte uuidLen, VariableLengthUuid uuid, ushort startHdl, ushort endHdl)
        {
            AttType = attType;
            UuidLen = uuidLen;
            Uuid = uuid;
            StartHdl = startHdl;
            EndHdl = endHdl;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="data">The aligned data stream to parse.</param>
        /// <param name="offset">One element shall be Alignment aligned.</param>
        /// <returns>Parsed object.</returns>
        public GattcSdpIncludeSvc(byte[] data, ref int offset)
        {
            // Order: AttType and UuidLen as adjacent bytes, then the UUID at the next multiple of
            // its alignment, then StartHdl and EndHdl, each rounded up to an even offset. The
            // UUID's own parser decides how far offset moves. UuidLen is kept as read.
            AttType = (GattcSdpAttType)Utility.ReadUInt8(data, offset++);
            UuidLen = Utility.ReadUInt8(data, offset++);
            offset = ((offset + VariableLengthUuid.Alignment - 1) / VariableLengthUuid.Alignment) * VariableLengthUuid.Alignment; /* Align start position to next alignment.*/
            Uuid = new VariableLengthUuid(data, ref offset);
            // The UUID can end on an odd offset, so this rounding may skip one byte before
            // StartHdl; for example 7 becomes 8.
            offset = ((offset + /*startHdl*/ 2 - 1) / /*startHdl*/ 2) * /*startHdl*/ 2; /* Align start position to next alignment.*/
            StartHdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*startHdl*/ 2;

            offset = ((offset + /*endHdl*/ 2 - 1) / /*endHdl*/ 2) * /*endHdl*/ 2; /* Align start position to next alignment.*/
            EndHdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*endHdl*/ 2;
        }

        /// <summary>
        /// Encodes into a data block.
        /// </summary>
        /// <returns>Data block.</returns>
        public DataBlock Encode()
        {
            var ret = new DataBlock();

            /* attType */
            ret.Add((byte)AttType);

            /* Pad previous content to apply byte alignment.*/
            while ((ret.Count % 1) != 0)
            {
                ret.Add((byte)0);
            }

            /* uuidLen */
            ret.Add(UuidLen);

            /* Pad previous content to apply VariableLengthUuid alignment.*/
            while ((ret.Count % VariableLengthUuid.Alignment) != 0)
            {
                ret.Add((byte)0);
            }

            /* uuid */
            ret.Add(Uuid.Encode());

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                // Matches the parser's rounding after the UUID: one zero byte is inserted when the
                // UUID leaves the count odd.
                ret.Add((byte)0);
            }

            /* startHdl */
            ret.Add(StartHdl);

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* endHdl */
            ret.Add(EndHdl);

            /* Pad with zeroes up to expected alignment. */
            while ((ret.Count % Alignment) != 0)
            {
                // Pads the total up to Alignment so the next element in a stream starts aligned.
                ret.Add((byte)0);
            }

            return ret;
        }
    }
}
