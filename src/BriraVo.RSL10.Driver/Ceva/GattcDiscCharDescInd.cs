/*
 * Reads a discovered descriptor made of a 16-bit attribute handle, a UUID length byte and the UUID
 * bytes.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcDiscCharDescInd
    {
        public ushort AttrHdl {get; private set;}

        public byte UuidLen {get; private set;}

        public ByteArray Uuid {get; private set;}

        public GattcDiscCharDescInd(byte[] data, ref int offset)
        {
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.AttrHdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
            // UuidLen is stored but not passed to ByteArray, so ByteArray's own reader decides how
            // many bytes Uuid takes.
            this.UuidLen = data[offset++];
            offset = (offset + ByteArray.Alignment - 1) / ByteArray.Alignment * ByteArray.Alignment;
            this.Uuid = new ByteArray(data, ref offset);
        }
    }
}
