/*
 * Reads a read indication made of a 16-bit handle, offset and length followed by the value bytes.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcReadInd
    {
        public ushort Handle {get; private set;}

        public ushort Offset {get; private set;}

        public ushort Length {get; private set;}

        public ByteArray Value {get; private set;}

        public GattcReadInd(byte[] data, ref int offset)
        {
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.Handle = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.Offset = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.Length = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
            // From an even start the three ushorts fill relative bytes 0-5, so Value starts at 6
            // rounded up to ByteArray.Alignment. Length is stored but not used to decide how many
            // bytes Value takes.
            offset = (offset + ByteArray.Alignment - 1) / ByteArray.Alignment * ByteArray.Alignment;
            this.Value = new ByteArray(data, ref offset);
        }
    }
}
