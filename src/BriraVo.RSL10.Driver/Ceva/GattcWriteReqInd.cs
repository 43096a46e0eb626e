namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Received data from peer device.
    /// </summary>
    public class GattcWriteReqInd
    {
        /// <summary>
        /// Attribute handle.
        /// </summary>
        public ushort Handle
        {
            get;
            private set;
        }

        /// <summary>
        /// Write request offset.
        /// </summary>
        public ushort Offset
        {
            get;
            private set;
        }

        /// <summary>
        /// Write request length.
        /// </summary>
        public ushort Length
        {
            get;
            private set;
        }

        /// <summary>
        /// Complete Prepare Write Indication.
        /// </summary>
        public ByteArray Value
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="data">The aligned data stream to parse.</param>
        /// <param name="offset">One element shall be Alignment aligned.</param>
        /// <returns>Parsed object.</returns>
        public GattcWriteReqInd(byte[] data, ref int offset)
        {
            // Handle, Offset and Length are each read from an even offset, six bytes from an
            // aligned start. Offset is then rounded to ByteArray.Alignment before the value is
            // parsed.
            offset = ((offset + /*handle*/ 2 - 1) / /*handle*/ 2) * /*handle*/ 2; /* Align start position to next alignment.*/
            Handle = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*handle*/ 2;

            offset = ((offset + /*offset*/ 2 - 1) / /*offset*/ 2) * /*offset*/ 2; /* Align start position to next alignment.*/
            Offset = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*offset*/ 2;

            offset = ((offset + /*length*/ 2 - 1) / /*length*/ 2) * /*length*/ 2; /* Align start position to next alignment.*/
            Length = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*length*/ 2;
            offset = ((offset + ByteArray.Alignment - 1) / ByteArray.Alignment) * ByteArray.Alignment; /* Align start position to next alignment.*/
            // Length is kept as read; the value is parsed on its own, without using Length.
            Value = new ByteArray(data, ref offset);
        }
    }
}
