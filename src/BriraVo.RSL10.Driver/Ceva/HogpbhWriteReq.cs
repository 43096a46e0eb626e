using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogpbhWriteReq</c> class represents the Write report value.
    /// </summary>
    public class HogpbhWriteReq : IEncodable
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

        /// <summary>
        /// Type of write operation.
        /// </summary>
        public byte WrCmd { get; private set; }

        /// <summary>
        /// Data depending on the requested indication value.
        /// </summary>
        public HogpbhData Data { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogpbhWriteReq</c> class. Initializes all fields to default values.
        /// </summary>
        /// <param name="info">Information field (default value: 0)</param>
        /// <param name="hidIdx">HID report index (default value: 0)</param>
        /// <param name="wrCmd">Type of write operation (default value: 0)</param>
        /// <param name="data">Data depending on the requested indication value (default value: 0)</param>
        public HogpbhWriteReq(byte info, byte hidIdx, byte wrCmd, HogpbhData data)
        {
            // Initialize the instance
            Info = info; HidIdx = hidIdx; WrCmd = wrCmd; Data = data;
        }

        /// <summary>
        /// Encode the <c>HogpbhWriteReq</c> instance into a byte array.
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

            // Encode WrCmd parameter
            data.Add(WrCmd);

            // Align the position in the array
            while (((data.Count % HogpbhData.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode Data parameter
            data.Add(Data.Encode());

            // Return data array
            return (data);
        }

        #endregion
    }
}
