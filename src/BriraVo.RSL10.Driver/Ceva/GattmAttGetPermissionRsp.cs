namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Confirmation of the permissions of an attribute.
    /// </summary>
    public class GattmAttGetPermissionRsp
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
        /// Return Status.
        /// </summary>
        public byte Status
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="data">The aligned data stream to parse.</param>
        /// <param name="offset">One element shall be Alignment aligned.</param>
        /// <returns>Parsed object.</returns>
        public GattmAttGetPermissionRsp(byte[] data, ref int offset)
        {
            // From an aligned start, Handle, Perm and ExtPerm sit at offsets 0, 2 and 4, each
            // rounded up to even. Status is the single byte at 6. Offset ends at 7 and is not
            // rounded.
            offset = ((offset + /*handle*/ 2 - 1) / /*handle*/ 2) * /*handle*/ 2; /* Align start position to next alignment.*/
            Handle = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*handle*/ 2;

            offset = ((offset + /*perm*/ 2 - 1) / /*perm*/ 2) * /*perm*/ 2; /* Align start position to next alignment.*/
            Perm = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*perm*/ 2;

            offset = ((offset + /*extPerm*/ 2 - 1) / /*extPerm*/ 2) * /*extPerm*/ 2; /* Align start position to next alignment.*/
            ExtPerm = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*extPerm*/ 2;
            // Status is read as a raw byte and not converted to an error code type.
            Status = Utility.ReadUInt8(data, offset++);
        }
    }
}
