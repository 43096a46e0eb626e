/*
 * Encodes a command holding an operation byte, a count byte and one GapBdaddr.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapmWhiteListMgtCmd : IEncodable
    {
        public GapmOperationFlags Operation {get; private set;}

        public byte Nb {get; private set;}

        public GapBdaddr Devices {get; private set;}

        public GapmWhiteListMgtCmd(GapmOperationFlags operation, byte nb, GapBdaddr devices)
        {
            this.Operation = operation;
            this.Nb = nb;
            this.Devices = devices;
        }

        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            // Operation at byte 0 and Nb at byte 1 need no padding. Devices then starts at the
            // next multiple of GapBdaddr.Alignment. Only the single GapBdaddr in Devices is
            // encoded, and Nb is written as given.
            dataBlock.Add((byte)this.Operation);
            while(dataBlock.Count % sizeof(byte) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.Nb);
            while(dataBlock.Count % GapBdaddr.Alignment != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.Devices.Encode());
            return dataBlock;
        }
    }
}
