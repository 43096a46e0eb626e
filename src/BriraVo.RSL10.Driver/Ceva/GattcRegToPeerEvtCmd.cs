namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Event register triggered either by a peer write request to the stored value
    /// or the peer enabling the client configuration for the indication and/or notification.
    /// </summary>
    public class GattcRegToPeerEvtCmd : IEncodable
    {
        /// <summary>
        /// Operation code (shall be GATTC_REGISTER_TO_PEER_EVT).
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
        /// First attribute handle of the range to apply
        /// </summary>
        public ushort StartHdl
        {
            get;
            private set;
        }

        /// <summary>
        /// Last attribute handle of the range to apply
        /// </summary>
        public ushort EndHdl
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="operation">Operation code (shall be GATTC_REGISTER_TO_PEER_EVT).</param>
        /// <param name="seqNum">Sequence number.</param>
        /// <param name="startHdl">First attribute handle of the range to apply</param>
        /// <param name="endHdl">Last attribute handle of the range to apply</param>
        public GattcRegToPeerEvtCmd(GattcOperation operation, ushort seqNum, ushort startHdl, ushort endHdl)
        {
            // Operation is stored as given; nothing here checks that it is
            // GATTC_REGISTER_TO_PEER_EVT or that StartHdl does not exceed EndHdl.
            Operation = operation;
            SeqNum = seqNum;
            StartHdl = startHdl;
            EndHdl = endHdl;
        }

        /// <summary>
        /// Encodes into a data block.
        /// </summary>
        /// <returns>Data block.</returns>
        public DataBlock Encode()
        {
            // Builds the command in field order: Operation, SeqNum, StartHdl, EndHdl, with each
            // 16-bit field on an even offset. No trailing padding is added, so the block ends
            // right after EndHdl.
            var ret = new DataBlock();

            /* operation */
            ret.Add((byte)Operation);

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                // Operation is a single byte, so exactly one zero byte is inserted here and SeqNum
                // starts at offset 2.
                ret.Add((byte)0);
            }

            /* seqNum */
            ret.Add(SeqNum);

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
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

            return ret;
        }
    }
}
