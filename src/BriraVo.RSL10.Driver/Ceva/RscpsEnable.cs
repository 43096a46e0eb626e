using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Provides methods to create an <c>RSCPS_CFG_NTFIND_IND</c> structure.
    /// </summary>
    public class RscpsCfgNtfindInd
    {
        /// <summary>
        /// Gets the connection index of the profile connection.
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>  
        /// Gets the characteristic code to configure.
        /// </summary>
        public byte CharCode { get; private set; }

        /// <summary>
        /// Gets the Client Characteristic Configuration Descriptor value.
        /// </summary>
        public ushort NtfCfg { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpsCfgNtfindInd"/> class by parsing a specified array of bytes containing an <c>RSCPS_CFG_NTFIND_IND</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>RSCPS_CFG_NTFIND_IND</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>RSCPS_CFG_NTFIND_IND</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>RSCPS_CFG_NTFIND_IND</c> structure is 18.33.</remarks>
        public RscpsCfgNtfindInd(Byte[] data, ref int offset)
        {
            // Conidx is at 0, CharCode at 1, and NtfCfg at 2 and 3 from an even start. From an odd
            // start such as 3, offset 5 rounds to 6, skipping one byte.
            Conidx = Utility.ReadUInt8(data, offset++);
            CharCode = Utility.ReadUInt8(data, offset++);

            // Align on 2-byte boundary.
            offset = ((offset + 1) / 2) * 2;

            NtfCfg = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }
    }
    /// <summary>
    /// Provides methods to create an <c>RSCPS_CMP_EVT</c> structure.
    /// </summary>
    public class RscpsCmpEvt : IEncodable
    {
        /// <summary>
        /// Gets the connection index of the profile connection.
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>  
        /// Gets the complete operation code.
        /// </summary>
        public byte Operation { get; private set; }

        /// <summary>
        /// Gets the status of the initialization process.
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpsCmpEvt"/> class by using the specified field data.
        /// </summary>
        /// <param name="conidx">The connection index of the profile connection.</param>
        /// <param name="operation">The complete operation code.</param>
        /// <param name="status">The status of the initialization process.</param>
        public RscpsCmpEvt(byte conidx, byte operation, byte status)
        {
            // This structure has no Alignment member and no trailing padding, so it encodes as
            // exactly three bytes.
            Conidx = conidx;
            Operation = operation;
            Status = status;
        }

        /// <summary>
        /// Encodes the <c>RSCPS_CMP_EVT</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>RSCPS_CMP_EVT</c> structure is 18.33.</remarks>
        public DataBlock Encode()
        {
            // The %1 loops never pad, so the three fields sit back to back at offsets 0, 1 and 2.
            DataBlock dataBlock = new DataBlock();
            // Convert Conidx field to an Byte array with alignment.
            while (dataBlock.Count % 1 != 0)
                dataBlock.Add(0);

            dataBlock.Add(Conidx);

            // Convert Operation field to an Byte array with alignment.
            while (dataBlock.Count % 1 != 0)
                dataBlock.Add(0);

            dataBlock.Add(Operation);

            // Convert Status field to an Byte array with alignment.
            while (dataBlock.Count % 1 != 0)
                dataBlock.Add(0);

            dataBlock.Add(Status);
            
            return dataBlock;
        }
    }
    /// <summary>
    /// Provides methods to create an <c>RSCPS_ENABLE_REQ</c> structure.
    /// </summary>
    public class RscpsEnableReq : IEncodable
    {
        /// <summary>
        /// Gets the connection index of the profile connection.
        /// </summary>
        public ushort Conidx { get; private set; }

        /// <summary>  
        /// Gets the notification configuration of RSC measurement characteristic.
        /// </summary>
        public ushort RscMeasNtfCfg { get; private set; }

        /// <summary>
        /// Gets the notification configuration of SC control point characteristic.
        /// </summary>
        public ushort ScCtnlPtNtfCfg { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpsEnableReq"/> class by using the specified field data.
        /// </summary>
        /// <param name="conidx">The connection index of the profile connection.</param>
        /// <param name="rscMeasNtfCfg">The notification configuration of RSC measurement characteristic.</param>
        /// <param name="scCtnlPtNtfCfg">The notification configuration of SC control point characteristic.</param>
        public RscpsEnableReq(ushort conidx, ushort rscMeasNtfCfg, ushort scCtnlPtNtfCfg)
        {
            // All three fields, Conidx included, are ushort, so each is encoded as two bytes.
            Conidx = conidx;
            RscMeasNtfCfg = rscMeasNtfCfg;
            ScCtnlPtNtfCfg = scCtnlPtNtfCfg;
        }

        /// <summary>
        /// Encodes the <c>RSCPS_ENABLE_REQ</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>RSCPS_ENABLE_REQ</c> structure is 18.33.</remarks>
        public DataBlock Encode()
        {
            // Each %2 loop runs on an even count and adds nothing, so the block is exactly 6
            // bytes, with fields at 0, 2 and 4 and no trailing padding.
            DataBlock dataBlock = new DataBlock();
            // Convert Conidx field to an Byte array with alignment.
            while (dataBlock.Count % 2 != 0)
                dataBlock.Add(0);

            dataBlock.Add(Conidx);

            // Convert RscMeasNtfCfg field to an Byte array with alignment.
            while (dataBlock.Count % 2 != 0)
                dataBlock.Add(0);

            dataBlock.Add(RscMeasNtfCfg);

            // Convert ScCtnlPtNtfCfg field to an Byte array with alignment.
            while (dataBlock.Count % 2 != 0)
                dataBlock.Add(0);

            dataBlock.Add(ScCtnlPtNtfCfg);
            return dataBlock;
        }
    }
    /// <summary>
    /// Provides methods to create an <c>RSCPS_ENABLE_RSP</c> structure.
    /// </summary>
    public class RscpsEnableRsp
    {
        /// <summary>
        /// Gets the connection index of the profile connection.
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>  
        /// Gets the status code.
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RscpsEnableRsp"/> class by parsing a specified array of bytes containing an <c>RSCPS_ENABLE_RSP</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>RSCPS_ENABLE_RSP</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>RSCPS_ENABLE_RSP</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>RSCPS_ENABLE_RSP</c> structure is 18.33.</remarks>
        public RscpsEnableRsp(Byte[] data, ref int offset)
        {
            // This reads two packed bytes with no alignment step, so offset advances by exactly 2.
            Conidx = Utility.ReadUInt8(data, offset++);
            Status = Utility.ReadUInt8(data, offset++);
        }
    }
}
