/*
 * Reads a single size byte at offset, with no alignment step, and moves offset forward by one.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapmWhiteListSizeInd
    {
        public byte Size {get; private set;}
        
        public GapmWhiteListSizeInd(byte[] data, ref int offset)
        {
            this.Size = data[offset++];
        }
    }
}
