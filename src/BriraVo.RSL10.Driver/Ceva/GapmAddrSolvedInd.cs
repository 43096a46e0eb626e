/*
 * Decodes a BdAddr and then a GapSecKey. Before each, offset is rounded up to that type's
 * alignment, and the type's constructor then advances offset past it.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapmAddrSolvedInd
    {
        public BdAddr Addr {
            get;
            private set;
        }

        public GapSecKey Irk {
            get;
            private set;
        }

        public GapmAddrSolvedInd(byte[] data, ref int offset)
        {

            offset = (offset + BdAddr.Alignment - 1) / BdAddr.Alignment * BdAddr.Alignment;
            this.Addr = new BdAddr(data, ref offset);
            offset = (offset + GapSecKey.Alignment - 1) / GapSecKey.Alignment * GapSecKey.Alignment;
            this.Irk = new GapSecKey(data, ref offset);
        }


    }
}
