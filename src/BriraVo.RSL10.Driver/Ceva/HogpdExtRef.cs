using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogpdExtRef</c> class represents HIDS external reference.
    /// </summary>
    public class HogpdExtRef : IEncodable
    {
        #region Static Properties

        /// <summary>
        /// Minimum alignment of <c>HogpdExtRef</c> structure.
        /// </summary>
        public static int Alignment
        {
            // Both fields are ushort, so this evaluates to 2; the sizeof(byte) term never raises
            // it. The encoded layout is IncSvcHdl at offsets 0-1 and RepRefUuid at 2-3, both read
            // back little-endian, four bytes in all. That is already a multiple of 2, so neither
            // the inner alignment loops nor the trailing loop add any byte when the block starts
            // empty. Inside HogpdHidsCfg this value decides the padding before ExtRef. The count
            // after HidInfo is always even there, because HidsHidInfo is aligned to 2 and encodes
            // to 4 bytes, so no byte is inserted. Encode and the decoder must keep the same field
            // order.
            get { return Math.Max(Math.Max(sizeof(byte), sizeof(ushort)), sizeof(ushort)); }
        }

        #endregion

        #region Instance Properties

        /// <summary>
        /// Attribute handle of an included service which must contain the attributes handle of external refenrences.
        /// </summary>
        public ushort IncSvcHdl { get; private set; }

        /// <summary>
        /// Descriptor UUID of an external service.
        /// </summary>
        public ushort RepRefUuid { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogpdExtRef</c> class. Initializes all fields to default values.
        /// </summary>
        /// <param name="incSvcHdl">Attribute handle of an included service which must contain the attributes handle of external refenrences (default value: 0)</param>
        /// <param name="repRefUuid">Descriptor UUID of an external service (default value: 0)</param>
        public HogpdExtRef(ushort incSvcHdl, ushort repRefUuid)
        {
            // Initialize the instance
            IncSvcHdl = incSvcHdl; RepRefUuid = repRefUuid;
        }

        /// <summary>
        /// Constructor of the <c>HogpdExtRef</c> class from a byte array.
        /// </summary>
        /// <param name="data">Byte array to read from.</param>
        /// <param name="offset">Byte offset in the byte array of the data to decode.</param>
        public HogpdExtRef(byte[] data, ref int offset)
        {
            // Align the position in the array
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            // Retrieve IncSvcHdl parameter
            IncSvcHdl = Utility.ReadUInt16LittleEndian(data, offset);
            // Update the offset
            offset += sizeof(ushort);
            // Align the position in the array
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            // Retrieve RepRefUuid parameter
            RepRefUuid = Utility.ReadUInt16LittleEndian(data, offset);
            // Update the offset
            offset += sizeof(ushort);
        }

        /// <summary>
        /// Encode the <c>HogpdExtRef</c> instance into a byte array.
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

            // Encode IncSvcHdl parameter
            data.Add(IncSvcHdl);

            // Align the position in the array
            while (((data.Count % sizeof(ushort)) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode RepRefUuid parameter
            data.Add(RepRefUuid);

            // Align the position in the array
            while (((data.Count % HogpdExtRef.Alignment) != 0))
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
