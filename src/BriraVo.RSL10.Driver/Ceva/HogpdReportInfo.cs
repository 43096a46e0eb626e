using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogpdReportInfo</c> class represents HID Get/Set value Report information.
    /// </summary>
    public class HogpdReportInfo : IEncodable
    {
        #region Static Properties

        /// <summary>
        /// Minimum alignment of <c>HogpdReportInfo</c> structure.
        /// </summary>
        public static int Alignment
        {
            // Alignment is the largest member alignment: 1 for HidIdx, Type and Idx, 2 for the
            // ushort Length, and ByteArray.Alignment for Value, so it is at least 2. The layout is
            // HidIdx at offset 0, Type at 1, Length at 2-3 and Idx at 4. Length is already on an
            // even offset, so no padding is added before it. Value starts at offset 5 rounded up
            // to ByteArray.Alignment, and Encode finally pads to a multiple of this value. Because
            // the result is at least 2, HogpdReportUpdReq inserts one zero byte after its one-byte
            // Conidx, so the report starts at offset 2. The confirmation and request-indication
            // decoders that hold a report realign to this value in the same way before reading it.
            // Length is encoded and decoded as a field in its own right; nothing in this class
            // ties it to the size of Value, so the two agree only if the caller sets them so. The
            // decoder stops right after Value and does not step over the trailing padding.
            get { return Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(sizeof(byte), sizeof(byte)), sizeof(byte)), sizeof(ushort)), sizeof(byte)), ByteArray.Alignment); }
        }

        #endregion

        #region Instance Properties

        /// <summary>
        /// Index of the HID that belongs to the sent value.
        /// </summary>
        public byte HidIdx { get; private set; }

        /// <summary>
        /// Type of report.
        /// </summary>
        public byte Type { get; private set; }

        /// <summary>
        /// Value Length
        /// </summary>
        public ushort Length { get; private set; }

        /// <summary>
        /// Index of the report characteristic.
        /// </summary>
        public byte Idx { get; private set; }

        /// <summary>
        /// HID report or report map value.
        /// </summary>
        public ByteArray Value { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogpdReportInfo</c> class. Initializes all fields to default values.
        /// </summary>
        /// <param name="hidIdx">Index of the HID that belongs to the sent value (default value: 0)</param>
        /// <param name="type">Type of report (default value: 0)</param>
        /// <param name="length">Value Length (default value: 0)</param>
        /// <param name="idx">Index of the report characteristic (default value: 0)</param>
        /// <param name="value">HID report or report map value (default value: empty)</param>
        public HogpdReportInfo(byte hidIdx, byte type, ushort length, byte idx, ByteArray value)
        {
            // Initialize the instance
            HidIdx = hidIdx; Type = type; Length = length; Idx = idx; Value = value;
        }

        /// <summary>
        /// Constructor of the <c>HogpdReportInfo</c> class from a byte array.
        /// </summary>
        /// <param name="data">Byte array to read from.</param>
        /// <param name="offset">Byte offset in the byte array of the data to decode.</param>
        public HogpdReportInfo(byte[] data, ref int offset)
        {
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve HidIdx parameter
            HidIdx = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve Type parameter
            Type = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
            // Align the position in the array
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            // Retrieve Length parameter
            Length = Utility.ReadUInt16LittleEndian(data, offset);
            // Update the offset
            offset += sizeof(ushort);
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve Idx parameter
            Idx = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
            // Align the position in the array
            offset = (offset + ByteArray.Alignment - 1) / ByteArray.Alignment * ByteArray.Alignment;
            // Retrieve Value parameter
            Value = new ByteArray(data, ref offset);
        }

        /// <summary>
        /// Encode the <c>HogpdReportInfo</c> instance into a byte array.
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

            // Encode HidIdx parameter
            data.Add(HidIdx);

            // Align the position in the array
            while (((data.Count % sizeof(byte)) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode Type parameter
            data.Add(Type);

            // Align the position in the array
            while (((data.Count % sizeof(ushort)) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode Length parameter
            data.Add(Length);

            // Align the position in the array
            while (((data.Count % sizeof(byte)) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode Idx parameter
            data.Add(Idx);

            // Align the position in the array
            while (((data.Count % ByteArray.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode Value parameter
            data.Add(Value.Encode());

            // Align the position in the array
            while (((data.Count % HogpdReportInfo.Alignment) != 0))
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
