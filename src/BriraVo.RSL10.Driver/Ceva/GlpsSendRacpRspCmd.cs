namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GLPS send RACP response
    /// </summary>
    public class GlpsSendRacpRspCmd : IEncodable
    {
        /// <summary>
        /// Gets or sets the number of measurements that has been sent
        /// </summary>
        public ushort NumOfRecord { get; private set; }

        /// <summary>
        /// Gets or sets the op code received
        /// </summary>
        public byte OpCode { get; private set; }

        /// <summary>
        /// Gets or sets the status
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpsSendRacpRspCmd class.
        /// </summary>
        /// <param name="numOfRecord">Number of measurements that has been sent</param>
        /// <param name="opCode">Op code received</param>
        /// <param name="status">Status</param>
        public GlpsSendRacpRspCmd(ushort numOfRecord, byte opCode, byte status)
        {
            this.NumOfRecord = numOfRecord;
            this.OpCode = opCode;
            this.Status = status;
        }

        /// <summary>
        /// Encode an instance to DataBlock
        /// </summary>
        /// <returns> An instance of DataBlock</returns>
        public DataBlock Encode()
        {
            DataBlock dblock = new DataBlock();

            // padding minimal zero to align datablock with 2
            while (dblock.Count % 2 != 0)
            {
                dblock.Add((byte)0);
            }

            // add numOfRecord value
            dblock.Add(this.NumOfRecord);

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add opCode value
            dblock.Add(this.OpCode);

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add status value
            dblock.Add(this.Status);

            // The layout is numOfRecord in bytes 0 and 1, opCode at 2, and status at 3, four bytes
            // in all. The count comes first so it sits at an even position without padding;
            // placing a byte field ahead of it would require a zero byte before it.
            return dblock;
        }
    }
}
