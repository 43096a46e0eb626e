/**
 ****************************************************************************************
 *
 * @file PaspsWrittenCharValInd.cs
 *
 * @brief Written value indication structure
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * PASPS_WRITTEN_CHAR_VAL_IND
     *
     * @brief Values that can be written to the Alert Status and Ringer Setting services.
     */
    public class PaspsWrittenCharValInd
    {
        // The write code
        public byte AttCode { get; private set; }

        // The characteristic value (next level fields are union type)
        public PaspsWrittenValueTag Value { get; private set; }

        public PaspsWrittenCharValInd(byte[] data, ref int offset)
        {
            this.AttCode = Utility.ReadUInt8(data, offset++);
            // Rounds up to the tag's 2-byte alignment. For example, AttCode read at 0 leaves
            // offset 1, which becomes 2.
            offset = (offset + PaspsWrittenValueTag.Alignment - 1) / PaspsWrittenValueTag.Alignment * PaspsWrittenValueTag.Alignment;
            // The tag constructor does not advance offset, so it still points at the start of the
            // union afterwards.
            this.Value = new PaspsWrittenValueTag(data, ref offset);
        }
    }
}
