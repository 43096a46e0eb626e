namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GATTM service permission read response
    /// </summary>
    public class GattmSvcGetPermissionRsp
    {
        /// <summary>
        /// start handle value
        /// </summary>
        public ushort StartHdl { get; private set; }

        /// <summary>
        /// Service permission
        /// </summary>
        public byte Perm { get; private set; }

        /// <summary>
        /// request status
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GattmSvcGetPermissionRsp class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GattmSvcGetPermissionRsp(byte[] data, ref int offset)
        {
            // variables
            int alignOffset;

            // add right alignment bytes before startHdl
            alignOffset = (offset + 1) / 2 * 2;

            // parse  startHdl value
            this.StartHdl = Utility.ReadUInt16LittleEndian(data, alignOffset);
            // The handle is read at the offset rounded up to even, so an odd start skips one byte.
            // From offset 3 the handle fills bytes 4 and 5, perm is byte 6, status is byte 7, and
            // offset ends at 8.
            offset = alignOffset + 2;

            // parse  perm value
            this.Perm = Utility.ReadUInt8(data, offset++);

            // parse  status value
            this.Status = Utility.ReadUInt8(data, offset++);
        }
    }
}
