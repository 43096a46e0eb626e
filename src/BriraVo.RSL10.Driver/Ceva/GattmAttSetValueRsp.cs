namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Confirmation of the value modification.
    /// </summary>
    public class GattmAttSetValueRsp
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
        public GattmAttSetValueRsp(byte[] data, ref int offset)
        {
            // Handle is at an even offset and Status is the byte right after it. Offset ends three
            // bytes past the aligned start and is left odd.
            offset = ((offset + /*handle*/ 2 - 1) / /*handle*/ 2) * /*handle*/ 2; /* Align start position to next alignment.*/
            Handle = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*handle*/ 2;
            Status = Utility.ReadUInt8(data, offset++);
        }
    }
}
