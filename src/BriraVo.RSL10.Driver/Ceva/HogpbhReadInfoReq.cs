using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogpbhReadInfoReq</c> class represents the Read HID information request value.
    /// </summary>
    public class HogpbhReadInfoReq : IEncodable
    {
        #region Instance Properties

        /// <summary>
        /// Information field.
        /// </summary>
        public byte Info { get; private set; }

        /// <summary>
        /// HID report index.
        /// </summary>
        public byte HidIdx { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogpbhReadInfoReq</c> class. Initializes all fields to default values.
        /// </summary>
        /// <param name="info">Information field (default value: 0)</param>
        /// <param name="hidIdx">HID report index (default value: 0)</param>
        public HogpbhReadInfoReq(byte info, byte hidIdx)
        {
            // Initialize the instance
            Info = info; HidIdx = hidIdx;
        }

        /// <summary>
        /// Encode the <c>HogpbhReadInfoReq</c> instance into a byte array.
        /// </summary>
        /// <returns>Byte array corresponding to the encoded value.</returns>
        public DataBlock Encode()
        {
            // Initialize the encoding data area
            DataBlock data = new DataBlock();

            // Encode Info parameter
            data.Add(Info);

            // Encode HidIdx parameter
            data.Add(HidIdx);

            // Return data array
            return (data);
        }

        #endregion
    }
}
