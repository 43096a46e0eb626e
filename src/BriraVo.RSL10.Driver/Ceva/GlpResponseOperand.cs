namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Glucose measurement context Request report operation response operand
    /// </summary>
    public class GlpResponseOperand : IEncodable
    {
        private enum UsedVariable
        {
            NumOfRecord,

            Rsp
        }

        private UsedVariable usedVariable;

        /// <summary>
        /// Alignment of data block
        /// </summary>
        public static int Alignment
        {
            // This is fixed at 2, the size and alignment of the record count. GlpRacpRsp uses it
            // to place the operand.
            get { return 2; }
        }

        /// <summary>
        /// Number of stored (OP_CODE = 4): reset to 0 if not used for other OP_CODE value
        /// </summary>
        public ushort NumOfRecord { get; private set; }

        /// <summary>
        /// Structure element needed in case response opcode (0x06 RspCode)
        /// </summary>
        public GlpCommandStatus Rsp { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpResponseOperand class.
        /// </summary>
        /// <param name="numOfRecord">Number of stored (OP_CODE = 4): reset to 0 if not used for other OP_CODE value</param>
        public GlpResponseOperand(ushort numOfRecord)
        {
            this.usedVariable = UsedVariable.NumOfRecord;
            this.NumOfRecord = numOfRecord;
            this.Rsp = null;
        }

        /// <summary>
        /// Initializes a new instance of the GlpResponseOperand class.
        /// </summary>
        /// <param name="rsp">Structure element needed in case response opcode (0x06 RspCode)</param>
        public GlpResponseOperand(GlpCommandStatus rsp)
        {
            this.usedVariable = UsedVariable.Rsp;
            this.Rsp = rsp;
            this.NumOfRecord = 0;
        }

        /// <summary>
        /// Initializes a new instance of the GlpResponseOperand class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlpResponseOperand(byte[] data, ref int offset)
        {
            // try to see if numOfRecord parsing successful
            try
            {
                // Both readings start from a copy of the same offset, so the record count and the
                // command status decode the same bytes. A reading that throws leaves its property
                // at 0 or null.
                int offsetTry = offset;

                // add right alignment bytes before numOfRecord
                int alignOffset;
                // The count is read at the next even position, so from offset 3 it comes from
                // bytes 4 and 5.
                alignOffset = (offsetTry + 1) / 2 * 2;

                // parse numOfRecord value
                this.NumOfRecord = Utility.ReadUInt16LittleEndian(data, alignOffset);
            }
            catch
            {
            }

            // try to see if rsp parsing successful
            try
            {
                int offsetTry = offset;
                this.Rsp = new GlpCommandStatus(data, ref offsetTry);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Encode an instance to DataBlock
        /// </summary>
        /// <returns> An instance of DataBlock</returns>
        public DataBlock Encode()
        {
            DataBlock dblock = new DataBlock();
            DataBlock usedBlock = new DataBlock();
            // An instance built from bytes keeps the default selector, NumOfRecord, so Encode
            // writes the count. The other two constructors set the selector along with its
            // property.
            switch (this.usedVariable)
            {
                case UsedVariable.NumOfRecord:
                    {
                        usedBlock.Add(this.NumOfRecord);
                        break;
                    }

                case UsedVariable.Rsp:
                    {
                        usedBlock = this.Rsp.Encode();
                        break;
                    }
            }

            dblock.Add(usedBlock);

            for (int i = usedBlock.Count; i < 0; i++)
            {
                dblock.Add((byte)0);
            }

            return dblock;
        }
    }
}
