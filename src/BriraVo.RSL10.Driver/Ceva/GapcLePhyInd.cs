/*
 * Decodes two consecutive bytes, TxRate then RxRate, casts each to GapRate, and advances offset by
 * two with no padding.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcLePhyInd
    {
        public GapRate TxRate {
            get;
            private set;
        }

        public GapRate RxRate {
            get;
            private set;
        }

        public GapcLePhyInd(byte[] data, ref int offset)
        {

            this.TxRate = (GapRate)Utility.ReadUInt8(data, offset++);
            this.RxRate = (GapRate)Utility.ReadUInt8(data, offset++);
        }


    }
}
