/*
 * Encodes a read command holding an operation byte, a count byte, a 16-bit sequence number and a
 * GattcReadReq.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcReadCmd : IEncodable
    {
        public GattcOperation Operation {get; private set;}

        public byte Nb {get; private set;}

        public ushort SeqNum {get; private set;}

        public GattcReadReq Req {get; private set;}

        public GattcReadCmd(GattcOperation operation, byte nb, ushort seqNum, GattcReadReq req)
        {
            this.Operation = operation;
            this.Nb = nb;
            this.SeqNum = seqNum;
            this.Req = req;
        }

        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            dataBlock.Add((byte)this.Operation);
            while(dataBlock.Count % sizeof(byte) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.Nb);
            while(dataBlock.Count % sizeof(ushort) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.SeqNum);
            // GattcReadReq.Alignment is 2, and Operation, Nb and SeqNum already fill 4 bytes, so
            // Req starts at byte 4 with no padding.
            while(dataBlock.Count % GattcReadReq.Alignment != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.Req.Encode());
            return dataBlock;
        }
    }
}
