using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Provides methods to create an <c>RSCPS_SC_CTNL_PT_CFM</c> structure.
    /// </summary>
    public class RscpsScCtnlPtCfm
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
        /// Gets the status code.
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Gets the content of response if any.
        /// </summary>
        public RscpsScCtnlPtCfmValue Value { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpsScCtnlPtCfm"/> class by parsing a specified array of bytes containing an <c>RSCPS_SC_CTNL_PT_CFM</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>RSCPS_SC_CTNL_PT_CFM</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>RSCPS_SC_CTNL_PT_CFM</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>RSCPS_SC_CTNL_PT_CFM</c> structure is 18.34.</remarks>
        public RscpsScCtnlPtCfm(Byte[] data, ref int offset)
        {
            // Conidx, OpCode and Status take bytes 0, 1 and 2. The value then starts at the next
            // multiple of RscpsScCtnlPtCfmValue.Alignment (2), so offset 3 rounds to 4, leaving
            // one pad byte.
            Conidx = Utility.ReadUInt8(data, offset++);
            OpCode = Utility.ReadUInt8(data, offset++);
            Status = Utility.ReadUInt8(data, offset++);

            // Align on 2-byte boundary
            offset = ((offset + RscpsScCtnlPtCfmValue.Alignment - 1) / RscpsScCtnlPtCfmValue.Alignment) * RscpsScCtnlPtCfmValue.Alignment;
            Value = new RscpsScCtnlPtCfmValue(data, ref offset);
        }
    }
    /// <summary>
    /// Provides methods to create an <c>RscpsScCtnlPtCfmValue</c> structure.
    /// </summary>
    public class RscpsScCtnlPtCfmValue : IEncodable
    {
        private enum UsedVariable { SensorLoc = 0, SuppSensorLoc };
        private UsedVariable usedVariable; 

        /// <summary>
        /// Gets the memory alignment of an <c>RSCPS_SC_CTNL_PT_CFM</c> structure.
        /// </summary>
        public static int Alignment { get { return 2; } }

        /// <summary>
        /// Gets the sensor location.
        /// </summary>
        public byte SensorLoc { get; private set; }

        /// <summary>  
        /// Gets the supported locations.
        /// </summary>
        public ushort SuppSensorLoc { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpsScCtnlPtCfmValue"/> class by using the specified field data.
        /// </summary>
        /// <param name="sensorLoc">The sensor location.</param>
        public RscpsScCtnlPtCfmValue(byte sensorLoc)
        {
            // Each constructor sets the active member and zeroes the other, so Encode writes only
            // one of them.
            this.usedVariable = UsedVariable.SensorLoc;
            SensorLoc = sensorLoc;
            SuppSensorLoc = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpsScCtnlPtCfmValue"/> class by using the specified field data.
        /// </summary>
        /// <param name="suppSensorLoc">The supported sensor locations.</param>
        public RscpsScCtnlPtCfmValue(ushort suppSensorLoc)
        {
            this.usedVariable = UsedVariable.SuppSensorLoc;
            SuppSensorLoc = suppSensorLoc;
            SensorLoc = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpsScCtnlPtCfmValue"/> class by parsing a specified array of bytes containing an <c>RscpsScCtnlPtCfmValue</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>RscpsScCtnlPtCfmValue</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins.</param>
        /// <remarks>Reference designation for the <c>RSCPS_SC_CTNL_PT_CFM_VAL</c> structure is 18.34.</remarks>
        public RscpsScCtnlPtCfmValue(Byte[] data, ref int offset)
        {
            // Both members are read from the same start as a union with no selector. Because the
            // caller has already rounded to 2, offset1 equals offset, and SensorLoc is the first
            // byte of the two read for SuppSensorLoc. A parsed instance keeps the default
            // selector, SensorLoc (0), so its Encode writes only SensorLoc.
            try
            {
                SensorLoc = Utility.ReadUInt8(data, offset);
            }
            catch { }

            // An exception from a read is caught and discarded, leaving that member at 0.
            try
            {
                int offset1 = ((offset + 1) / 2) * 2;
                SuppSensorLoc = Utility.ReadUInt16LittleEndian(data, offset1);
            }
            catch { }
        }

        /// <summary>
        /// Encodes the <c>RSCPS_SC_CTNL_PT_CFM</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>RSCPS_SC_CTNL_PT_CFM</c> structure is 18.34.</remarks>
        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            DataBlock dataBlockTmp = new DataBlock();
            // Only the active member is written, with no padding before or after it.
            switch (usedVariable)
            {
                case UsedVariable.SensorLoc:
                    dataBlockTmp.Add(SensorLoc);
                    break;

                case UsedVariable.SuppSensorLoc:
                    dataBlockTmp.Add(SuppSensorLoc);
                    break;
            }

            dataBlock.Add(dataBlockTmp);

            return dataBlock;
        }
    }
}
