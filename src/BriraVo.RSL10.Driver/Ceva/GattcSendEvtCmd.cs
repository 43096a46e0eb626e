namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// This command is used to send indications or notifications to a peer device.
    /// </summary>
    public class GattcSendEvtCmd : IEncodable
    {
        /// <summary>
        /// Operation code (shall be GATTC_SEND_EVT_CMD).
        /// </summary>
        public GattcOperation Operation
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
        /// Length of the immediate value.
        /// </summary>
        public ushort Length
        {
            get;
            private set;
        }

        /// <summary>
        /// Read attribute value.
        /// </summary>
        public ByteArray Value
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="operation">Operation code (shall be GATTC_SEND_EVT_CMD).</param>
        /// <param name="seqNum">Sequence number.</param>
        /// <param name="handle">Attribute handle</param>
        /// <param name="length">Length of the immediate value.</param>
        /// <param name="value">Read attribute value.</param>
        public GattcSendEvtCmd(GattcOperation operation, ushort seqNum, ushort handle, ushort length, ByteArray value)
        {
            Operation = operation;
            SeqNum = seqNum;
            Handle = handle;
            // Length is stored as given. Encode writes it without comparing it to the size of
            // Value, so the caller keeps the two consistent.
            Length = length;
            Value = value;
        }

        /// <summary>
        /// Encodes into a data block.
        /// </summary>
        /// <returns>Data block.</returns>
        public DataBlock Encode()
        {
            // Layout: Operation at byte 0, a zero pad byte, SeqNum at 2, Handle at 4, Length at 6,
            // then Value at the next multiple of ByteArray.Alignment after 8. Nothing follows
            // Value.
            var ret = new DataBlock();

            /* operation */
            ret.Add((byte)Operation);

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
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

            /* length */
            ret.Add(Length);

            /* Pad previous content to apply ByteArray alignment.*/
            while ((ret.Count % ByteArray.Alignment) != 0)
            {
                // With a ByteArray alignment of 1, 2, 4 or 8, the count of 8 is already a multiple
                // and no byte is added.
                ret.Add((byte)0);
            }

            /* value */
            ret.Add(Value.Encode());

            return ret;
        }
    }
}
