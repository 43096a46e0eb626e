/*
 * Builds a one-byte transmit power command that carries the level byte exactly as given, with no
 * attenuation field.
 */
namespace BriraVo.RSL10.Driver.App
{
    public class AppTxPwrCmdV2 : IEncodable
    {
        public byte Level { get; }

        public AppTxPwrCmdV2(byte level)
        {
            Level = level;
        }

        public DataBlock Encode()
        {
            return new DataBlock { Level };
        }
    }
}
