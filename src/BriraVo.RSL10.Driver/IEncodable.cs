/*
 * Declares Encode, through which each implementing type produces its DataBlock bytes.
 */
namespace BriraVo.RSL10.Driver
{
    public interface IEncodable
    {
        DataBlock Encode();
    }
}
