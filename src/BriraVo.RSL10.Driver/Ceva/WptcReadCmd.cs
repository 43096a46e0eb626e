/*
 * Builds a two-byte read command: an operation code followed by a read code. There is no padding
 * between them, since both are single bytes.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class WptcReadCmd : IEncodable
    {
        public byte Operation { get; private set; }
        public byte ReadCode { get; private set; }

        public WptcReadCmd(byte operation, 
                           byte readCode)
        {
            Operation = operation;
            ReadCode = readCode;
        }

        public DataBlock Encode()
        {
            // Byte align initial offset to current data block
            DataBlock lData = new DataBlock();

            // Align to 1-byte
            while (lData.Count % 1 != 0)
            {
                lData.Add(0);
            }
            lData.Add(Operation);

            // Align to 1-byte
            while (lData.Count % 1 != 0)
            {
                lData.Add(0);
            }
            lData.Add(ReadCode);

            // The result is always two bytes long; nothing is appended after ReadCode.
            return lData;
        }
    }
}
