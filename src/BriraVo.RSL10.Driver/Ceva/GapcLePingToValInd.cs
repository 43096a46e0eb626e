/*
 * Decodes one little-endian 16-bit Timeout at the next even offset. Starting at offset 5, it reads
 * bytes 6 and 7 and leaves offset at 8.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcLePingToValInd
    {
        public ushort Timeout {
            get;
            private set;
        }

        public GapcLePingToValInd(byte[] data, ref int offset)
        {

            offset = (offset + 1) / 2 * 2;
            this.Timeout = Utility.ReadUInt16LittleEndian(data, offset);
            offset = offset + 2;
        }


    }
}
