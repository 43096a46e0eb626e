/*
 * Builds a two-byte transmit power command from a power level and an attenuation step. Each is
 * held as an enum and written as its raw byte value. The byte constructor casts its inputs
 * directly, while the other takes the enums.
 */
namespace BriraVo.RSL10.Driver.App
{
    public class AppTxPwrCmd : IEncodable
    {
        public enum TxPowerLevel
        {
            Level0dBm = 0,
            Level3dBm = 1,
            Level6dBm = 2
        }

        public enum TxPowerAtten
        {
            Atten0dBm = 0,
            Atten1_5dBm = 1,
            Atten3dBm = 2,
            Atten4_5dBm = 3,
            Atten6dBm = 4,
            Atten7_5dBm = 5,
            Atten9dBm = 6,
            Atten10_5dBm = 7,
            Atten12dBm = 8,
            Atten13_5dBm = 9,
            Atten15dBm = 10,
            Atten16_5dBm = 11,
            Atten18dBm = 12
        }

        public TxPowerLevel Level { get; }
        public TxPowerAtten Atten { get; }

        public AppTxPwrCmd(byte level, byte atten)
        {
            Level = (TxPowerLevel)level;
            Atten = (TxPowerAtten)atten;
        }

        public AppTxPwrCmd(TxPowerLevel level, TxPowerAtten atten)
        {
            Level = level;
            Atten = atten;
        }

        public DataBlock Encode()
        {
            // The level byte comes first, then the attenuation byte. For example, Level3dBm with
            // Atten6dBm encodes as {1, 4}.
            return new DataBlock { (byte)Level, (byte)Atten };
        }
    }
}
