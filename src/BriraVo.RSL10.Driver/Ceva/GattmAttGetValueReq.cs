namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Request the value of an attribute.
    /// </summary>
    public class GattmAttGetValueReq : IEncodable
    {
        /// <summary>
        /// Attribute handle.
        /// </summary>
        public ushort Handle
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="handle">Attribute handle.</param>
        public GattmAttGetValueReq(ushort handle)
        {
            Handle = handle;
        }

        /// <summary>
        /// Encodes into a data block.
        /// </summary>
        /// <returns>Data block.</returns>
        public DataBlock Encode()
        {
            // The payload is only the 16-bit Handle starting at byte 0. The block starts empty, so
            // the padding loop adds nothing, and no trailing padding follows.
            var ret = new DataBlock();

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* handle */
            ret.Add(Handle);

            return ret;
        }
    }
}
