/*
 * Decodes Compid and LmpSubvers as little-endian 16-bit values at even offsets, then LmpVers as a
 * single byte.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcPeerVersionInd
    {
        public ushort Compid {
            get;
            private set;
        }

        public ushort LmpSubvers {
            get;
            private set;
        }

        public byte LmpVers {
            get;
            private set;
        }

        public GapcPeerVersionInd(byte[] data, ref int offset)
        {

            offset = (offset + 1) / 2 * 2;
            this.Compid = Utility.ReadUInt16LittleEndian(data, offset);
            offset = offset + 2;
            offset = (offset + 1) / 2 * 2;
            this.LmpSubvers = Utility.ReadUInt16LittleEndian(data, offset);
            offset = offset + 2;
            // LmpVers has no alignment step. When parsing starts at offset 0, it is byte 4 and
            // offset ends at 5.
            this.LmpVers = Utility.ReadUInt8(data, offset++);
        }


    }
}
