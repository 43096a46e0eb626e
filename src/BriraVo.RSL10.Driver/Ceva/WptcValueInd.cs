/*
 * Parses a value indication: one attribute code byte, then a WptcValueIndTag starting at the next
 * even offset.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class WptcValueInd
    {
        public byte AttributeCode { get; private set; }
        public WptcValueIndTag Value { get; private set; }

        public WptcValueInd(byte[] data, ref int offset)
        {
            AttributeCode = Utility.ReadUInt8(data, offset++);

            // Align to Data
            offset = ((offset + WptcValueIndTag.Alignment - 1) / WptcValueIndTag.Alignment) * WptcValueIndTag.Alignment;
            // From offset 0, the code is at 0 and the value starts at (1+1)/2*2 = 2.
            Value = new WptcValueIndTag(data, ref offset);
        }
    }
}
