using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HidsHidInfo</c> class represents the HID information.
    /// </summary>
    public class HidsHidInfo : IEncodable
    {
        #region Static Properties

        /// <summary>
        /// Minimum alignment of <c>HidsHidInfo</c> structure.
        /// </summary>
        public static int Alignment
        {
            // Alignment is the largest member alignment: the ushort Bcdhid needs 2 and the two
            // byte fields need 1, so this returns 2. The encoded layout is Bcdhid at offsets 0-1
            // (read back little-endian), Bcountrycode at 2 and Flags at 3, four bytes in all.
            // Since 4 is already a multiple of 2, Encode adds no trailing padding. Containers pad
            // to this value before the structure. For example, inside HogprhData a HidsHidInfo
            // that follows the one-byte ProtoMode gets one zero byte and starts at offset 2. If a
            // wider field is added, its size must be included here, or containers and the trailing
            // padding will place the structure at the wrong offset.
            get { return Math.Max(Math.Max(Math.Max(sizeof(ushort), sizeof(byte)), sizeof(byte)), sizeof(byte)); }
        }

        #endregion

        #region Instance Properties

        /// <summary>
        /// Operating status.
        /// </summary>
        public ushort Bcdhid { get; private set; }

        /// <summary>
        /// Operating status code.
        /// </summary>
        public byte Bcountrycode { get; private set; }

        /// <summary>
        /// Flags.
        /// </summary>
        public byte Flags { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HidsHidInfo</c> class. Initializes all fields to default values.
        /// </summary>
        /// <param name="bcdhid">Operating status (default value: 0)</param>
        /// <param name="bcountrycode">Operating status code (default value: 0)</param>
        /// <param name="flags">Flags (default value: 0)</param>
        public HidsHidInfo(ushort bcdhid, byte bcountrycode, byte flags)
        {
            // Initialize the instance
            Bcdhid = bcdhid; Bcountrycode = bcountrycode; Flags = flags;
        }

        /// <summary>
        /// Constructor of the <c>HidsHidInfo</c> class from a byte array.
        /// </summary>
        /// <param name="data">Byte array to read from.</param>
        /// <param name="offset">Byte offset in the byte array of the data to decode.</param>
        public HidsHidInfo(byte[] data, ref int offset)
        {
            // Align the position in the array
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            // Retrieve Bcdhid parameter
            Bcdhid = Utility.ReadUInt16LittleEndian(data, offset);
            // Update the offset
            offset += sizeof(ushort);
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve Bcountrycode parameter
            Bcountrycode = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve Flags parameter
            Flags = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
        }

        /// <summary>
        /// Encode the <c>HidsHidInfo</c> instance into a byte array.
        /// </summary>
        /// <returns>Byte array corresponding to the encoded value.</returns>
        public DataBlock Encode()
        {
            // Initialize the encoding data area
            DataBlock data = new DataBlock();

            // Align the position in the array
            while (((data.Count % sizeof(ushort)) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode Bcdhid parameter
            data.Add(Bcdhid);

            // Align the position in the array
            while (((data.Count % sizeof(byte)) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode Bcountrycode parameter
            data.Add(Bcountrycode);

            // Align the position in the array
            while (((data.Count % sizeof(byte)) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode Flags parameter
            data.Add(Flags);

            // Align the position in the array
            while (((data.Count % HidsHidInfo.Alignment) != 0))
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
