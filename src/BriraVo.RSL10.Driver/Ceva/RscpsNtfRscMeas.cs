using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Provides methods to create an <c>RSCPS_NTF_RCM_MEAS_REQ</c> structure.
    /// </summary>
    public class RscpsNtfRscMeasReq : IEncodable
    {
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
        /// Initializes a new instance of the <see cref="RscpsNtfRscMeasReq"/> class by using the specified field data.
        /// </summary>
        /// <param name="flags">The bitfield which allows device to inform peer device of supported features and report whether optional values are present in the measurement record.</param>
        /// <param name="instCad">Number of Steps per minute (i.e. instantaneous cadence).</param>
        /// <param name="instSpeed">measured instantaneous speed (i.e. pace)</param>
        /// <param name="instStrideLen">Measured instantaneous stride length.</param>
        /// <param name="totalDist">Total distance in the unit of meters.</param>
        public RscpsNtfRscMeasReq(byte flags, byte instCad, ushort instSpeed, ushort instStrideLen, uint totalDist)
        {
            // The fields and order match RscpRscMeas, and the encoded bytes follow the same
            // layout.
            Flags = flags;
            InstCad = instCad;
            InstSpeed = instSpeed;
            InstStrideLen = instStrideLen;
            TotalDist = totalDist;
        }

        /// <summary>
        /// Encodes the <c>RSCPS_NTF_RCM_MEAS_REQ</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>RSCPS_NTF_RCM_MEAS_REQ</c> structure is 18.44.</remarks>
        public DataBlock Encode()
        {
            // The layout is Flags at 0, InstCad at 1, InstSpeed at 2–3, InstStrideLen at 4–5, two
            // zero bytes, then TotalDist at 8–11. The %1 loops never add bytes.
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

            // Count is 6 after this field, so the next loop adds two zeros to start TotalDist at
            // 8.
            dataBlock.Add(InstStrideLen);

            // Convert TotalDist field to an Byte array with alignment.
            while (dataBlock.Count % 4 != 0)
                dataBlock.Add(0);

            dataBlock.Add(TotalDist);
            // There is no trailing padding loop, but TotalDist already ends at 12, a multiple of
            // 4, so the block is the same 12 bytes RscpRscMeas produces.
            return dataBlock;
        }
    }
    /// <summary>
    /// Provides methods to create an <c>RSCPS_NTF_RCM_MEAS_RSP</c> structure.
    /// </summary>
    public class RscpsNtfRscMeasRsp
    {
        /// <summary>
        /// Gets the status of the notification.
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpsNtfRscMeasRsp"/> class by parsing a specified array of bytes containing an <c>RSCPS_NTF_RCM_MEAS_RSP</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>RSCPS_NTF_RCM_MEAS_RSP</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>RSCPS_NTF_RCM_MEAS_RSP</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>RSCPS_NTF_RCM_MEAS_RSP</c> structure is 18.44.</remarks>
        public RscpsNtfRscMeasRsp(Byte[] data, ref int offset)
        {
            // This reads a single status byte, so offset advances by 1 with no alignment.
            Status = Utility.ReadUInt8(data, offset++);
        }
    }
}
