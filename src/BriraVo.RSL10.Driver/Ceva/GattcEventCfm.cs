/*
 * Encodes a confirmation holding one 16-bit handle. The padding loop runs on an empty block and
 * adds nothing, so the result is just the handle's two bytes.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcEventCfm : IEncodable
    {
        public ushort Handle {get; private set;}

        public GattcEventCfm(ushort handle)
        {
            this.Handle = handle;
        }

        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            while(dataBlock.Count % sizeof(ushort) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.Handle);
            return dataBlock;
        }
    }
}
