/*
 * Encodes a command holding an operation byte, an execute byte and a 16-bit sequence number.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcExecuteWriteCmd : IEncodable
    {
        public GattcOperation Operation {get; private set;}

        public byte Execute {get; private set;}

        public ushort SeqNum {get; private set;}

        public GattcExecuteWriteCmd(GattcOperation operation, byte execute, ushort seqNum)
        {
            this.Operation = operation;
            this.Execute = execute;
            this.SeqNum = seqNum;
        }

        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            // Operation at byte 0 and Execute at byte 1 fill the first two bytes. The ushort
            // padding check therefore adds nothing, SeqNum sits at bytes 2-3, and the command is 4
            // bytes long.
            dataBlock.Add((byte)this.Operation);
            while(dataBlock.Count % sizeof(byte) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.Execute);
            while(dataBlock.Count % sizeof(ushort) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.SeqNum);
            return dataBlock;
        }
    }
}
