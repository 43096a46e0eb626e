/*
 * Encodes a command made of an operation byte followed by two GapmOperand values.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapmUseEncBlockCmd : IEncodable
    {
        public GapmOperationFlags Operation {get; private set;}

        public GapmOperand Operand1 {get; private set;}

        public GapmOperand Operand2 {get; private set;}

        public GapmUseEncBlockCmd(GapmOperationFlags operation, GapmOperand operand1, GapmOperand operand2)
        {
            this.Operation = operation;
            this.Operand1 = operand1;
            this.Operand2 = operand2;
        }

        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            // The operation flags are cast to a single byte at offset 0. Zero bytes then bring the
            // length up to a multiple of GapmOperand.Alignment so that Operand1 starts aligned,
            // and the same check runs again before Operand2.
            dataBlock.Add((byte)this.Operation);
            while(dataBlock.Count % GapmOperand.Alignment != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.Operand1.Encode());
            while(dataBlock.Count % GapmOperand.Alignment != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.Operand2.Encode());
            return dataBlock;
        }
    }
}
