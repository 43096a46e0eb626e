/*
 * Decodes four little-endian 16-bit values in order: MaxTxOctets, MaxTxTime, MaxRxOctets and
 * MaxRxTime. Offset is rounded up to even before each read. After the first read the rounding
 * changes nothing, because each read adds 2.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcLePktSizeInd
    {
        public ushort MaxTxOctets {
            get;
            private set;
        }

        public ushort MaxTxTime {
            get;
            private set;
        }

        public ushort MaxRxOctets {
            get;
            private set;
        }

        public ushort MaxRxTime {
            get;
            private set;
        }

        public GapcLePktSizeInd(byte[] data, ref int offset)
        {

            // Starting at offset 1, the four fields occupy bytes 2 to 9 and offset ends at 10.
            offset = (offset + 1) / 2 * 2;
            this.MaxTxOctets = Utility.ReadUInt16LittleEndian(data, offset);
            offset = offset + 2;
            offset = (offset + 1) / 2 * 2;
            this.MaxTxTime = Utility.ReadUInt16LittleEndian(data, offset);
            offset = offset + 2;
            offset = (offset + 1) / 2 * 2;
            this.MaxRxOctets = Utility.ReadUInt16LittleEndian(data, offset);
            offset = offset + 2;
            offset = (offset + 1) / 2 * 2;
            this.MaxRxTime = Utility.ReadUInt16LittleEndian(data, offset);
            offset = offset + 2;
        }


    }
}
