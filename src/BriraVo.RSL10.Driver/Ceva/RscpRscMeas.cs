using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Provides methods to create an <c>RSCP_RSC_MEAS</c> structure.
    /// </summary>
    public class RscpRscMeas : IEncodable
    {
        /// <summary>
        /// Gets the memory alignment of an <c>RSCP_RSC_MEAS</c> structure.
        /// </summary>
        public static int Alignment { get { return Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(1, 1), 1), 2), 2), 4); } }

        /// <summary>
        /// Gets the bitfield which allows device to inform peer device of supported features and report whether optional values are present in the measurement record.
        /// </summary>
        public byte Flags { get; private set; }

        /// <summary>
        /// Gets the number of Steps per minute (i.e. instantaneous cadence).
        /// </summary>
        public byte InstCad { get; private set; }

        /// <summary>  
        /// Gets the measured instantaneous speed (i.e. pace).
        /// </summary>
        public ushort InstSpeed { get; private set; }

        /// <summary>
        /// Gets the measured instantaneous stride length.
        /// </summary>
        public ushort InstStrideLen { get; private set; }

        /// <summary>
        /// Gets the total distance in the unit of meters.
        /// </summary>
        public uint TotalDist { get; private set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="RscpRscMeas"/> class by using the specified field data.
        /// </summary>
        /// <param name="flags">The bitfield which allows device to inform peer device of supported features and report whether optional values are present in the measurement record.</param>
        /// <param name="instCad">Number of Steps per minute (i.e. instantaneous cadence).</param>
        /// <param name="instSpeed">measured instantaneous speed (i.e. pace)</param>
        /// <param name="instStrideLen">Measured instantaneous stride length.</param>
        /// <param name="totalDist">Total distance in the unit of meters.</param>
        public RscpRscMeas(byte flags, byte instCad, ushort instSpeed, ushort instStrideLen, uint totalDist)
        {
            // Values are stored unchanged with no range check, so any byte, ushort or uint value
            // is encoded as given.
            Flags = flags;
            InstCad = instCad;
            InstSpeed = instSpeed;
            InstStrideLen = instStrideLen;
            TotalDist = totalDist;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpRscMeas"/> class by parsing a specified array of bytes containing an <c>RSCP_RSC_MEAS</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>RSCP_RSC_MEAS</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>RSCP_RSC_MEAS</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>RSCP_RSC_MEAS</c> structure is 18.40.</remarks>
        public RscpRscMeas(Byte[] data, ref int offset)
        {
            // From a start that is a multiple of 4, the layout is: Flags at 0, InstCad at 1,
            // InstSpeed at 2, InstStrideLen at 4, two pad bytes, then TotalDist at 8, for 12 bytes
            // in all. Padding is computed from the absolute buffer offset, so it matches Encode
            // only when the structure itself begins on a multiple of Alignment (4).
            Flags = Utility.ReadUInt8(data, offset++);
            InstCad = Utility.ReadUInt8(data, offset++);

            // Align on 2-byte boundary.
            offset = ((offset + 1) / 2) * 2;
            
            // From an aligned start, offset is already even after the two single bytes, so the
            // rounding above adds nothing. From an odd start such as 5, it moves 7 to 8.
            InstSpeed = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;

            // Align on 2-byte boundary
            offset = ((offset + 1) / 2) * 2;
            
            InstStrideLen = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;

            // Align on 4-byte boundary
            offset = ((offset + 3) / 4) * 4;
            
            // Here the rounding takes effect: offset 6 becomes 8, skipping the two pad bytes
            // before the 4-byte field.
            TotalDist = Utility.ReadUInt32LittleEndian(data, offset);
            offset += 4;
        }

        /// <summary>
        /// Encodes the <c>RSCP_RSC_MEAS</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>RSCP_RSC_MEAS</c> structure is 18.40.</remarks>
        public DataBlock Encode()
        {
            // Alignment evaluates to 4, the largest member alignment. The %1 loops never add a
            // byte, because every count is divisible by 1; only the 2- and 4-byte fields can
            // receive padding.
            DataBlock dataBlock = new DataBlock();
            // Convert Flags field to an Byte array with alignment.
            while (dataBlock.Count % 1 != 0)
                dataBlock.Add(0);

            dataBlock.Add(Flags);

            // Convert InstCad field to an Byte array with alignment.
            while (dataBlock.Count % 1 != 0)
                dataBlock.Add(0);

            dataBlock.Add(InstCad);

            // Convert InstSpeed field to an Byte array with alignment.
            while (dataBlock.Count % 2 != 0)
                dataBlock.Add(0);

            dataBlock.Add(InstSpeed);

            // Convert InstStrideLen field to an Byte array with alignment.
            while (dataBlock.Count % 2 != 0)
                dataBlock.Add(0);

            // Count is 6 after this field, so the next loop adds two zero bytes to start TotalDist
            // at 8.
            dataBlock.Add(InstStrideLen);

            // Convert TotalDist field to an Byte array with alignment.
            while (dataBlock.Count % 4 != 0)
                dataBlock.Add(0);

            dataBlock.Add(TotalDist);
           
            // Add padding at the end with Alignment 
            while (dataBlock.Count % Alignment != 0)
                dataBlock.Add(0);

            // Count ends at 12, already a multiple of Alignment, so the final padding loop adds
            // nothing.
            return dataBlock;
        }
    }
}
