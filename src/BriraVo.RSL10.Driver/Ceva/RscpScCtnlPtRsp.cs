using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Provides methods to create an <c>RSCP_SC_CTNL_PT_RSP</c> structure.
    /// </summary>
    public class RscpScCtnlPtRsp : IEncodable
    {
        /// <summary>
        /// Gets the memory alignment of an <c>RSCP_SC_CTNL_PT_RSP</c> structure.
        /// </summary>
        public static int Alignment { get { return Math.Max(Math.Max(Math.Max(1, 1), 1), 2); } }

        /// <summary>
        /// Gets the request operation code.
        /// </summary>
        public byte ReqOpCode { get; private set; }

        /// <summary>
        /// Gets the response value code.
        /// </summary>
        public byte RespValue { get; private set; }

        /// <summary>  
        /// Gets the supported sensor locations.
        /// </summary>
        public ushort SuppLoc { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpScCtnlPtRsp"/> class by using the specified field data.
        /// </summary>
        /// <param name="reqOpCode">The request operation code.</param>
        /// <param name="respValue">response value code.</param>
        /// <param name="suppLoc">supported sensor locations.</param>
        public RscpScCtnlPtRsp(byte reqOpCode, byte respValue, ushort suppLoc)
        {
            // All three values are stored unchanged and encoded in this order.
            ReqOpCode = reqOpCode;
            RespValue = respValue;
            SuppLoc = suppLoc;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpScCtnlPtRsp"/> class by parsing a specified array of bytes containing an <c>RSCP_SC_CTNL_PT_RSP</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>RSCP_SC_CTNL_PT_RSP</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>RSCP_SC_CTNL_PT_RSP</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>RSCP_SC_CTNL_PT_RSP</c> structure is 18.42.</remarks>
        public RscpScCtnlPtRsp(Byte[] data, ref int offset)
        {
            // ReqOpCode is at 0, RespValue at 1, and SuppLoc at 2 and 3. From an even start the
            // two single bytes end on an even offset, so the rounding below adds nothing. From an
            // odd start such as 3, offset 5 becomes 6.
            ReqOpCode = Utility.ReadUInt8(data, offset++);
            RespValue = Utility.ReadUInt8(data, offset++);

            // Align on 2-byte boundary.
            offset = ((offset + 1) / 2) * 2;

            SuppLoc = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }

        /// <summary>
        /// Encodes the <c>RSCP_SC_CTNL_PT_RSP</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>RSCP_SC_CTNL_PT_RSP</c> structure is 18.42.</remarks>
        public DataBlock Encode()
        {
            // Alignment evaluates to 2 and the fields fill exactly 4 bytes, so no padding is
            // written. The %1 loops never add a byte, and the %2 loops run on even counts.
            DataBlock dataBlock = new DataBlock();
            // Convert ReqOpCode field to an Byte array with alignment.
            while (dataBlock.Count % 1 != 0)
                dataBlock.Add(0);

            dataBlock.Add(ReqOpCode);

            // Convert RespValue field to an Byte array with alignment.
            while (dataBlock.Count % 1 != 0)
                dataBlock.Add(0);

            dataBlock.Add(RespValue);

            // Convert SuppLoc field to an Byte array with alignment.
            while (dataBlock.Count % 2 != 0)
                dataBlock.Add(0);

            dataBlock.Add(SuppLoc);

            // Add padding at the end with Alignment 
            while (dataBlock.Count % Alignment != 0)
                dataBlock.Add(0);

            return dataBlock;
        }
    }
}
