/*
 * Decodes an operation byte, then a little-endian 16-bit Handle at the next even offset, then a
 * GapcDevInfoVal at its own alignment.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcPeerAttInfoInd
    {
        public GapcOperation Req {
            get;
            private set;
        }

        public ushort Handle {
            get;
            private set;
        }

        public GapcDevInfoVal Info {
            get;
            private set;
        }

        public GapcPeerAttInfoInd(byte[] data, ref int offset)
        {

            this.Req = (BriraVo.RSL10.Driver.Ceva.GapcOperation)Utility.ReadUInt8(data, offset++);
            // Reading the byte at offset 0 leaves offset at 1, so it rounds up to 2 and the Handle
            // occupies bytes 2 and 3.
            offset = (offset + 1) / 2 * 2;
            this.Handle = Utility.ReadUInt16LittleEndian(data, offset);
            offset = offset + 2;
            offset = (offset + GapcDevInfoVal.Alignment - 1) / GapcDevInfoVal.Alignment * GapcDevInfoVal.Alignment;
            this.Info = new GapcDevInfoVal(data, ref offset);
        }


    }
}
