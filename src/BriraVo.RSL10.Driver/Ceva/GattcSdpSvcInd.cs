namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Discovered service attributes
    /// </summary>
    public class GattcSdpSvcInd
    {
        /// <summary>
        /// UUID length (0 (16-bits), 2(32-bits) or 16(128-bits)).
        /// </summary>
        public byte UuidLen
        {
            get;
            private set;
        }

        /// <summary>
        /// Service UUID (shall be equal to the one provided in GATTC_SDP_SVC_DISC_CMD).
        /// </summary>
        public VariableLengthUuid Uuid
        {
            get;
            private set;
        }

        /// <summary>
        /// Service start handle.
        /// </summary>
        public ushort StartHdl
        {
            get;
            private set;
        }

        /// <summary>
        /// Service end handle.
        /// </summary>
        public ushort EndHdl
        {
            get;
            private set;
        }

        /// <summary>
        /// Info stream : Sequence of gattc_sdp_att_info.
        /// </summary>
        public GattcSdpAttInfo Info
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
        public GattcSdpSvcInd(byte[] data, ref int offset)
        {
            // UuidLen is the only byte read before the UUID, so the UUID begins at the first
            // multiple of its alignment after offset plus one.
            UuidLen = Utility.ReadUInt8(data, offset++);
            offset = ((offset + VariableLengthUuid.Alignment - 1) / VariableLengthUuid.Alignment) * VariableLengthUuid.Alignment; /* Align start position to next alignment.*/
            Uuid = new VariableLengthUuid(data, ref offset);
            offset = ((offset + /*startHdl*/ 2 - 1) / /*startHdl*/ 2) * /*startHdl*/ 2; /* Align start position to next alignment.*/
            StartHdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*startHdl*/ 2;

            offset = ((offset + /*endHdl*/ 2 - 1) / /*endHdl*/ 2) * /*endHdl*/ 2; /* Align start position to next alignment.*/
            EndHdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*endHdl*/ 2;
            // The info stream starts at the next even offset after EndHdl. Only one
            // GattcSdpAttInfo is parsed, and its constructor does not advance offset, so on return
            // offset points at the start of that info.
            offset = ((offset + GattcSdpAttInfo.Alignment - 1) / GattcSdpAttInfo.Alignment) * GattcSdpAttInfo.Alignment; /* Align start position to next alignment.*/
            Info = new GattcSdpAttInfo(data, ref offset);
        }
    }
}
