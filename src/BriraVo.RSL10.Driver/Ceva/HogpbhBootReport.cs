using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogpbhBootReport</c> class represents the boot report, which is currently not used and wil be null by default.
    /// This structure will hold 32byte of report information if there is a valid Peer Device ATT Handle.
    /// </summary>
    public class HogpbhBootReport : IEncodable
    {
        #region Static Properties

        /// <summary>
        /// Minimum alignment of <c>HogpbhBootReport</c> structure.
        /// </summary>
        public static int Alignment
        {
            // Alignment is the larger of 1, for the byte Length, and ByteArray.Alignment, so it
            // depends entirely on ByteArray. Length is written at offset 0, and Value starts at
            // offset 1 rounded up to ByteArray.Alignment. With an alignment of 1 Value follows
            // Length directly; with 2, one zero byte is inserted. Encode then pads the total to a
            // multiple of this value. The decoder stops right after Value and does not step over
            // that trailing padding, so whatever reads next must realign itself. Length is stored
            // as given; nothing in this class ties it to the size of Value.
            get { return Math.Max(Math.Max(sizeof(byte), sizeof(byte)), ByteArray.Alignment); }
        }

        #endregion

        #region Instance Properties

        /// <summary>
        /// Length of the report.
        /// </summary>
        public byte Length { get; private set; }

        /// <summary>
        /// HID report value.
        /// </summary>
        public ByteArray Value { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogpbhBootReport</c> class. Initializes all fields to default values.
        /// </summary>
        /// <param name="length">Length of the report (default value: 0)</param>
        /// <param name="value">HID report value (default value: 32 bytes)</param>
        public HogpbhBootReport(byte length, ByteArray value)
        {
            // Initialize the instance
            Length = length; Value = value;
        }

        /// <summary>
        /// Constructor of the <c>HogpbhBootReport</c> class from a byte array.
        /// </summary>
        /// <param name="data">Byte array to read from.</param>
        /// <param name="offset">Byte offset in the byte array of the data to decode.</param>
        public HogpbhBootReport(byte[] data, ref int offset)
        {
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve Length parameter
            Length = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
            // Align the position in the array
            offset = (offset + ByteArray.Alignment - 1) / ByteArray.Alignment * ByteArray.Alignment;
            // Retrieve Value parameter
            Value = new ByteArray(data, ref offset);
        }

        /// <summary>
        /// Encode the <c>HogpbhBootReport</c> instance into a byte array.
        /// </summary>
        /// <returns>Byte array corresponding to the encoded value.</returns>
        public DataBlock Encode()
        {
            // Initialize the encoding data area
            DataBlock data = new DataBlock();

            // Align the position in the array
            while (((data.Count % sizeof(byte)) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode Length parameter
            data.Add(Length);

            // Align the position in the array
            while (((data.Count % ByteArray.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode Value parameter
            data.Add(Value.Encode());

            // Align the position in the array
            while (((data.Count % HogpbhBootReport.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Return data array
            return (data);
        }

        #endregion
    }
}
