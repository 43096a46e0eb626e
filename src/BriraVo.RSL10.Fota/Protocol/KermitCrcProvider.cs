/*
 * Computes a two-byte CRC16 over a byte range with the library's Kermit parameters, without the
 * explicit 0xFFFF argument CcittCrcProvider passes. It optionally inverts the result, which is off
 * by default, and writes it in the selected byte order, Little by default.
 */
using Arendi.DotNETLibrary.Crc.Legacy;
using Arendi.DotNETLibrary.Utility;

namespace BriraVo.RSL10.Fota.Protocol
{
    public class KermitCrcProvider : ICrcProvider
    {
        public Endianess Endianess { get; set; }
        public int CrcLength => 2;
        public bool Invert { get; set; }

        public byte[] Calculate(byte[] data, int offset, int length)
        {
            var result = new byte[CrcLength];
            var crc = Arendi.DotNETLibrary.Crc.Legacy.Crc.Calculate(Crc16.Kermit, data, offset, length);
            if (Invert)
            {
                crc = (ushort)~crc;
            }

            if (Endianess == Endianess.Little)
            {
                BufferAccess.WriteUInt16LittleEndian(crc, result, 0);
            }
            else
            {
                BufferAccess.WriteUInt16BigEndian(crc, result, 0);
            }

            return result;
        }
    }
}
