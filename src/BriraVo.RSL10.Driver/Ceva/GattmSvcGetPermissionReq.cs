namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Request the permissions of a service.
    /// </summary>
    public class GattmSvcGetPermissionReq : IEncodable
    {
        /// <summary>
        /// Service start handle.
        /// </summary>
        public ushort StartHdl
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="startHdl">Service start handle.</param>
        public GattmSvcGetPermissionReq(ushort startHdl)
        {
            StartHdl = startHdl;
        }

        /// <summary>
        /// Encodes into a data block.
        /// </summary>
        /// <returns>Data block.</returns>
        public DataBlock Encode()
        {
            // The payload is only the 16-bit StartHdl at byte 0. With an empty block the padding
            // loop adds nothing, and no trailing padding follows.
            var ret = new DataBlock();

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* startHdl */
            ret.Add(StartHdl);

            return ret;
        }
    }
}
