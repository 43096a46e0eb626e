/*
 * Encodes a reply carrying a 16-bit handle, a 16-bit length and a one-byte status.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcAttInfoCfm : IEncodable
    {
        public ushort Handle {get; private set;}

        public ushort Length {get; private set;}

        public HostStackErrorCode Status {get; private set;}

        public GattcAttInfoCfm(ushort handle, ushort length, HostStackErrorCode status)
        {
            this.Handle = handle;
            this.Length = length;
            this.Status = status;
        }

        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            // Handle takes bytes 0-1, Length bytes 2-3, and Status, cast to one byte, byte 4. The
            // 5-byte result gets no trailing padding.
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
            dataBlock.Add((byte)this.Status);
            return dataBlock;
        }
    }
}
