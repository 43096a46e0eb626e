namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GLPS complete action
    /// </summary>
    public class GlpsCmpEvt : IEncodable
    {
        /// <summary>
        /// Initializes a new instance of the GlpsCmpEvt class.
        /// </summary>
        /// <param name="request">Request type</param>
        /// <param name="status">Status of request</param>
        public GlpsCmpEvt(byte request, byte status)
        {
            this.Request = request;
            this.Status = status;
        }

        /// <summary>
        /// Gets or sets the request type
        /// </summary>
        public byte Request { get; private set; }

        /// <summary>
        /// Gets or sets the status of request
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Encode an instance to DataBlock
        /// </summary>
        /// <returns> An instance of DataBlock</returns>
        public DataBlock Encode()
        {
            // The encoding is two bytes, request then status, with no padding since both are
            // single bytes. This class has no decoding constructor and is only built from values.
            DataBlock dblock = new DataBlock();

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add request value
            dblock.Add(this.Request);

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add status value
            dblock.Add(this.Status);

            return dblock;
        }
    }
}
