using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogpdDbCfg</c> class represents the desired configuration for adding the service.
    /// </summary>
    public class HogpdDbCfg : IEncodable
    {
        #region Instance Properties

        /// <summary>
        /// Number of HIDS to add.
        /// </summary>
        public byte HidsNb { get; private set; }

        /// <summary>
        /// Configuration/feature value of all supported HIDS for one sensor.
        /// </summary>
        public HogpdHidsCfgArray Cfg { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogpdDbCfg</c> class. Initializes all fields to default values.
        /// </summary>
        /// <param name="hidsNb">Number of HIDS to add (default value: 0)</param>
        /// <param name="cfg">Configuration/feature value of all supported HIDS for one sensor (default value: 0)</param>
        public HogpdDbCfg(byte hidsNb, HogpdHidsCfgArray cfg)
        {
            // Initialize the instance
            HidsNb = hidsNb; Cfg = cfg;
        }

        /// <summary>
        /// Encode the <c>HogpdDbCfg</c> instance into a byte array.
        /// </summary>
        /// <returns>Byte array corresponding to the encoded value.</returns>
        public DataBlock Encode()
        {
            // Initialize the encoding data area
            DataBlock data = new DataBlock();

            // Encode HidsNb parameter
            data.Add(HidsNb);

            // Align the position in the array
            while (((data.Count % HogpdHidsCfgArray.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode Cfg parameter
            data.Add(Cfg.Encode());

            // Return data array
            return (data);
        }

        #endregion
    }
}
