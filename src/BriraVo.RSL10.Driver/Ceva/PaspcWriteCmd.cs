/**
 ****************************************************************************************
 *
 * @file PaspcWriteCmd.cs
 *
 * @brief Write command send by the Profile Client to the Profile Server.
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * PASPC_WRITE_CMD
     *
     * @brief Write Command
     */
    public class PaspcWriteCmd : IEncodable
    {
        // The write identification code
        public byte WriteCode { get; private set; }

        // The write value (next level fields are union type)
        public PaspcWriteValueTag Value { get; private set; }

        public PaspcWriteCmd(byte writeCode, PaspcWriteValueTag value)
        {
            this.WriteCode = writeCode;
            this.Value = value;
        }

        public DataBlock Encode()
        {
            DataBlock pcwc = new DataBlock();
            while (pcwc.Count % 1 != 0) pcwc.Add((byte)0);
            // WriteCode occupies byte 0. One zero byte then moves the 2-byte union to offset 2, so
            // the command is 4 bytes.
            pcwc.Add(this.WriteCode);
            while (pcwc.Count % PaspcWriteValueTag.Alignment != 0) pcwc.Add((byte)0);
            // Value must not be null, or this call throws a NullReferenceException.
            pcwc.Add(this.Value.Encode());

            return pcwc;
        }
    }
}
