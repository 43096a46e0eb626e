/*
 * Encodes three bytes in order: the operation code, TxRates and RxRates, with no padding. Each
 * enum contributes only the low byte of its value.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcSetPhyCmd: IEncodable
    {
        public GapcOperation Operation {
            get;
            private set;
        }

        public GapRate TxRates {
            get;
            private set;
        }

        public GapRate RxRates {
            get;
            private set;
        }

        public GapcSetPhyCmd(GapcOperation operation, GapRate txRates, GapRate rxRates)
        {

            this.Operation = operation;
            this.TxRates = txRates;
            this.RxRates = rxRates;
        }


        public DataBlock Encode()
        {

            return new DataBlock() { (byte)this.Operation, (byte)this.TxRates, (byte)this.RxRates };
        }


    }
}
