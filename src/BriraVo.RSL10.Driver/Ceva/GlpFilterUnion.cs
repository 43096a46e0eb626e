namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Glucose filter union
    /// </summary>
    public class GlpFilterUnion : IEncodable
    {
        private enum UsedVariable
        {
            SeqNum,

            Time
        }

        private UsedVariable usedVariable;

        /// <summary>
        /// Alignment of data block
        /// </summary>
        public static int Alignment
        {
            get { return 4; }
        }

        /// <summary>
        /// Sequence number filter
        /// </summary>
        public GlpSeqNum SeqNum { get; private set; }

        /// <summary>
        /// Facing Time Filter
        /// </summary>
        public GlpFacingTime Time { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpFilterUnion class.
        /// </summary>
        /// <param name="seqNum">Sequence number filter</param>
        public GlpFilterUnion(GlpSeqNum seqNum)
        {
            this.usedVariable = UsedVariable.SeqNum;
            this.SeqNum = seqNum;
            this.Time = null;
        }

        /// <summary>
        /// Initializes a new instance of the GlpFilterUnion class.
        /// </summary>
        /// <param name="time">Facing Time Filter</param>
        public GlpFilterUnion(GlpFacingTime time)
        {
            this.usedVariable = UsedVariable.Time;
            this.Time = time;
            this.SeqNum = null;
        }

        /// <summary>
        /// Initializes a new instance of the GlpFilterUnion class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlpFilterUnion(byte[] data, ref int offset)
        {
            // try to see if seqNum parsing successful
            try
            {
                int offsetTry = offset;
                this.SeqNum = new GlpSeqNum(data, ref offsetTry);
            }
            catch
            {
            }

            // try to see if time parsing successful
            try
            {
                int offsetTry = offset;
                this.Time = new GlpFacingTime(data, ref offsetTry);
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
            switch (this.usedVariable)
            {
                case UsedVariable.SeqNum:
                    {
                        usedBlock = this.SeqNum.Encode();
                        break;
                    }

                case UsedVariable.Time:
                    {
                        usedBlock = this.Time.Encode();
                        break;
                    }
            }

            dblock.Add(usedBlock);

            // pad to the size of the largest member, the facing time filter
            for (int i = usedBlock.Count; i < 16; i++)
            {
                dblock.Add((byte)0);
            }

            return dblock;
        }
    }
}
