/*
 * Decodes an operation byte, then a little-endian 16-bit ByteLen at the next even offset, then a
 * ByteArray at ByteArray.Alignment.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcSignInd
    {
        public GapcOperation Operation {
            get;
            private set;
        }

        public ushort ByteLen {
            get;
            private set;
        }

        public ByteArray SignedMsg {
            get;
            private set;
        }

        public GapcSignInd(byte[] data, ref int offset)
        {

            this.Operation = (BriraVo.RSL10.Driver.Ceva.GapcOperation)Utility.ReadUInt8(data, offset++);
            offset = (offset + 1) / 2 * 2;
            this.ByteLen = Utility.ReadUInt16LittleEndian(data, offset);
            offset = offset + 2;
            offset = (offset + ByteArray.Alignment - 1) / ByteArray.Alignment * ByteArray.Alignment;
            // ByteLen is not passed to the ByteArray constructor, so the extent of SignedMsg does
            // not depend on it here.
            this.SignedMsg = new ByteArray(data, ref offset);
        }


    }
}
