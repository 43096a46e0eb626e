/*
 * Holds one handle and length pair, each 16 bits, and converts it to and from a 4-byte layout
 * aligned to 2.
 */
using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcReadMultiple : IEncodable
    {
        /// <summary>
        /// Evaluates to 2, the size of ushort.
        /// </summary>
        public static int Alignment { get {return Math.Max(Math.Max(sizeof(byte), sizeof(ushort)), sizeof(ushort));} }

        public ushort Handle {get; private set;}

        public ushort Len {get; private set;}

        public GattcReadMultiple(ushort handle, ushort len)
        {
            this.Handle = handle;
            this.Len = len;
        }

        public GattcReadMultiple(byte[] data, ref int offset)
        {
            // Each read rounds offset up to an even number first. From offset 5, Handle is read at
            // 6-7 and Len at 8-9, and offset ends at 10.
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.Handle = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.Len = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
        }

        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            while(dataBlock.Count % sizeof(ushort) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.Handle);
            while(dataBlock.Count % sizeof(ushort) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.Len);
            // The 4 bytes already meet the 2-byte alignment, so no trailing zero is added.
            while(dataBlock.Count % GattcReadMultiple.Alignment != 0)
            {
                dataBlock.Add(0x00);
            }
            return dataBlock;
        }
    }
}
