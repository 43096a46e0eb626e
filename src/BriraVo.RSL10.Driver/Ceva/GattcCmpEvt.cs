/*
 * Reads a completion event made of an operation byte, a status byte and a 16-bit sequence number.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcCmpEvt
    {
        public GattcOperation Operation {get; private set;}

        public HostStackErrorCode Status {get; private set;}

        public ushort SeqNum {get; private set;}

        public GattcCmpEvt(byte[] data, ref int offset)
        {
            this.Operation = (GattcOperation)data[offset++];
            this.Status = (HostStackErrorCode)data[offset++];
            // Starting at 0, the two bytes leave offset at 2, which is already even, so SeqNum is
            // read from bytes 2-3. Starting at 1, offset reaches 3 and is rounded up to 4.
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.SeqNum = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
        }
    }
}
