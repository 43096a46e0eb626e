namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// This command is used to send indications or notifications to a peer device.
    /// </summary>
    public class GattcSendSvcChangedCmd : IEncodable
    {
        /// <summary>
        /// Operation code (shall be GATTC_SEND_SVC_CHANGED_CMD).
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
        /// Service changed start handle - can be equal to 0
        /// </summary>
        public ushort SvcShdl
        {
            get;
            private set;
        }

        /// <summary>
        /// Service changed end handle - can be equal to 0
        /// </summary>
        public ushort SvcEhdl
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="operation">Operation code (shall be GATTC_SEND_SVC_CHANGED_CMD).</param>
        /// <param name="seqNum">Sequence number.</param>
        /// <param name="svcShdl">Service changed start handle - can be equal to 0</param>
        /// <param name="svcEhdl">Service changed end handle - can be equal to 0</param>
        public GattcSendSvcChangedCmd(GattcOperation operation, ushort seqNum, ushort svcShdl, ushort svcEhdl)
        {
            Operation = operation;
            SeqNum = seqNum;
            // Both handles may be 0 according to the field notes; the constructor passes any value
            // through unchanged.
            SvcShdl = svcShdl;
            SvcEhdl = svcEhdl;
        }

        /// <summary>
        /// Encodes into a data block.
        /// </summary>
        /// <returns>Data block.</returns>
        public DataBlock Encode()
        {
            // Layout: Operation at byte 0, one zero pad byte, then SeqNum at 2, SvcShdl at 4 and
            // SvcEhdl at 6. That is eight bytes in all, with no trailing padding.
            var ret = new DataBlock();

            /* operation */
            ret.Add((byte)Operation);

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                // The single operation byte always leaves the count odd, so one pad byte is always
                // inserted here.
                ret.Add((byte)0);
            }

            /* seqNum */
            ret.Add(SeqNum);

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* svcShdl */
            ret.Add(SvcShdl);

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* svcEhdl */
            ret.Add(SvcEhdl);

            return ret;
        }
    }
}
