/*
 * Reads an event indication made of a type byte, a 16-bit length, a 16-bit handle and the value
 * bytes.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcEventInd
    {
        public GattcOperation Type {get; private set;}

        public ushort Length {get; private set;}

        public ushort Handle {get; private set;}

        public ByteArray Value {get; private set;}

        public GattcEventInd(byte[] data, ref int offset)
        {
            this.Type = (GattcOperation)data[offset++];
            // After the type byte, offset is rounded up to an even number. From offset 0 this
            // skips one pad byte, so Length is read at 2, Handle at 4, and Value from 6 rounded up
            // to ByteArray.Alignment. Length is stored but not used to size Value.
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.Length = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.Handle = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
            offset = (offset + ByteArray.Alignment - 1) / ByteArray.Alignment * ByteArray.Alignment;
            this.Value = new ByteArray(data, ref offset);
        }
    }
}
