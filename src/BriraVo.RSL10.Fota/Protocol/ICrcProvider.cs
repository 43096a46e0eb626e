/*
 * Contract for CRC calculators: byte order, result length, inversion flag, and a calculation over
 * a range that returns CrcLength bytes.
 */
namespace BriraVo.RSL10.Fota.Protocol
{
    public enum Endianess
    {
        Little,Big
    }
    public interface ICrcProvider
    {
        Endianess Endianess { get; }

        int CrcLength { get; }

        bool Invert { get; }

        byte[] Calculate(byte[] data, int offset, int length);
    }
}
