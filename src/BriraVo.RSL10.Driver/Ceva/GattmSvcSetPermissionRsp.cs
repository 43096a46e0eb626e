namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GATTM service permission write confirmation
    /// </summary>
    public class GattmSvcSetPermissionRsp
    {
        /// <summary>
        /// start handle value
        /// </summary>
        public ushort StartHdl { get; private set; }

        /// <summary>
        /// request status
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GattmSvcSetPermissionRsp class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GattmSvcSetPermissionRsp(byte[] data, ref int offset)
        {
            // variables
            int alignOffset;

            // add right alignment bytes before startHdl
            alignOffset = (offset + 1) / 2 * 2;

            // parse  startHdl value
            this.StartHdl = Utility.ReadUInt16LittleEndian(data, alignOffset);
            // Offset continues after the two handle bytes. From offset 5 the handle is read from
            // bytes 6 and 7, status from byte 8, and offset ends at 9.
            offset = alignOffset + 2;

            // parse  status value
            this.Status = Utility.ReadUInt8(data, offset++);
        }
    }
}
