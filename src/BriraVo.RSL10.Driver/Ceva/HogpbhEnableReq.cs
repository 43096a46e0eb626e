using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogpbhEnableReq</c> class represents the HID Device enabling request value.
    /// </summary>
    public class HogpbhEnableReq : IEncodable
    {
        #region Instance Properties

        /// <summary>
        /// Connection type.
        /// </summary>
        public byte ConType { get; private set; }

        /// <summary>
        /// Number of HIDS to add.
        /// </summary>
        public byte HidsNb { get; private set; }

        /// <summary>
        /// Group of entries corresponding to each instance of the included HID service(s).
        /// </summary>
        public HidsArray Hids { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogpbhEnableReq</c> class. Initializes all fields to default values.
        /// </summary>
        /// <param name="conType">Connection type (default value: 0)</param>
        /// <param name="hidsNb">Number of HIDS to add (default value: 0)</param>
        /// <param name="hids">Service declarations (default value: 0)</param>
        public HogpbhEnableReq(byte conType, byte hidsNb, HidsArray hids)
        {
            // Initialize the instance
            ConType = conType; HidsNb = hidsNb; Hids = hids;
        }

        /// <summary>
        /// Encode the <c>HogpbhEnableReq</c> instance into a byte array.
        /// </summary>
        /// <returns>Byte array corresponding to the encoded value.</returns>
        public DataBlock Encode()
        {
            // Initialize the encoding data area
            DataBlock data = new DataBlock();

            // Encode ConType parameter
            data.Add(ConType);

            // Encode HidsNb parameter
            data.Add(HidsNb);

            // Align the position in the array
            while (((data.Count % HidsArray.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode Hids parameter
            data.Add(Hids.Encode());

            // Return data array
            return (data);
        }

        #endregion
    }
}
