using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Provides methods to create an <c>RSCP_SC_CTNL_PT_REQ</c> structure.
    /// </summary>
    public class RscpScCtnlPtReq : IEncodable
    {
        /// <summary>
        /// Gets the memory alignment of an <c>RSCP_SC_CTNL_PT_REQ</c> structure.
        /// </summary>
        public static int Alignment { get { return Math.Max(Math.Max(1, 1), RscpScCtnlPtReqVal.Alignment); } }

        /// <summary>
        /// Gets the operation code for spec-defined op codes.
        /// </summary>
        public byte OpCode { get; private set; }

        /// <summary>  
        /// Gets the request value.
        /// </summary>
        public RscpScCtnlPtReqVal Value { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpScCtnlPtReq"/> class by using the specified field data.
        /// </summary>
        /// <param name="opCode">The operation code for spec-defined op codes.</param>
        /// <param name="value">The request value.</param>
        public RscpScCtnlPtReq(byte opCode, RscpScCtnlPtReqVal value)
        {
            // Value is kept by reference and encoded later, so it must be non-null when Encode
            // runs. Its chosen variant decides how many value bytes are written.
            OpCode = opCode;
            Value = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpScCtnlPtReq"/> class by parsing a specified array of bytes containing an <c>RSCP_SC_CTNL_PT_REQ</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>RSCP_SC_CTNL_PT_REQ</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>RSCP_SC_CTNL_PT_REQ</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>RSCP_SC_CTNL_PT_REQ</c> structure is 18.41.</remarks>
        public RscpScCtnlPtReq(Byte[] data, ref int offset)
        {
            // OpCode takes byte 0, and the value starts at the next multiple of
            // RscpScCtnlPtReqVal.Alignment (4), so bytes 1 to 3 are padding. Example: from offset
            // 0, offset becomes 1 after OpCode and then rounds to 4.
            OpCode = Utility.ReadUInt8(data, offset++);

            // Align on 4-byte boundary.
            offset = ((offset + RscpScCtnlPtReqVal.Alignment - 1) / RscpScCtnlPtReqVal.Alignment) * RscpScCtnlPtReqVal.Alignment;

            Value = new RscpScCtnlPtReqVal(data, ref offset);
        }

        /// <summary>
        /// Encodes the <c>RSCP_SC_CTNL_PT_REQ</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>RSCP_SC_CTNL_PT_REQ</c> structure is 18.41.</remarks>
        public DataBlock Encode()
        {
            // Alignment evaluates to 4. OpCode is followed by three zero bytes, so the value
            // always starts at 4.
            DataBlock dataBlock = new DataBlock();
            // Convert OpCode field to an Byte array with alignment.
            while (dataBlock.Count % 1 != 0)
                dataBlock.Add(0);

            dataBlock.Add(OpCode);

            // Convert Value field to an Byte array with alignment.
            while (dataBlock.Count % RscpScCtnlPtReqVal.Alignment != 0)
                dataBlock.Add(0);

            // The value block carries no padding of its own. The trailing loop below pads the
            // whole structure: a one-byte SensorLoc ends at 5 and is padded to 8, while the
            // four-byte CumulVal ends at 8 and needs none.
            dataBlock.Add(Value.Encode());

            // Add padding at the end with Alignment 
            while (dataBlock.Count % Alignment != 0)
                dataBlock.Add(0);

            return dataBlock;
        }
    }
    /// <summary>
    /// Provides methods to create an <c>RscpScCtnlPtReqVal</c> structure.
    /// </summary>
    public class RscpScCtnlPtReqVal : IEncodable
    {
        private enum UsedVariable { SensorLoc = 0, CumulVal };
        private UsedVariable usedVariable;

        /// <summary>
        /// Gets the memory alignment of an <c>RSCP_SC_CTNL_PT_REQ</c> structure.
        /// </summary>
        public static int Alignment { get { return 4; } }

        /// <summary>
        /// Gets the sensor location, requested values sent with <see cref="RscpScCtnlOpCode.SetSensorLoc"/>.
        /// </summary>
        public byte SensorLoc { get; private set; }

        /// <summary>  
        /// Gets the cumulative value, set to 0 with <see cref="RscpScCtnlOpCode.ResetCumulVal"/>
        /// </summary>
        public uint CumulVal { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpScCtnlPtReqVal"/> class by using the specified Sensor location data.
        /// </summary>
        /// <param name="sensorLoc">The sensor location.</param>
        public RscpScCtnlPtReqVal(byte sensorLoc)
        {
            // Each constructor records which member is active and zeroes the other, so Encode
            // writes exactly one of them.
            this.usedVariable = UsedVariable.SensorLoc;
            SensorLoc = sensorLoc;
            CumulVal = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpScCtnlPtReqVal"/> class by using the specified cumulative value data.
        /// </summary>
        /// <param name="cumulVal">The cumulative value.</param>
        public RscpScCtnlPtReqVal(uint cumulVal)
        {
            this.usedVariable = UsedVariable.CumulVal;
            CumulVal = cumulVal;
            SensorLoc = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpScCtnlPtReqVal"/> class by parsing a specified array of bytes containing an <c>RscpScCtnlPtReqVal</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>RscpScCtnlPtReqVal</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins.</param>
        /// <remarks>Reference designation for the <c>RSCP_SC_CTNL_PT_REQ</c> structure is 18.41.</remarks>
        public RscpScCtnlPtReqVal(Byte[] data, ref int offset)
        {
            // Both members are read from the same start because the bytes form a union and there
            // is no selector to say which one applies. After the 4-byte alignment done by
            // RscpScCtnlPtReq, offset1 equals offset, so SensorLoc is the first of the four bytes
            // read for CumulVal. usedVariable keeps its default, SensorLoc (0), so Encode on a
            // parsed instance writes only SensorLoc.
            try
            {
                SensorLoc = Utility.ReadUInt8(data, offset);
            }
            catch { }

            // An exception from either read is caught and discarded, leaving that member at 0.
            try
            {
                int offset1 = ((offset + 3) / 4) * 4;
                CumulVal = Utility.ReadUInt32LittleEndian(data, offset1);
            }
            catch { }       
        }

        /// <summary>
        /// Encodes the <c>RscpScCtnlPtReqVal</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>RSCP_SC_CTNL_PT_REQ</c> structure is 18.41.</remarks>
        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            DataBlock dataBlockTmp = new DataBlock();
            // There is one case per enum value, so dataBlockTmp holds only the active member, with
            // no padding.
            switch (usedVariable)
            {
                case UsedVariable.SensorLoc:
                    dataBlockTmp.Add(SensorLoc);
                    break;

                case UsedVariable.CumulVal:
                    dataBlockTmp.Add(CumulVal);
                    break;
            }

            dataBlock.Add(dataBlockTmp);

            return dataBlock;
        }
    }
}
