/*
 * Encodes a command holding an operation byte and a 16-bit sequence number.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcExcMtuCmd : IEncodable
    {
        public GattcOperation Operation {get; private set;}

        public ushort SeqNum {get; private set;}

        public GattcExcMtuCmd(GattcOperation operation, ushort seqNum)
        {
            this.Operation = operation;
            this.SeqNum = seqNum;
        }

        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            dataBlock.Add((byte)this.Operation);
            // The one-byte Operation is padded to 2 bytes, so SeqNum lands at bytes 2-3 and the
            // command is 4 bytes long.
            while(dataBlock.Count % sizeof(ushort) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.SeqNum);
            return dataBlock;
        }
    }
}
