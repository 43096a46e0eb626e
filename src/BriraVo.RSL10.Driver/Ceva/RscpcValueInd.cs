/**
 ****************************************************************************************
 *
 * @file RscpcValueInd.cs
 *
 * @brief Indication send by Profile client when receiving an information from the
 *  Profile Server peer device.
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * RSCPC_VALUE_IND
     *
     * @brief Indication send by Profile client when receiving an information from
     * the Profile Server peer device
     */
    public class RscpcValueInd
    {
        // The attribute code
        public byte AttCode { get; private set; }

        // The characteristic value (next level fields are union type)
        public RscpcValueTag Value { get; private set; }

        public RscpcValueInd(byte[] data, ref int offset)
        {
            this.AttCode = Utility.ReadUInt8(data, offset++);
            // RscpcValueTag.Alignment is 4, so after the one-byte AttCode, offset moves from 1 to
            // 4 and the three padding bytes are skipped.
            offset = (offset + RscpcValueTag.Alignment - 1) / RscpcValueTag.Alignment * RscpcValueTag.Alignment;
            this.Value = new RscpcValueTag(data, ref offset);
        }
    }
}
