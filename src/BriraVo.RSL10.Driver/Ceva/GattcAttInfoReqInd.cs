/*
 * Reads one 16-bit handle from a received buffer after rounding offset up to an even number, so
 * offset 1 becomes 2, and then moves offset two bytes further.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcAttInfoReqInd
    {
        public ushort Handle {get; private set;}

        public GattcAttInfoReqInd(byte[] data, ref int offset)
        {
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.Handle = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
        }
    }
}
