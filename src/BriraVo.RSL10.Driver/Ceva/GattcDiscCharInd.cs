/*
 * Reads a discovered characteristic made of two 16-bit handles, a property byte, a UUID length
 * byte and the UUID bytes.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcDiscCharInd
    {
        public ushort AttrHdl {get; private set;}

        public ushort PointerHdl {get; private set;}

        public byte Prop {get; private set;}

        public byte UuidLen {get; private set;}

        public ByteArray Uuid {get; private set;}

        public GattcDiscCharInd(byte[] data, ref int offset)
        {
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.AttrHdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.PointerHdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
            // From an even start, Prop and UuidLen sit right after the two handles at relative
            // bytes 4 and 5, with no padding between them. Uuid then starts at the next multiple
            // of ByteArray.Alignment, and its length is set by ByteArray's reader, not by UuidLen.
            this.Prop = data[offset++];
            this.UuidLen = data[offset++];
            offset = (offset + ByteArray.Alignment - 1) / ByteArray.Alignment * ByteArray.Alignment;
            this.Uuid = new ByteArray(data, ref offset);
        }
    }
}
