using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogprhContent</c> class represents the HOGPRH Database content.
    /// </summary>
    public class HogprhContent : IEncodable
    {
        #region Static Properties

        /// <summary>
        /// Minimum alignment of <c>HogprhContent</c> structure.
        /// </summary>
        public static int Alignment
        {
            // Alignment is the largest member alignment. The uint InclSvc alone makes it at least
            // 4, and PrfSvc, Chars9Array or Descs11Array can raise it further. Svc comes first at
            // offset 0, followed by InclSvc on the next multiple of 4 (read back little-endian).
            // Chars and Descs each start on a multiple of their own alignment, then comes the
            // one-byte ReportNb, and Encode pads the end to this value. With an alignment of 4 and
            // Descs ending at offset 40, ReportNb sits at 40 and bytes 41-43 are zero, for a
            // 44-byte structure. The decoder reads ReportNb without an alignment step, which gives
            // the same offset because a one-byte field needs none. It then stops at 41 and leaves
            // the trailing padding to HogprhContentArray, which realigns before the next element.
            // Encode and the decoder must keep the same order and alignments, or every later field
            // moves.
            get { return Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(sizeof(byte), PrfSvc.Alignment), sizeof(uint)), Chars9Array.Alignment), Descs11Array.Alignment), sizeof(byte)); }
        }
        #endregion

        #region Instance Properties

        /// <summary>
        /// Service information.
        /// </summary>
        public PrfSvc Svc { get; private set; }

        /// <summary>
        /// Included services.
        /// </summary>
        public uint InclSvc { get; private set; }

        /// <summary>
        /// Service characteristics.
        /// </summary>
        public Chars9Array Chars { get; private set; }

        /// <summary>
        /// Service descriptors.
        /// </summary>
        public Descs11Array Descs { get; private set; }

        /// <summary>
        /// Number of report present
        /// </summary>
        public byte ReportNb { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogprhContent</c> class. Initializes all fields to default values.
        /// </summary>
        /// <param name="svc">Service information (default value: null)</param>
        /// <param name="inclSvc">Included services (default value: 0)</param>
        /// <param name="chars">Service characteristics (default value: 0)</param>
        /// <param name="descs">Service descriptors (default value: 0)</param>
        /// <param name="reportNb">Number of report present (default value: 0)</param>
        public HogprhContent(PrfSvc svc, uint inclSvc, Chars9Array chars, Descs11Array descs, byte reportNb)
        {
            // Initialize the instance
            Svc = svc; InclSvc = inclSvc; Chars = chars; Descs = descs; ReportNb = reportNb;
        }

        /// <summary>
        /// Constructor of the <c>HogprhContent</c> class from a byte array.
        /// </summary>
        /// <param name="data">Byte array to read from.</param>
        /// <param name="offset">Byte offset in the byte array of the data to decode.</param>
        public HogprhContent(byte[] data, ref int offset)
        {
            // Align the position in the array
            offset = (offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment * PrfSvc.Alignment;
            // Retrieve Svc parameter
            Svc = new PrfSvc(data, ref offset);
            // Align the position in the array
            offset = (offset + sizeof(uint) - 1) / sizeof(uint) * sizeof(uint);
            // Retrieve InclSvc parameter
            InclSvc = Utility.ReadUInt32LittleEndian(data, offset);
            // Update the offset
            offset += sizeof(uint);
            // Align the position in the array
            offset = (offset + Chars9Array.Alignment - 1) / Chars9Array.Alignment * Chars9Array.Alignment;
            // Retrieve Chars parameter
            Chars = new Chars9Array(data, ref offset);
            // Align the position in the array
            offset = (offset + Descs11Array.Alignment - 1) / Descs11Array.Alignment * Descs11Array.Alignment;
            // Retrieve Descs parameter
            Descs = new Descs11Array(data, ref offset);
            // Retrieve ReportNb parameter
            ReportNb = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
        }

        /// <summary>
        /// Encode the <c>HogprhContent</c> instance into a byte array.
        /// </summary>
        /// <returns>Byte array corresponding to the encoded value.</returns>
        public DataBlock Encode()
        {
            // Initialize the encoding data area
            DataBlock data = new DataBlock();

            // Align the position in the array
            while (((data.Count % PrfSvc.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode Svc parameter
            data.Add(Svc.Encode());

            // Align the position in the array
            while (((data.Count % sizeof(uint)) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode InclSvc parameter
            data.Add(InclSvc);

            // Align the position in the array
            while (((data.Count % Chars9Array.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode Chars parameter
            data.Add(Chars.Encode());

            // Align the position in the array
            while (((data.Count % Descs11Array.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode Descs parameter
            data.Add(Descs.Encode());

            // Align the position in the array
            while (((data.Count % sizeof(byte)) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode ReportNb parameter
            data.Add(ReportNb);

            // Align the position in the array
            while (((data.Count % HogprhContent.Alignment) != 0))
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
