namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Modify the permissions of an attribute.
    /// </summary>
    public class GattmAttSetPermissionReq : IEncodable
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
        /// Attribute permissions (@see gatt_perm_flag).
        /// </summary>
        public ushort Perm
        {
            get;
            private set;
        }

        /// <summary>
        /// Attribute extended permissions (@see gatt_ext_perm_flag).
        /// </summary>
        public ushort ExtPerm
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="handle">Attribute handle.</param>
        /// <param name="perm">Attribute permissions (@see gatt_perm_flag).</param>
        /// <param name="extPerm">Attribute extended permissions (@see gatt_ext_perm_flag).</param>
        public GattmAttSetPermissionReq(ushort handle, ushort perm, ushort extPerm)
        {
            Handle = handle;
            Perm = perm;
            ExtPerm = extPerm;
        }

        /// <summary>
        /// Encodes into a data block.
        /// </summary>
        /// <returns>Data block.</returns>
        public DataBlock Encode()
        {
            // Layout: Handle, Perm and ExtPerm as three 16-bit fields, each placed on an even
            // offset, with no trailing padding. The block starts empty, so the first padding loop
            // adds nothing.
            var ret = new DataBlock();

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* handle */
            ret.Add(Handle);

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                // Each loop rounds the count up to even before the next 16-bit field, so every
                // field keeps an even offset.
                ret.Add((byte)0);
            }

            /* perm */
            ret.Add(Perm);

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* extPerm */
            ret.Add(ExtPerm);

            return ret;
        }
    }
}
