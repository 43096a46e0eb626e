/*
 * Builds a write command: an operation byte, a write code byte, then a WptcWriteValueTag placed on
 * its 2-byte alignment.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class WptcWriteCmd : IEncodable
    {
        public byte Operation { get; private set; }
        public byte WriteCode { get; private set; }
        public WptcWriteValueTag Value { get; private set; }


        public WptcWriteCmd(byte operation,
                            byte writeCode,
                            WptcWriteValueTag value)
        {
            Operation = operation;
            WriteCode = writeCode;
            Value = value;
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
            lData.Add(WriteCode);

            // Align to Value
            while (lData.Count % WptcWriteValueTag.Alignment != 0)
            {
                // Operation and WriteCode leave the count at 2, which is already even, so no zero
                // byte is inserted before the value.
                lData.Add(0);
            }
            // The value's own encoding decides the remaining length; nothing is padded after it.
            lData.Add(Value.Encode());

            return lData;
        }
    }
}
