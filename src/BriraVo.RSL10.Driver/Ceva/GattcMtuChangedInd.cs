/*
 * Reads two 16-bit values, Mtu then SeqNum, each at an even offset. From offset 0 they take bytes
 * 0-1 and 2-3, and offset ends at 4.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcMtuChangedInd
    {
        public ushort Mtu {get; private set;}

        public ushort SeqNum {get; private set;}

        public GattcMtuChangedInd(byte[] data, ref int offset)
        {
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.Mtu = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.SeqNum = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
        }
    }
}
