namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Confirm addition operation.
    /// </summary>
    public class GattmAddSvcRsp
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
        public GattmAddSvcRsp(byte[] data, ref int offset)
        {
            // StartHdl occupies two bytes at an even offset and Status the byte after it. Offset
            // ends three bytes past the aligned start, on an odd value.
            offset = ((offset + /*startHdl*/ 2 - 1) / /*startHdl*/ 2) * /*startHdl*/ 2; /* Align start position to next alignment.*/
            StartHdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*startHdl*/ 2;
            Status = Utility.ReadUInt8(data, offset++);
        }
    }
}
