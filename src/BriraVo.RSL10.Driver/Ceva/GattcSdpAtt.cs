namespace BriraVo.RSL10.Driver.Ceva
{
    using System;

    /// <summary>
    /// Attribute type : Attribute (Service Discovery response).
    /// </summary>
    public class GattcSdpAtt : IEncodable
    {
        /// <summary>
        /// The alignment of this structure
        /// </summary>
        public static int Alignment
        {
            get
            {
                // The two leading fields are single bytes, so the structure takes the UUID's
                // alignment whenever that is larger than 1.
                return Math.Max(Math.Max(/*attType*/ 1, /*uuidLen*/ 1), VariableLengthUuid.Alignment);
            }
        }

        /// <summary>
        /// Attribute Type (shall be GATTC_SDP_ATT)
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
        /// ctor
        /// </summary>
        /// <param name="attType">Attribute Type (shall be GATTC_SDP_ATT)</param>
        /// <param name="uuidLen">UUID length (0 (16-bits), 2(32-bits) or 16(128-bits))</param>
        /// <param name="uuid">UUID</param>
        public GattcSdpAtt(GattcSdpAttType attType, byte uuidLen, VariableLengthUuid uuid)
        {
            AttType = attType;
            UuidLen = uuidLen;
            Uuid = uuid;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="data">The aligned data stream to parse.</param>
        /// <param name="offset">One element shall be Alignment aligned.</param>
        /// <returns>Parsed object.</returns>
        public GattcSdpAtt(byte[] data, ref int offset)
        {
            // AttType and UuidLen are read as consecutive bytes with no gap. Offset is then
            // rounded up to the UUID's alignment before the UUID is parsed. UuidLen is stored as
            // read and is not passed to the UUID parser.
            AttType = (GattcSdpAttType)Utility.ReadUInt8(data, offset++);
            UuidLen = Utility.ReadUInt8(data, offset++);
            offset = ((offset + VariableLengthUuid.Alignment - 1) / VariableLengthUuid.Alignment) * VariableLengthUuid.Alignment; /* Align start position to next alignment.*/
            Uuid = new VariableLengthUuid(data, ref offset);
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
                // Pads after the two header bytes so the UUID starts where the parser expects it,
                // at the next multiple of VariableLengthUuid.Alignment.
                ret.Add((byte)0);
            }

            /* uuid */
            ret.Add(Uuid.Encode());

            /* Pad with zeroes up to expected alignment. */
            while ((ret.Count % Alignment) != 0)
            {
                ret.Add((byte)0);
            }

            return ret;
        }
    }
}
