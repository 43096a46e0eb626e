/*
 * Decodes a single FeaturesArray after rounding offset up to FeaturesArray.Alignment. The nested
 * constructor advances offset past the array.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcPeerFeaturesInd
    {
        public FeaturesArray Features {
            get;
            private set;
        }

        public GapcPeerFeaturesInd(byte[] data, ref int offset)
        {

            offset = (offset + FeaturesArray.Alignment - 1) / FeaturesArray.Alignment * FeaturesArray.Alignment;
            this.Features = new FeaturesArray(data, ref offset);
        }


    }
}
