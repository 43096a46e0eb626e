using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Provides methods to create an <c>ScpsContent</c> structure.
    /// </summary>
    public class ScpsContent : IEncodable
    {
        /// <summary>
        /// Gets the memory alignment of an <c>ScpsContent</c> structure.
        /// </summary>
        public static int Alignment { get { return Math.Max(Math.Max(Math.Max(1, PrfSvc.Alignment), Chars2Array.Alignment), 2); } }

        /// <summary>
        /// Gets the service description.
        /// </summary>
        public PrfSvc Svc { get; private set; }

        /// <summary>  
        /// Gets the characteristic description.
        /// </summary>
        public Chars2Array Chars { get; private set; }

        /// <summary>
        /// Gets the descriptors.
        /// </summary>
        public ushort Descs { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScpsContent"/> class by using the specified field data.
        /// </summary>
        /// <param name="svc">The service description.</param>
        /// <param name="chars">The characteristic description.</param>
        /// <param name="descs">The descriptors.</param>
        public ScpsContent(PrfSvc svc, Chars2Array chars, ushort descs)
        {
            // Svc and Chars are kept by reference and encoded later, so both must be non-null when
            // Encode runs.
            Svc = svc;
            Chars = chars;
            Descs = descs;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScpsContent"/> class by parsing a specified array of bytes containing an <c>SCPS_CONTENT</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>SCPS_CONTENT</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>SCPS_CONTENT</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>SCPS_CONTENT</c> structure is 16.75.</remarks>
        public ScpsContent(Byte[] data, ref int offset)
        {
            // Align on min 1-byte and max 2-byte boundary
            offset = ((offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment) * PrfSvc.Alignment;

            // Each nested part starts on its own alignment. Rounding uses the absolute buffer
            // offset, so the parsed layout matches Encode only when the structure itself starts on
            // a multiple of Alignment.
            Svc = new PrfSvc(data, ref offset);

            // Align on min 1-byte and max 2-byte boundary
            offset = ((offset + Chars2Array.Alignment - 1) / Chars2Array.Alignment) * Chars2Array.Alignment;

            Chars = new Chars2Array(data, ref offset);

            // Align on 2-byte boundary
            offset = ((offset + 1) / 2) * 2;

            // Descs always starts on an even offset; if Chars ended at 7, offset rounds to 8.
            Descs = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }

        /// <summary>
        /// Encodes the <c>ScpsContent</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>SCPS_CONTENT</c> structure is 16.75.</remarks>
        public DataBlock Encode()
        {
            // Alignment is at least 2 because of the ushort Descs, and larger if PrfSvc or
            // Chars2Array need more. Field order and padding mirror the parser: Svc, Chars, then
            // Descs on an even count.
            DataBlock dataBlock = new DataBlock();
            // Convert Svc field to an Byte array with alignment.
            while (dataBlock.Count % PrfSvc.Alignment != 0)
                dataBlock.Add(0);

            dataBlock.Add(Svc.Encode());

            // Convert Chars field to an Byte array with alignment.
            while (dataBlock.Count % Chars2Array.Alignment != 0)
                dataBlock.Add(0);

            dataBlock.Add(Chars.Encode());

            // Convert Descs field to an Byte array with alignment.
            while (dataBlock.Count % 2 != 0)
                dataBlock.Add(0);

            dataBlock.Add(Descs);

            // Add padding at the end with Alignment 
            while (dataBlock.Count % Alignment != 0)
                dataBlock.Add(0);

            // The trailing loop has made the block length a multiple of Alignment, so a field that
            // follows it in an enclosing structure starts aligned.
            return dataBlock;
        }
    }
    /// <summary>
    /// Provides methods to create an <c>SvcContent</c> structure.
    /// </summary>
    public class SvcContent : IEncodable
    {
        /// <summary>
        /// Gets the memory alignment of an <c>SvcContent</c> structure.
        /// </summary>
        public static int Alignment { get { return Math.Max(Math.Max(1, PrfSvc.Alignment), PrfCharInf.Alignment); } }

        /// <summary>
        /// Gets the service description.
        /// </summary>
        public PrfSvc Svc { get; private set; }

        /// <summary>  
        /// Gets the characteristic description.
        /// </summary>
        public PrfCharInf Characts { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SvcContent"/> class by using the specified field data.
        /// </summary>
        /// <param name="svc">The service description.</param>
        /// <param name="characts">The characteristic description.</param>
        public SvcContent(PrfSvc svc, PrfCharInf characts)
        {
            // Both parts are kept by reference and must be non-null when Encode runs.
            Svc = svc;
            Characts = characts;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SvcContent"/> class by parsing a specified array of bytes containing an <c>SVC_CONTENT</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>SVC_CONTENT</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>SVC_CONTENT</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>SVC_CONTENT</c> structure is 16.51.</remarks>
        public SvcContent(Byte[] data, ref int offset)
        {
            // Align on min 1-byte and max 2-byte boundary
            offset = ((offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment) * PrfSvc.Alignment;

            // Svc and Characts each start rounded up to their own alignment from the absolute
            // offset, so the start must be aligned for this to match Encode.
            Svc = new PrfSvc(data, ref offset);

            // Align on min 1-byte and max 2-byte boundary
            offset = ((offset + PrfCharInf.Alignment - 1) / PrfCharInf.Alignment) * PrfCharInf.Alignment;

            Characts = new PrfCharInf(data, ref offset);
        }

        /// <summary>
        /// Encodes the <c>SvcContent</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>SVC_CONTENT</c> structure is 16.51.</remarks>
        public DataBlock Encode()
        {
            // Alignment is the larger of PrfSvc.Alignment and PrfCharInf.Alignment, since this
            // structure has no field of its own. The block length ends as a multiple of it.
            DataBlock dataBlock = new DataBlock();
            // Convert Svc field to an Byte array with alignment.
            while (dataBlock.Count % PrfSvc.Alignment != 0)
                dataBlock.Add(0);

            dataBlock.Add(Svc.Encode());

            // Convert Characts field to an Byte array with alignment.
            while (dataBlock.Count % PrfCharInf.Alignment != 0)
                dataBlock.Add(0);

            dataBlock.Add(Characts.Encode());

            // Add padding at the end with Alignment 
            while (dataBlock.Count % Alignment != 0)
                dataBlock.Add(0);

            return dataBlock;
        }
    }
}
