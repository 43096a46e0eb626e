using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogpbhContent</c> class represents the HOGPBH Database content.
    /// </summary>
    public class HogpbhContent : IEncodable
    {
        #region Static Properties

        /// <summary>
        /// Minimum alignment of <c>HogpbhContent</c> structure.
        /// </summary>
        public static int Alignment
        {
            // Alignment is the largest alignment among Svc, Chars and Descs, taken from PrfSvc,
            // Chars4Array and Descs2Array. The final 1 is a floor: the result is never below 1, so
            // the modulo in Encode and the division in the decoding constructor never see zero.
            // Fields are laid out in the order Svc, Chars, Descs, each starting on a multiple of
            // its own type's alignment, and Encode pads the end to a multiple of this value. The
            // decoder must apply the same alignments in the same order as Encode. Changing one
            // type's Alignment on only one side, or reordering fields, shifts every later field.
            // The decoder leaves offset right after Descs, before any trailing padding.
            get { return Math.Max(Math.Max(Math.Max(PrfSvc.Alignment, Chars4Array.Alignment), Descs2Array.Alignment), 1); }
        }

        #endregion

        #region Instance Properties

        /// <summary>
        /// Service information.
        /// </summary>
        public PrfSvc Svc { get; private set; }

        /// <summary>
        /// Service characteristics.
        /// </summary>
        public Chars4Array Chars { get; private set; }

        /// <summary>
        /// Service descriptors.
        /// </summary>
        public Descs2Array Descs { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogpbhContent</c> class. Initializes all fields to default values.
        /// </summary>
        /// <param name="svc">Service information (default value: null)</param>
        /// <param name="chars">Service characteristics (default value: 0)</param>
        /// <param name="descs">Service descriptors (default value: 0)</param>
        public HogpbhContent(PrfSvc svc, Chars4Array chars, Descs2Array descs)
        {
            // Initialize the instance
            Svc = svc; Chars = chars; Descs = descs;
        }

        /// <summary>
        /// Constructor of the <c>HogpbhContent</c> class from a byte array.
        /// </summary>
        /// <param name="data">Byte array to read from.</param>
        /// <param name="offset">Byte offset in the byte array of the data to decode.</param>
        public HogpbhContent(byte[] data, ref int offset)
        {
            // Align the position in the array
            offset = (offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment * PrfSvc.Alignment;
            // Retrieve Svc parameter
            Svc = new PrfSvc(data, ref offset);
            // Align the position in the array
            offset = (offset + Chars4Array.Alignment - 1) / Chars4Array.Alignment * Chars4Array.Alignment;
            // Retrieve Chars parameter
            Chars = new Chars4Array(data, ref offset);
            // Align the position in the array
            offset = (offset + Descs2Array.Alignment - 1) / Descs2Array.Alignment * Descs2Array.Alignment;
            // Retrieve Descs parameter
            Descs = new Descs2Array(data, ref offset);
        }

        /// <summary>
        /// Encode the <c>HogpbhContent</c> instance into a byte array.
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
            while (((data.Count % Chars4Array.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode Chars parameter
            data.Add(Chars.Encode());

            // Align the position in the array
            while (((data.Count % Descs2Array.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode Descs parameter
            data.Add(Descs.Encode());

            // Align the position in the array
            while (((data.Count % HogpbhContent.Alignment) != 0))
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
