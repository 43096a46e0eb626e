namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Inform application about the Service Changed indication configuration modification.
    /// </summary>
    public class GattcSvcChangedCfgInd
    {
        /// <summary>
        /// Current configuration
        /// </summary>
        public ushort IndCfg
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
        public GattcSvcChangedCfgInd(byte[] data, ref int offset)
        {
            // Rounds offset up to an even value before the 16-bit read, for example 3 becomes 4.
            // On return offset is two past that point.
            offset = ((offset + /*indCfg*/ 2 - 1) / /*indCfg*/ 2) * /*indCfg*/ 2; /* Align start position to next alignment.*/
            IndCfg = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*indCfg*/ 2;
        }
    }
}
