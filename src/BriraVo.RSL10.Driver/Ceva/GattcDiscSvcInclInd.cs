/*
 * Reads an included-service record made of three 16-bit handles, a UUID length byte and the UUID
 * bytes.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcDiscSvcInclInd
    {
        public ushort AttrHdl {get; private set;}

        public ushort StartHdl {get; private set;}

        public ushort EndHdl {get; private set;}

        public byte UuidLen {get; private set;}

        public ByteArray Uuid {get; private set;}

        public GattcDiscSvcInclInd(byte[] data, ref int offset)
        {
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.AttrHdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.StartHdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.EndHdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
            // From an even start the three handles fill relative bytes 0-5, so UuidLen sits at 6
            // with no padding. Uuid then starts at the next multiple of ByteArray.Alignment, and
            // ByteArray's reader, not UuidLen, decides how many bytes it takes.
            this.UuidLen = data[offset++];
            offset = (offset + ByteArray.Alignment - 1) / ByteArray.Alignment * ByteArray.Alignment;
            this.Uuid = new ByteArray(data, ref offset);
        }
    }
}
