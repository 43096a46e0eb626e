namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// GATTM service permission write request
    /// </summary>
    public class GattmSvcSetPermissionReq : IEncodable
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
        /// Initializes a new instance of the GattmSvcSetPermissionReq class.
        /// </summary>
        /// <param name="startHdl">start handle value</param>
        /// <param name="perm">Service permission</param>
        public GattmSvcSetPermissionReq(ushort startHdl, byte perm)
        {
            this.StartHdl = startHdl;
            this.Perm = perm;
        }

        /// <summary>
        /// Encode an instance to DataBlock
        /// </summary>
        /// <returns> An instance of DataBlock</returns>
        public DataBlock Encode()
        {
            // Padding here is counted from this block's own start, so the handle lands on an even
            // position in the frame only if the caller places the block at an even offset.
            DataBlock dblock = new DataBlock();

            // padding minimal zero to align datablock with 2
            while (dblock.Count % 2 != 0)
            {
                dblock.Add((byte)0);
            }

            // add startHdl value
            dblock.Add(this.StartHdl);

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add perm value
            dblock.Add(this.Perm);

            // The result is three bytes: the handle in bytes 0 and 1, then perm at byte 2, with no
            // trailing padding.
            return dblock;
        }
    }
}
