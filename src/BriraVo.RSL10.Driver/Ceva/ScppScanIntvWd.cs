using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Provides methods to create an <c>ScppScanIntvWd</c> structure.
    /// </summary>
    public class ScppScanIntvWd : IEncodable
    {
        /// <summary>
        /// Gets the memory alignment of an <c>ScppScanIntvWd</c> structure.
        /// </summary>
        public static int Alignment { get { return Math.Max(Math.Max(1, 2), 2); } }

        /// <summary>
        /// Gets the minimum scan interval.
        /// </summary>
        public ushort LeScanIntv { get; private set; }

        /// <summary>  
        /// Gets the minimum scan window.
        /// </summary>
        public ushort LeScanWindow { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScppScanIntvWd"/> class by using the specified field data.
        /// </summary>
        /// <param name="leScanIntv">The minimum scan interval.</param>
        /// <param name="leScanWindow">The minimum scan window.</param>
        public ScppScanIntvWd(ushort leScanIntv, ushort leScanWindow)
        {
            // Both values are stored unchanged and encoded as two-byte fields in this order.
            LeScanIntv = leScanIntv;
            LeScanWindow = leScanWindow;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScppScanIntvWd"/> class by parsing a specified array of bytes containing an <c>SCPP_SCAN_INTV_WD</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>SCPP_SCAN_INTV_WD</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>SCPP_SCAN_INTV_WD</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>SCPP_SCAN_INTV_WD</c> structure is 16.76.</remarks>
        public ScppScanIntvWd(Byte[] data, ref int offset)
        {
            // Align on 2-byte boundary.
            offset = ((offset + 1) / 2) * 2;

            // The layout is LeScanIntv at 0–1 and LeScanWindow at 2–3, 4 bytes in all. The leading
            // rounding puts the start on an even offset, so offset 3 becomes 4 even if the caller
            // did not align first.
            LeScanIntv = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;

            // Align on 2-byte boundary.
            offset = ((offset + 1) / 2) * 2;

            // Offset is already even after LeScanIntv, so the second rounding adds nothing.
            LeScanWindow = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }

        /// <summary>
        /// Encodes the <c>ScppScanIntvWd</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>SCPP_SCAN_INTV_WD</c> structure is 16.76.</remarks>
        public DataBlock Encode()
        {
            // Alignment evaluates to 2, the largest of 1, 2 and 2. Both %2 loops run on even
            // counts and the trailing loop finds 4 bytes, so no padding is written.
            DataBlock dataBlock = new DataBlock();
            // Convert LeScanIntv field to an Byte array with alignment.
            while (dataBlock.Count % 2 != 0)
                dataBlock.Add(0);

            dataBlock.Add(LeScanIntv);

            // Convert LeScanWindow field to an Byte array with alignment.
            while (dataBlock.Count % 2 != 0)
                dataBlock.Add(0);

            dataBlock.Add(LeScanWindow);

            // Add padding at the end with Alignment 
            while (dataBlock.Count % Alignment != 0)
                dataBlock.Add(0);

            return dataBlock;
        }
    }
    /// <summary>
    /// Provides methods to create an <c>ScppsEnableReq</c> structure.
    /// </summary>
    public class ScppsEnableReq : IEncodable
    {
        /// <summary>
        /// Gets the connection index.
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>  
        /// Gets the value to write in the Client Characteristic Configuration Descriptor.
        /// </summary>
        public byte NtfCfg { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScppsEnableReq"/> class by using the specified field data.
        /// </summary>
        /// <param name="conidx">The connection index.</param>
        /// <param name="ntfCfg">The value to write in the Client Characteristic Configuration 
        /// Descriptor.</param>
        public ScppsEnableReq(byte conidx, byte ntfCfg)
        {
            // Both fields are single bytes, so the block is exactly 2 bytes with no padding.
            Conidx = conidx;
            NtfCfg = ntfCfg;
        }

        /// <summary>
        /// Encodes the <c>ScppsEnableReq</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>SCPPS_ENABLE_REQ</c> structure is 16.76.</remarks>
        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            // Convert Conidx field to an Byte array with alignment.
            while (dataBlock.Count % 1 != 0)
                dataBlock.Add(0);

            dataBlock.Add(Conidx);

            // Convert NtfCfg field to an Byte array with alignment.
            while (dataBlock.Count % 1 != 0)
                dataBlock.Add(0);

            // The %1 loops never pad, and there is no trailing padding step.
            dataBlock.Add(NtfCfg);
            return dataBlock;
        }
    }
    /// <summary>
    /// Provides methods to create an <c>ScppsEnableRsp</c> structure.
    /// </summary>
    public class ScppsEnableRsp
    {
        /// <summary>
        /// Gets the connection index.
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>  
        /// Gets the status code.
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScppsEnableRsp"/> class by parsing a specified array of bytes containing an <c>SCPPS_ENABLE_RSP</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>SCPPS_ENABLE_RSP</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>SCPPS_ENABLE_RSP</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>SCPPS_ENABLE_RSP</c> structure is 16.76.</remarks>
        public ScppsEnableRsp(Byte[] data, ref int offset)
        {
            // This reads two packed bytes, so offset advances by exactly 2.
            Conidx = Utility.ReadUInt8(data, offset++);
            Status = Utility.ReadUInt8(data, offset++);
        }
    }
    /// <summary>
    /// Provides methods to create an <c>ScppsScanIntvWdInd</c> structure.
    /// </summary>
    public class ScppsScanIntvWdInd
    {
        /// <summary>
        /// Gets the connection index.
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>  
        /// Gets the value written in the scan interval window characteristic.
        /// </summary>
        public ScppScanIntvWd ScanIntvWd { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScppsScanIntvWdInd"/> class by parsing a specified array of bytes containing an <c>SCPPS_SCAN_INTV_WD_IND</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>SCPPS_SCAN_INTV_WD_IND</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>SCPPS_SCAN_INTV_WD_IND</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>SCPPS_SCAN_INTV_WD_IND</c> structure is 16.77.</remarks>
        public ScppsScanIntvWdInd(Byte[] data, ref int offset)
        {
            // Conidx is at 0, then offset rounds up to ScppScanIntvWd.Alignment (2). One pad byte
            // sits at 1, and the interval and window start at 2. ScppScanIntvWd rounds again on
            // entry, which changes nothing on an even offset.
            Conidx = Utility.ReadUInt8(data, offset++);

            // Align on 2-byte boundary.
            offset = ((offset + ScppScanIntvWd.Alignment - 1) / ScppScanIntvWd.Alignment) * ScppScanIntvWd.Alignment;

            ScanIntvWd = new ScppScanIntvWd(data, ref offset);
        }
    }
    /// <summary>
    /// Provides methods to create an <c>ScppsScanRefreshNtfCfgInd</c> structure.
    /// </summary>
    public class ScppsScanRefreshNtfCfgInd
    {
        /// <summary>
        /// Gets the connection index.
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>  
        /// Gets the written descriptor value.
        /// </summary>
        public byte NtfCfg { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScppsScanRefreshNtfCfgInd"/> class by parsing a specified array of bytes containing an <c>SCPPS_SCAN_REFRESH_NTF_CFG_IND</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>SCPPS_SCAN_REFRESH_NTF_CFG_IND</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>SCPPS_SCAN_REFRESH_NTF_CFG_IND</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>SCPPS_SCAN_REFRESH_NTF_CFG_IND</c> structure is 16.80.</remarks>
        public ScppsScanRefreshNtfCfgInd(Byte[] data, ref int offset)
        {
            // Both fields, NtfCfg included, are single bytes, so offset advances by exactly 2 with
            // no alignment step.
            Conidx = Utility.ReadUInt8(data, offset++);
            NtfCfg = Utility.ReadUInt8(data, offset++);
        }
    }
    /// <summary>
    /// Provides methods to create an <c>ScppsScanRefreshSendReq</c> structure.
    /// </summary>
    public class ScppsScanRefreshSendReq : IEncodable
    {
        /// <summary>  
        /// Gets the connection index.
        /// </summary>
        public byte Conidx { get; private set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="ScppsScanRefreshSendReq"/> class by using the specified field data.
        /// </summary>
        /// <param name="conidx">The connection index.</param>
        public ScppsScanRefreshSendReq(byte conidx)
        {
            Conidx = conidx;
        }

        /// <summary>
        /// Encodes the <c>ScppsScanRefreshSendReq</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>SCPPS_SCAN_REFRESH_SEND_REQ</c> structure is 16.80.</remarks>
        public DataBlock Encode()
        {
            // This is a single byte with no padding, so the block is 1 byte long.
            DataBlock dataBlock = new DataBlock();
            // Convert Conidx field to an Byte array with alignment.
            while (dataBlock.Count % 1 != 0)
                dataBlock.Add(0);

            dataBlock.Add(Conidx);

            return dataBlock;
        }
    }
    /// <summary>
    /// Provides methods to create an <c>ScppsScanRefreshSendRsp</c> structure.
    /// </summary>
    public class ScppsScanRefreshSendRsp
    {
        /// <summary>
        /// Gets the connection index.
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>  
        /// Gets the status code.
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScppsScanRefreshSendRsp"/> class by parsing a specified array of bytes containing an <c>SCPPS_SCAN_REFRESH_SEND_RSP</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>SCPPS_SCAN_REFRESH_SEND_RSP</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>SCPPS_SCAN_REFRESH_SEND_RSP</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>SCPPS_SCAN_REFRESH_SEND_RSP</c> structure is 16.80.</remarks>
        public ScppsScanRefreshSendRsp(Byte[] data, ref int offset)
        {
            // This reads two packed bytes, so offset advances by exactly 2.
            Conidx = Utility.ReadUInt8(data, offset++);
            Status = Utility.ReadUInt8(data, offset++);
        }
    }
}
