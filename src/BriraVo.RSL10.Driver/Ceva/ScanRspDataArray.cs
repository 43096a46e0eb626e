using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Provides methods to create an <c>ScanRspDataArray</c> structure.
    /// </summary>
    public class ScanRspDataArray : IEncodable
    {
        /// <summary>
        /// Gets the length in number of bytes of the array.
        /// </summary>
        public static readonly int ArrayLength = 31; 

        /// <summary>
        /// Gets the memory alignment of an <c>ScanRspDataArray</c> structure.
        /// </summary>
        public static int Alignment { get { return 1; } }

        /// <summary>
        /// Gets the array of 31 bytes including ADTypes and AD Data
        /// </summary>
        public Byte[] ArrayInst { get; private set; }

         /// <summary>
         /// Initializes a new instance of the <see cref="ScanRspDataArray"/> class by using the specified data.
         /// </summary>
         /// <param name="data">Array of 31 bytes including ADTypes and AD Data.</param>
        public ScanRspDataArray(Byte[] data)
        {
            // The caller's array is kept by reference, not copied, so later changes to it show up
            // in Encode. Its length is checked only when encoding.
            ArrayInst = data;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanRspDataArray"/> class by parsing a specified array of bytes containing an <c>SCAN_RSP_DATA_ARRAY</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>SCAN_RSP_DATA_ARRAY</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>SCAN_RSP_DATA_ARRAY</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>SCAN_RSP_DATA_ARRAY</c> structure is 14.13.</remarks>
        public ScanRspDataArray(Byte[] data, ref int offset)
        {
            // Align on 1-byte boundary (no need to align)
            offset = (offset + 1 - 1) / 1;

            // The alignment step above leaves offset unchanged, because the alignment is 1. At
            // least 31 bytes must remain after offset, otherwise ArgumentOutOfRangeException is
            // thrown and offset is not moved; for example, a 40-byte buffer allows offsets up to
            // 9. A null data throws NullReferenceException here.
            if ((data.Length - offset) < ArrayLength)
                throw new ArgumentOutOfRangeException();
            else
            {
                // Exactly 31 bytes are copied into a fresh array, so the parsed instance shares no
                // storage with data. Bytes after the 31st are left for the next parser.
                ArrayInst = new byte[ArrayLength];
                Array.Copy(data, offset, ArrayInst, 0, ArrayLength);
                // Offset ends exactly 31 past its start; there is no trailing padding to skip,
                // since Alignment is 1.
                offset += ArrayLength;
            }            
        }
        
        /// <summary>
        /// Encodes the <c>ScanRspDataArray</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>SCAN_RSP_DATA_ARRAY</c> structure is 14.13.</remarks>
        public DataBlock Encode()
        {
            // Arrays longer than 31 bytes are rejected, and shorter ones are zero-filled, so the
            // block is always exactly 31 bytes. For example, a 20-byte array gets 11 zero bytes,
            // and an empty array encodes as 31 zeros. A null ArrayInst throws
            // NullReferenceException on the Length check.
            DataBlock dataBlock = new DataBlock();
            if (ArrayInst.Length > ArrayLength)
                throw new ArgumentOutOfRangeException();
            else
            {
                // Add array field and padding
                dataBlock.Add(ArrayInst);
                // The loop counts from the array's own length, so it adds nothing for a full
                // 31-byte array.
                for (int index = ArrayInst.Length; index < ArrayLength; index++)
                    dataBlock.Add(0);
            }

            return dataBlock;
        }
    }
    /// <summary>
    /// Provides methods to create an <c>ScppcEnableReq</c> structure.
    /// </summary>
    public class ScppcEnableReq : IEncodable
    {
        /// <summary>
        /// Gets the connection type.
        /// </summary>
        public byte ConType { get; private set; }

        /// <summary>  
        /// Gets the discover services content.
        /// </summary>
        public ScpsContent Scps { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScppcEnableReq"/> class by using the specified field data.
        /// </summary>
        /// <param name="conType">The connection type.</param>
        /// <param name="scps">The discover services content.</param>
        public ScppcEnableReq(byte conType, ScpsContent scps)
        {
            // Scps is kept by reference and must be non-null when Encode runs.
            ConType = conType;
            Scps = scps;
        }

        /// <summary>
        /// Encodes the <c>ScppcEnableReq</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>SCPPC_ENABLE_REQ</c> structure is 16.74.</remarks>
        public DataBlock Encode()
        {
            // ScpsContent.Alignment is at least 2 because of its ushort Descs, so at least one
            // zero byte follows ConType. When that alignment is 2, Scps starts at offset 2. No
            // padding is added after Scps, because its own Encode pads to a multiple of its
            // alignment.
            DataBlock dataBlock = new DataBlock();
            // Convert ConType field to an Byte array with alignment.
            while (dataBlock.Count % 1 != 0)
                dataBlock.Add(0);

            dataBlock.Add(ConType);

            // Convert Scps field to an Byte array with alignment.
            while (dataBlock.Count % ScpsContent.Alignment != 0)
                dataBlock.Add(0);

            dataBlock.Add(Scps.Encode());
            return dataBlock;
        }
    }
    /// <summary>
    /// Provides methods to create an <c>ScppcEnableRsp</c> structure.
    /// </summary>
    public class ScppcEnableRsp
    {
        /// <summary>
        /// Gets the status code.
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>  
        /// Gets the result of the discovery procedure.
        /// </summary>
        public ScpsContent Scps { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScppcEnableRsp"/> class by parsing a specified array of bytes containing an <c>SCPPC_ENABLE_RSP</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>SCPPC_ENABLE_RSP</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>SCPPC_ENABLE_RSP</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>SCPPC_ENABLE_RSP</c> structure is 16.74.</remarks>
        public ScppcEnableRsp(Byte[] data, ref int offset)
        {
            // Status is at 0. Offset then rounds up to a multiple of ScpsContent.Alignment, which
            // is 2 or more, so offset 1 becomes 2 when the alignment is 2.
            Status = Utility.ReadUInt8(data, offset++);

            // Align on min 2-byte and max 4-byte boundary
            offset = ((offset + ScpsContent.Alignment - 1) / ScpsContent.Alignment) * ScpsContent.Alignment;
            Scps = new ScpsContent(data, ref offset);
        }
    }
    /// <summary>
    /// Provides methods to create an <c>ScppcScanIntvWdWrReq</c> structure.
    /// </summary>
    public class ScppcScanIntvWdWrReq : IEncodable
    {
        /// <summary>
        /// Gets the scan interval window.
        /// </summary>
        public ScppScanIntvWd ScanIntvWd { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScppcScanIntvWdWrReq"/> class by using the specified field data.
        /// </summary>
        /// <param name="scanIntvWd">The scan interval window.</param>
        public ScppcScanIntvWdWrReq(ScppScanIntvWd scanIntvWd)
        {
            ScanIntvWd = scanIntvWd;
        }

        /// <summary>
        /// Encodes the <c>ScppcScanIntvWdWrReq</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>SCPPC_SCAN_INTV_WD_WR_REQ</c> structure is 16.75.</remarks>
        public DataBlock Encode()
        {
            // The block is empty here, so the alignment loop adds nothing, and the structure is
            // just the four bytes ScppScanIntvWd encodes.
            DataBlock dataBlock = new DataBlock();
            // Convert ScanIntvWd field to an Byte array with alignment.
            while (dataBlock.Count % ScppScanIntvWd.Alignment != 0)
                dataBlock.Add(0);

            dataBlock.Add(ScanIntvWd.Encode());
            return dataBlock;
        }
    }
    /// <summary>
    /// Provides methods to create an <c>ScppcScanIntvWdWrRsp</c> structure.
    /// </summary>
    public class ScppcScanIntvWdWrRsp
    {
        /// <summary>
        /// Gets the status code.
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScppcScanIntvWdWrRsp"/> class by parsing a specified array of bytes containing an <c>SCPPC_SCAN_INTV_WD_WR_RSP</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>SCPPC_SCAN_INTV_WD_WR_RSP</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>SCPPC_SCAN_INTV_WD_WR_RSP</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>SCPPC_SCAN_INTV_WD_WR_RSP</c> structure is 16.75.</remarks>
        public ScppcScanIntvWdWrRsp(Byte[] data, ref int offset)
        {
            // This reads a single status byte, so offset advances by 1.
            Status = Utility.ReadUInt8(data, offset++);
        }
    }
    /// <summary>
    /// Provides methods to create an <c>ScppcScanRefreshNtfCfgRdRsp</c> structure.
    /// </summary>
    public class ScppcScanRefreshNtfCfgRdRsp
    {
        /// <summary>
        /// Gets the status code.
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Gets the value of scan refresh descriptor.
        /// </summary>
        public ushort NtfCfg { get; private set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="ScppcScanRefreshNtfCfgRdRsp"/> class by parsing a specified array of bytes containing an <c>SCPPC_SCAN_REFRESH_NTF_CFG_RD_RSP</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>SCPPC_SCAN_REFRESH_NTF_CFG_RD_RSP</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>SCPPC_SCAN_REFRESH_NTF_CFG_RD_RSP</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>SCPPC_SCAN_REFRESH_NTF_CFG_RD_RSP</c> structure is 16.78.</remarks>
        public ScppcScanRefreshNtfCfgRdRsp(Byte[] data, ref int offset)
        {
            // Status is at 0, with one pad byte at 1 and NtfCfg at 2 and 3; offset 1 rounds to 2.
            Status = Utility.ReadUInt8(data, offset++);

            // Align on min 2-byte boundary
            offset = ((offset + 1) / 2) * 2;

            NtfCfg = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }
    }
    /// <summary>
    /// Provides methods to create an <c>ScppcScanRefreshNtfCfgReq</c> structure.
    /// </summary>
    public class ScppcScanRefreshNtfCfgReq : IEncodable
    {
        /// <summary>
        /// Gets the value of scan refresh descriptor.
        /// </summary>
        public ushort NtfCfg { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScppcScanRefreshNtfCfgReq"/> class by using the specified field data.
        /// </summary>
        /// <param name="ntfCfg">The value of scan refresh descriptor.</param>
        public ScppcScanRefreshNtfCfgReq(ushort ntfCfg)
        {
            NtfCfg = ntfCfg;
        }

        /// <summary>
        /// Encodes the <c>ScppcScanRefreshNtfCfgReq</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>SCPPC_SCAN_REFRESH_NTF_CFG_WR_REQ</c> structure is 16.78.</remarks>
        public DataBlock Encode()
        {
            // The loop runs on an empty block and adds nothing, so the structure is the two bytes
            // of NtfCfg.
            DataBlock dataBlock = new DataBlock();
            // Convert NtfCfg field to an Byte array with alignment.
            while (dataBlock.Count % 2 != 0)
                dataBlock.Add(0);

            dataBlock.Add(NtfCfg);
            return dataBlock;
        }
    }
    /// <summary>
    /// Provides methods to create an <c>ScppcScanRefreshNtfCfgRsp</c> structure.
    /// </summary>
    public class ScppcScanRefreshNtfCfgRsp
    {
        /// <summary>
        /// Gets the status code.
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScppcScanRefreshNtfCfgRsp"/> class by parsing a specified array of bytes containing an <c>SCPPC_SCAN_REFRESH_NTF_CFG_WR_RSP</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>SCPPC_SCAN_REFRESH_NTF_CFG_WR_RSP</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>SCPPC_SCAN_REFRESH_NTF_CFG_WR_RSP</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>SCPPC_SCAN_REFRESH_NTF_CFG_WR_RSP</c> structure is 16.78.</remarks>
        public ScppcScanRefreshNtfCfgRsp(Byte[] data, ref int offset)
        {
            // This reads a single status byte, so offset advances by 1.
            Status = Utility.ReadUInt8(data, offset++);
        }
    }
}
