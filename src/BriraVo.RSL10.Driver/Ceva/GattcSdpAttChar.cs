namespace BriraVo.RSL10.Driver.Ceva
{
    using System;

    /// <summary>
    /// Attribute Type : Characteristic (Service Discovery response).
    /// </summary>
    public class GattcSdpAttChar : IEncodable
    {
        /// <summary>
        /// The alignment of this structure
        /// </summary>
        public static int Alignment
        {
            get
            {
                // Handle is the only 16-bit field, so the structure alignment is 2.
                return Math.Max(Math.Max(/*attType*/ 1, /*prop*/ 1), /*handle*/ 2);
            }
        }

        /// <summary>
        /// Attribute Type (shall be GATTC_SDP_ATT_CHAR)
        /// </summary>
        public GattcSdpAttType AttType
        {
            get;
            private set;
        }

        /// <summary>
        /// Attribute properties (take a combination of the flags GATT_PROP_BROADCAST, GATT_PROP_READ..)
        /// </summary>
        public byte Prop
        {
            get;
            private set;
        }

        /// <summary>
        /// Attribute value handle
        /// </summary>
        public ushort Handle
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="attType">Attribute Type (shall be GATTC_SDP_ATT_CHAR)</param>
        /// <param name="prop">Attribute properties (take a combination of the flags GATT_PROP_BROADCAST, GATT_PROP_READ..)</param>
        /// <param name="handle">Attribute value handle</param>
        public GattcSdpAttChar(GattcSdpAttType attType, byte prop, ushort handle)
        {
            AttType = attType;
            Prop = prop;
            Handle = handle;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="data">The aligned data stream to parse.</param>
        /// <param name="offset">One element shall be Alignment aligned.</param>
        /// <returns>Parsed object.</returns>
        public GattcSdpAttChar(byte[] data, ref int offset)
        {
            // AttType at byte 0 and Prop at byte 1 are read back to back. From an aligned start
            // the rounding leaves offset at 2, so Handle occupies bytes 2 and 3 and offset ends
            // four bytes past the start. From a start of 1 the rounding moves Handle from 3 up to
            // 4.
            AttType = (GattcSdpAttType)Utility.ReadUInt8(data, offset++);
            Prop = Utility.ReadUInt8(data, offset++);
            offset = ((offset + /*handle*/ 2 - 1) / /*handle*/ 2) * /*handle*/ 2; /* Align start position to next alignment.*/
            Handle = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*handle*/ 2;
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

            /* prop */
            ret.Add(Prop);

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                // After the two single bytes the count is already even, so no pad is added and
                // Handle follows Prop directly.
                ret.Add((byte)0);
            }

            /* handle */
            ret.Add(Handle);

            /* Pad with zeroes up to expected alignment. */
            while ((ret.Count % Alignment) != 0)
            {
                ret.Add((byte)0);
            }

            return ret;
        }
    }
}
