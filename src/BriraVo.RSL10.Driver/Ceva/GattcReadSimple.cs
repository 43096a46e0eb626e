namespace BriraVo.RSL10.Driver.Ceva
{
    using System;

    /// <summary>
    /// Read a measured attribute value. This is a simplified version of read request.
    /// It is possible to read a service discovery data(by its handle), an attribute value(by attribute handle) or an attribute initial value from the database, with the same request.
    /// </summary>
    public class GattcReadSimple : IEncodable
    {
        /// <summary>
        /// The alignment of this structure
        /// </summary>
        public static int Alignment
        {
            get
            {
                // Each field is a 16-bit value, so the largest member alignment is 2 and the whole
                // structure is 2-aligned; the leading 1 stands for the structure itself.
                return Math.Max(Math.Max(Math.Max(/*struct*/ 1, /*handle*/ 2), /*offset*/ 2), /*length*/ 2);
            }
        }

        /// <summary>
        /// The attribute handle.
        /// </summary>
        public ushort Handle
        {
            get;
            private set;
        }

        /// <summary>
        /// The value offset from the beginning of the attribute value.
        /// </summary>
        public ushort Offset
        {
            get;
            private set;
        }

        /// <summary>
        /// The number of bytes to read. If set to 0, will read all the attribute value.
        /// </summary>
        public ushort Length
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="handle">The attribute handle.</param>
        /// <param name="offset">The value offset from the beginning of the attribute value.</param>
        /// <param name="length">The number of bytes to read. If set to 0, will read all the attribute value.</param>
        public GattcReadSimple(ushort handle, ushort offset, ushort length)
        {
            Handle = handle;
            Offset = offset;
            Length = length;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="data">The aligned data stream to parse.</param>
        /// <param name="offset">One element shall be Alignment aligned.</param>
        /// <returns>Parsed object.</returns>
        public GattcReadSimple(byte[] data, ref int offset)
        {
            // Rounds offset up to the next even value before each 16-bit field, for example 5
            // becomes 6 and 6 stays 6. On return offset points just past Length, six bytes after
            // an aligned start.
            offset = ((offset + /*handle*/ 2 - 1) / /*handle*/ 2) * /*handle*/ 2; /* Align start position to next alignment.*/
            Handle = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*handle*/ 2;

            offset = ((offset + /*offset*/ 2 - 1) / /*offset*/ 2) * /*offset*/ 2; /* Align start position to next alignment.*/
            Offset = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*offset*/ 2;

            offset = ((offset + /*length*/ 2 - 1) / /*length*/ 2) * /*length*/ 2; /* Align start position to next alignment.*/
            Length = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*length*/ 2;
        }

        /// <summary>
        /// Encodes into a data block.
        /// </summary>
        /// <returns>Data block.</returns>
        public DataBlock Encode()
        {
            // Fields go out in the order the parser reads them: Handle, Offset, Length. The block
            // starts empty, so this first padding loop adds nothing and Handle lands at byte 0.
            var ret = new DataBlock();

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* handle */
            ret.Add(Handle);

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* offset */
            ret.Add(Offset);

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* length */
            ret.Add(Length);

            /* Pad with zeroes up to expected alignment. */
            while ((ret.Count % Alignment) != 0)
            {
                // Pads the total length to a multiple of Alignment so this block can sit directly
                // before another aligned element.
                ret.Add((byte)0);
            }

            return ret;
        }
    }
}
