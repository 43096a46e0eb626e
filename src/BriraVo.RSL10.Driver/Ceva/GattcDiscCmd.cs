/*
 * Encodes a discovery command made of an operation, a UUID length, a sequence number, start and
 * end handles, and the UUID bytes. The type only encodes.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcDiscCmd : IEncodable
    {
        public GattcOperation Operation {get; private set;}

        public byte UuidLen {get; private set;}

        public ushort SeqNum {get; private set;}

        public ushort StartHdl {get; private set;}

        public ushort EndHdl {get; private set;}

        public ByteArray Uuid {get; private set;}

        public GattcDiscCmd(GattcOperation operation, byte uuidLen, ushort seqNum, ushort startHdl, ushort endHdl, ByteArray uuid)
        {
            this.Operation = operation;
            this.UuidLen = uuidLen;
            this.SeqNum = seqNum;
            this.StartHdl = startHdl;
            this.EndHdl = endHdl;
            this.Uuid = uuid;
        }

        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            // On an empty block, Operation goes at 0 and UuidLen at 1. SeqNum, StartHdl and EndHdl
            // follow at 2, 4 and 6 with no padding needed. Uuid starts at byte 8, or later if
            // ByteArray.Alignment does not divide 8.
            dataBlock.Add((byte)this.Operation);
            while(dataBlock.Count % sizeof(byte) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.UuidLen);
            while(dataBlock.Count % sizeof(ushort) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.SeqNum);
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
            // UuidLen is written as given and not checked against the Uuid contents, and no
            // trailing pad follows the UUID.
            while(dataBlock.Count % ByteArray.Alignment != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.Uuid.Encode());
            return dataBlock;
        }
    }
}
