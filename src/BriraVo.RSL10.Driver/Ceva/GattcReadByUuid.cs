/*
 * Holds a by-UUID read request made of a start handle, an end handle, a UUID length byte and the
 * UUID bytes, and converts it to and from its padded layout. Both directions handle the fields in
 * the same order, rounding to 2 before each handle and to ByteArray.Alignment before the UUID.
 * Encode adds trailing zeros up to the record's alignment, and the reading constructor does not
 * consume them.
 */
using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcReadByUuid : IEncodable
    {
        /// <summary>
        /// The ushort handles are the widest fixed members, so this is the larger of 2 and
        /// ByteArray.Alignment.
        /// </summary>
        public static int Alignment { get {return Math.Max(Math.Max(Math.Max(Math.Max(sizeof(byte), sizeof(ushort)), sizeof(ushort)), sizeof(byte)), ByteArray.Alignment);} }

        public ushort StartHdl {get; private set;}

        public ushort EndHdl {get; private set;}

        public byte UuidLen {get; private set;}

        public ByteArray Uuid {get; private set;}

        public GattcReadByUuid(ushort startHdl, ushort endHdl, byte uuidLen, ByteArray uuid)
        {
            this.StartHdl = startHdl;
            this.EndHdl = endHdl;
            this.UuidLen = uuidLen;
            this.Uuid = uuid;
        }

        /// <summary>
        /// Reads the fields in the same order Encode writes them. It stops right after Uuid,
        /// without skipping the trailing pad that Encode appends.
        /// </summary>
        public GattcReadByUuid(byte[] data, ref int offset)
        {
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.StartHdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.EndHdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
            // UuidLen is stored but not passed to ByteArray; ByteArray's reader alone decides how
            // many bytes Uuid takes.
            this.UuidLen = data[offset++];
            offset = (offset + ByteArray.Alignment - 1) / ByteArray.Alignment * ByteArray.Alignment;
            this.Uuid = new ByteArray(data, ref offset);
        }

        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            while(dataBlock.Count % sizeof(ushort) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.StartHdl);
            while(dataBlock.Count % sizeof(ushort) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.EndHdl);
            while(dataBlock.Count % sizeof(byte) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.UuidLen);
            while(dataBlock.Count % ByteArray.Alignment != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.Uuid.Encode());
            // Pads the block to a multiple of Alignment. For example, if ByteArray.Alignment were
            // 1 and Uuid encoded to 16 bytes, the block would reach 5 + 16 = 21 bytes and gain one
            // zero to make 22.
            while(dataBlock.Count % GattcReadByUuid.Alignment != 0)
            {
                dataBlock.Add(0x00);
            }
            return dataBlock;
        }
    }
}
