/*
 * Holds a 16-byte key, reading exactly that many bytes from a buffer and encoding it padded with
 * zeros to 16 bytes.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapSecKey : IEncodable
    {
        public static readonly int ArrayLength = 16;

        public static int Alignment { get {return sizeof(byte);} }

        public byte[] ArrayInst { get; private set; }
        public GapSecKey(byte[] data)
        {
            ArrayInst = data;
        }

        public GapSecKey(byte[] data, ref int offset)
        {
            // Dividing by sizeof(byte), which is 1, leaves offset unchanged, so byte data needs no
            // alignment.
            offset = (offset + sizeof(byte) - 1) / sizeof(byte);
            // The constructor throws when fewer than 16 bytes remain, and it does so before offset
            // moves. For example, a 20-byte buffer read from offset 8 leaves 12 bytes, so it
            // throws.
            if(data.Length - offset < GapSecKey.ArrayLength)
            {
                throw new ArgumentOutOfRangeException();
            }
            this.ArrayInst = new byte[GapSecKey.ArrayLength];
            Array.Copy(data, offset, ArrayInst, 0, GapSecKey.ArrayLength);
            offset += GapSecKey.ArrayLength;
        }

        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            // Keys longer than 16 bytes are rejected. Shorter keys get zeros appended, so a
            // 10-byte key encodes as those 10 bytes plus 6 zeros.
            if(this.ArrayInst.Length > GapSecKey.ArrayLength)
            {
                throw new ArgumentOutOfRangeException();
            }
            dataBlock.Add(this.ArrayInst);
            for(int i = this.ArrayInst.Length; i < GapSecKey.ArrayLength; i++)
            {
                dataBlock.Add(0x00);
            }
            return dataBlock;
        }
    }
}
