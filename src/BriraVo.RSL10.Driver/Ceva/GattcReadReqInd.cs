/*
 * Reads one 16-bit handle after rounding offset up to an even number, so offset 3 becomes 4, and
 * then moves offset two bytes further.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcReadReqInd
    {
        public ushort Handle {get; private set;}

        public GattcReadReqInd(byte[] data, ref int offset)
        {
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.Handle = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
        }
    }
}
