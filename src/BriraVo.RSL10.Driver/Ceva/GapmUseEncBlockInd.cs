/*
 * Reads one GapmOperand result from a received buffer, first rounding offset up to
 * GapmOperand.Alignment and leaving offset just after the operand.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapmUseEncBlockInd
    {
        public GapmOperand Result {get; private set;}
        
        public GapmUseEncBlockInd(byte[] data, ref int offset)
        {
            offset = (offset + GapmOperand.Alignment - 1) / GapmOperand.Alignment * GapmOperand.Alignment;
            this.Result = new GapmOperand(data, ref offset);
        }
    }
}
