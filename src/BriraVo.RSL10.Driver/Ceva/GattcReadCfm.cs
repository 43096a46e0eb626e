/*
 * Encodes a read reply holding a 16-bit handle, a 16-bit length, a one-byte status and the value
 * bytes.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcReadCfm : IEncodable
    {
        public ushort Handle {get; private set;}

        public ushort Length {get; private set;}

        public HostStackErrorCode Status {get; private set;}

        public ByteArray Value {get; private set;}

        public GattcReadCfm(ushort handle, ushort length, HostStackErrorCode status, ByteArray value)
        {
            this.Handle = handle;
            this.Length = length;
            this.Status = status;
            this.Value = value;
        }

        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            while(dataBlock.Count % sizeof(ushort) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.Handle);
            while(dataBlock.Count % sizeof(ushort) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.Length);
            // Status is cast to one byte and written at byte 4, after the two ushorts at bytes 0-1
            // and 2-3. Value then starts at the next multiple of ByteArray.Alignment. Length is
            // written as given and not compared with Value.
            dataBlock.Add((byte)this.Status);
            while(dataBlock.Count % ByteArray.Alignment != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.Value.Encode());
            return dataBlock;
        }
    }
}
