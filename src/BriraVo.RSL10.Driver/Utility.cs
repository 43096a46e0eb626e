/*
 * Reads fixed-size integers from a byte array at a given offset, low byte first; the signed forms
 * reinterpret the unsigned bits.
 */
namespace BriraVo.RSL10.Driver
{
    /// <summary>
    /// Reads the little-endian fields of the CEVA structures.
    /// </summary>
    public static class Utility
    {
        public static byte ReadUInt8(byte[] data, int offset)
        {
            return data[offset];
        }

        public static sbyte ReadInt8(byte[] data, int offset)
        {
            return (sbyte)data[offset];
        }

        public static ushort ReadUInt16LittleEndian(byte[] data, int offset)
        {
            // The byte at offset is the low byte, so 0x34 followed by 0x12 gives 0x1234. Offsets
            // are not checked, so reading past the end throws IndexOutOfRangeException.
            return (ushort)(data[offset] | (data[offset + 1] << 8));
        }

        public static short ReadInt16LittleEndian(byte[] data, int offset)
        {
            return (short)ReadUInt16LittleEndian(data, offset);
        }

        public static uint ReadUInt32LittleEndian(byte[] data, int offset)
        {
            // The two 16-bit halves are combined, low half first. For example, 78 56 34 12 gives
            // 0x12345678.
            return (uint)(ReadUInt16LittleEndian(data, offset) | (ReadUInt16LittleEndian(data, offset + 2) << 16));
        }

        public static int ReadInt32LittleEndian(byte[] data, int offset)
        {
            return (int)ReadUInt32LittleEndian(data, offset);
        }
    }
}
