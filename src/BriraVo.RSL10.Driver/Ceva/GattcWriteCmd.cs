namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Write request from peer device.
    /// </summary>
    public class GattcWriteCmd : IEncodable
    {
        /// <summary>
        /// Operation code (shall be GATTC_WRITE).
        /// </summary>
        public GattcOperation Operation
        {
            get;
            private set;
        }

        /// <summary>
        /// Indicate whether the write operation has to be automatically executed or if execution has to be confirmed by the application
        /// </summary>
        public byte AutoExecute
        {
            get;
            private set;
        }

        /// <summary>
        /// Sequence number.
        /// </summary>
        public ushort SeqNum
        {
            get;
            private set;
        }

        /// <summary>
        /// Attribute handle
        /// </summary>
        public ushort Handle
        {
            get;
            private set;
        }

        /// <summary>
        /// Value offset from the beginning of the attribute value.
        /// </summary>
        public ushort Offset
        {
            get;
            private set;
        }

        /// <summary>
        /// Length of the immediate value.
        /// </summary>
        public ushort Length
        {
            get;
            private set;
        }

        /// <summary>
        /// Cursor value (opaque value representing the write request offset and ongoing preparation buffer).
        /// </summary>
        public ushort Cursor
        {
            get;
            private set;
        }

        /// <summary>
        /// Data to write.
        /// </summary>
        public ByteArray Value
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="operation">Operation code (shall be GATTC_WRITE).</param>
        /// <param name="autoExecute">Indicate whether the write operation has to be automatically executed or if execution has to be confirmed by the application</param>
        /// <param name="seqNum">Sequence number.</param>
        /// <param name="handle">Attribute handle</param>
        /// <param name="offset">Value offset from the beginning of the attribute value.</param>
        /// <param name="length">Length of the immediate value.</param>
        /// <param name="cursor">Cursor value (opaque value representing the write request offset and ongoing preparation buffer).</param>
        /// <param name="value">Data to write.</param>
        public GattcWriteCmd(GattcOperation operation, byte autoExecute, ushort seqNum, ushort handle, ushort offset, ushort length, ushort cursor, ByteArray value)
        {
            Operation = operation;
            AutoExecute = autoExecute;
            SeqNum = seqNum;
            Handle = handle;
            // Offset is the position inside the attribute value, not a position in this block.
            Offset = offset;
            Length = length;
            // Length and Value are stored independently, and Encode writes Length as given without
            // checking it against Value. Cursor is passed through unchanged.
            Cursor = cursor;
            Value = value;
        }

        /// <summary>
        /// Encodes into a data block.
        /// </summary>
        /// <returns>Data block.</returns>
        public DataBlock Encode()
        {
            // Layout: Operation at 0 and AutoExecute at 1 as adjacent bytes, then SeqNum, Handle,
            // Offset, Length and Cursor at 2, 4, 6, 8 and 10. Value follows at the next multiple
            // of ByteArray.Alignment after 12. Nothing follows Value.
            var ret = new DataBlock();

            /* operation */
            ret.Add((byte)Operation);

            /* Pad previous content to apply byte alignment.*/
            while ((ret.Count % 1) != 0)
            {
                ret.Add((byte)0);
            }

            /* autoExecute */
            ret.Add(AutoExecute);

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                // The two leading bytes make the count even, so SeqNum follows AutoExecute with no
                // pad byte.
                ret.Add((byte)0);
            }

            /* seqNum */
            ret.Add(SeqNum);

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

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* cursor */
            ret.Add(Cursor);

            /* Pad previous content to apply ByteArray alignment.*/
            while ((ret.Count % ByteArray.Alignment) != 0)
            {
                // With a ByteArray alignment of 1, 2 or 4, the count of 12 is already a multiple
                // and nothing is added. An alignment of 8 would add four zero bytes.
                ret.Add((byte)0);
            }

            /* value */
            ret.Add(Value.Encode());

            return ret;
        }
    }
}
