using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Provides methods to create an <c>RSCPS_SC_CTNL_PT_REQ_IND</c> structure.
    /// </summary>
    public class RscpsScCtnlPtReqInd
    {
        /// <summary>
        /// Gets the connection index of the profile connection.
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>  
        /// Gets the operation code.
        /// </summary>
        public byte OpCode { get; private set; }

        /// <summary>
        ///  Gets the value requested.
        /// </summary>
        public RscpsScCtnlPtReqIndValue Value { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpsScCtnlPtReqInd"/> class by parsing a specified array of bytes containing an <c>RSCPS_SC_CTNL_PT_REQ_IND</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>RSCPS_SC_CTNL_PT_REQ_IND</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>RSCPS_SC_CTNL_PT_REQ_IND</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>RSCPS_SC_CTNL_PT_REQ_IND</c> structure is 18.35.</remarks>
        public RscpsScCtnlPtReqInd(Byte[] data, ref int offset)
        {
            // Conidx is at 0 and OpCode at 1. The value then starts at the next multiple of 4, so
            // offset 2 rounds to 4, leaving two pad bytes.
            Conidx = Utility.ReadUInt8(data, offset++);
            OpCode = Utility.ReadUInt8(data, offset++);

            // Align on 4-byte boundary
            offset = ((offset + RscpsScCtnlPtReqIndValue.Alignment - 1) / RscpsScCtnlPtReqIndValue.Alignment) * RscpsScCtnlPtReqIndValue.Alignment;
            Value = new RscpsScCtnlPtReqIndValue(data, ref offset);
        }
    }
    /// <summary>
    /// Provides methods to create an <c>RscpsScCtnlPtReqIndValue</c> structure.
    /// </summary>
    public class RscpsScCtnlPtReqIndValue : IEncodable
    {
        /// <summary>
        /// CumulValue is value 0 here, so unlike the other value unions, a parsed instance, which
        /// keeps the default selector, encodes as CumulValue.
        /// </summary>
        private enum UsedVariable { CumulValue = 0, SensorLoc };
        private UsedVariable usedVariable;

        /// <summary>
        /// Gets the memory alignment of an <c>RSCPS_SC_CTNL_PT_REQ_IND_VAL</c> structure.
        /// </summary>
        public static int Alignment { get { return 4; } }

        /// <summary>
        /// Gets the value requested.
        /// </summary>
        public uint CumulValue { get; private set; }

        /// <summary>  
        /// Gets the sensor location.
        /// </summary>
        public byte SensorLoc { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpsScCtnlPtReqIndValue"/> class by using the specified field data.
        /// </summary>
        /// <param name="cumulValue">The value requested.</param>
        public RscpsScCtnlPtReqIndValue(uint cumulValue)
        {
            // Each constructor sets the active member and zeroes the other, so Encode writes only
            // one of them.
            this.usedVariable = UsedVariable.CumulValue;
            CumulValue = cumulValue;
            SensorLoc = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpsScCtnlPtReqIndValue"/> class by using the specified field data.
        /// </summary>
        /// <param name="sensorLoc"> The sensor location.</param>
        public RscpsScCtnlPtReqIndValue(byte sensorLoc)
        {
            this.usedVariable = UsedVariable.SensorLoc;
            SensorLoc = sensorLoc;
            CumulValue = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpsScCtnlPtReqIndValue"/> class by parsing a specified array of bytes containing an <c>RscpsScCtnlPtReqIndValue</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>RscpsScCtnlPtReqIndValue</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins.</param>
        /// <remarks>Reference designation for the <c>RSCPS_SC_CTNL_PT_REQ_IND_VAL</c> structure is 18.35.</remarks>
        public RscpsScCtnlPtReqIndValue(Byte[] data, ref int offset)
        {
            // Both members overlay the same bytes. After the caller's 4-byte alignment, offset1
            // equals offset, so SensorLoc is the first of the four bytes read for CumulValue. If
            // either read throws, the exception is discarded and that member stays 0.
            try
            {
                int offset1 = ((offset + 3) / 4) * 4;
                CumulValue = Utility.ReadUInt32LittleEndian(data, offset1);
            }
            catch { }

            try
            {
                SensorLoc = Utility.ReadUInt8(data, offset);
            }
            catch { }
        }

        /// <summary>
        /// Encodes the <c>RSCPS_SC_CTNL_PT_REQ_IND_VAL</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>RSCPS_SC_CTNL_PT_REQ_IND_VAL</c> structure is 18.35.</remarks>
        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            DataBlock dataBlockTmp = new DataBlock();
            // Only the active member is written, four bytes for CumulValue or one for SensorLoc,
            // with no padding.
            switch (usedVariable)
            {
                case UsedVariable.CumulValue:
                    dataBlockTmp.Add(CumulValue);
                    break;

                case UsedVariable.SensorLoc:
                    dataBlockTmp.Add(SensorLoc);
                    break;
            }

            dataBlock.Add(dataBlockTmp);

            return dataBlock;
        }
    }
}
