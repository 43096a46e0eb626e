using System.Collections.Generic;

namespace BriraVo.RSL10.Driver
{
    /// <summary>
    /// Byte list into which the CEVA structures are encoded; multi-byte values are written little-endian.
    /// </summary>
    /// <remarks>
    /// An int literal such as the padding <c>Add(0)</c> binds to a one-byte overload; an int value binds to
    /// <see cref="DataBlockExtensions.Add(DataBlock, int)"/> and is written as 4 bytes.
    /// </remarks>
    public class DataBlock : List<byte>
    {
        public new void Add(byte value)
        {
            base.Add(value);
        }

        public void Add(sbyte value)
        {
            base.Add((byte)value);
        }

        /// <summary>
        /// Low byte first: 0x1234 is written as 34 12.
        /// </summary>
        public void Add(ushort value)
        {
            base.Add((byte)value);
            base.Add((byte)(value >> 8));
        }

        public void Add(short value)
        {
            Add((ushort)value);
        }

        /// <summary>
        /// Low half first, so 0x12345678 is written as 78 56 34 12.
        /// </summary>
        public void Add(uint value)
        {
            Add((ushort)value);
            Add((ushort)(value >> 16));
        }

        /// <summary>
        /// Lets the result of a nested Encode, itself a DataBlock, be appended byte for byte.
        /// </summary>
        public void Add(IEnumerable<byte> values)
        {
            AddRange(values);
        }

        public void Add(ushort[] values)
        {
            foreach (ushort value in values)
                Add(value);
        }

        public void Add(uint[] values)
        {
            foreach (uint value in values)
                Add(value);
        }
    }

    public static class DataBlockExtensions
    {
        /// <summary>
        /// Adds a 32-bit signed value (4 bytes, little-endian).
        /// </summary>
        public static void Add(this DataBlock dataBlock, int value)
        {
            // The cast keeps the bit pattern: -1 is written as FF FF FF FF.
            dataBlock.Add((uint)value);
        }
    }
}
