/**
 ****************************************************************************************
 *
 * @file RscpcReadCmd.cs
 *
 * @brief Read command send by the Profile Client to the Profile Server using to read
 *  the characteristics.
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * RSCPC_READ_CMD
     *
     * @brief Read command send by the Profile Client to the Profile Server using to read
     * the characteristics
     */
    public class RscpcReadCmd : IEncodable
    {
        // The operation code
        public byte Operation { get; private set; }

        // The specify the characteristic code
        public byte ReadCode { get; private set; }

        public RscpcReadCmd(byte operation, byte readCode)
        {
            this.Operation = operation;
            this.ReadCode = readCode;
        }

        /// <summary>
        /// Two single-byte fields with no padding: the operation at byte 0 and the characteristic
        /// code at byte 1. The block is always 2 bytes.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock prcrc = new DataBlock();
            while (prcrc.Count % 1 != 0) prcrc.Add((byte)0);
            prcrc.Add(this.Operation);
            while (prcrc.Count % 1 != 0) prcrc.Add((byte)0);
            prcrc.Add(this.ReadCode);

            return prcrc;
        }
    }
}
