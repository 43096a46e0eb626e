using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogpdEnableReq</c> class represents the HID Device enabling request value.
    /// </summary>
    public class HogpdEnableReq : IEncodable
    {
        #region Instance Properties

        /// <summary>
        /// Connection index.
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>
        /// Notification configuration.
        /// </summary>
        public Word2Array NtfCfg { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogpdEnableReq</c> class. Initializes all fields to default values.
        /// </summary>
        /// <param name="conidx">Connection index (default value: 0)</param>
        /// <param name="ntfCfg">Notification configuration (default value: 0)</param>
        public HogpdEnableReq(byte conidx, Word2Array ntfCfg)
        {
            // Initialize the instance
            Conidx = conidx; NtfCfg = ntfCfg;
        }

        /// <summary>
        /// Encode the <c>HogpdEnableReq</c> instance into a byte array.
        /// </summary>
        /// <returns>Byte array corresponding to the encoded value.</returns>
        public DataBlock Encode()
        {
            // Initialize the encoding data area
            DataBlock data = new DataBlock();

            // Encode Conidx parameter
            data.Add(Conidx);

            // Align the position in the array
            while (((data.Count % Word2Array.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode NtfCfg parameter
            data.Add(NtfCfg.Encode());

            // Return data array
            return (data);
        }

        #endregion
    }
}
