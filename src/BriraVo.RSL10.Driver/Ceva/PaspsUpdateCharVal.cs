/**
 ****************************************************************************************
 *
 * @file PaspsUpdateCharVal.cs
 *
 * @brief Characteristic value update command structure
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * PASPS_UPDATE_CHAR_VAL_CMD
     *
     * @brief Structure containing the characteristic value to update.
     */
    public class PaspsUpdateCharValCmd : IEncodable
    {
        // The operation code
        public byte Operation { get; private set; }

        // The update data
        public byte Value { get; private set; }

        public PaspsUpdateCharValCmd(byte operation, byte value)
        {
            this.Operation = operation;
            this.Value = value;
        }

        /// <summary>
        /// Single-byte fields need no padding: Operation is byte 0 and Value is byte 1, 2 bytes in
        /// total.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock pvi = new DataBlock();
            while (pvi.Count % 1 != 0) pvi.Add((byte)0);
            pvi.Add(this.Operation);
            while (pvi.Count % 1 != 0) pvi.Add((byte)0);
            pvi.Add(this.Value);

            return pvi;
        }
    }
}
