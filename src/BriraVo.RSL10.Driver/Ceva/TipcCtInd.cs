using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Provides methods to create an <c>TipcCtInd</c> structure.
    /// </summary>
    public class TipcCtInd
    {
        /// <summary>
        /// Gets the current time value.
        /// </summary>
        public TipCurrTime CtVal { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TipcCtInd"/> class by parsing a specified array of bytes containing an <c>TIPC_CT_IND</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>TIPC_CT_IND</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>TIPC_CT_IND</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>TIPC_CT_IND</c> structure is 16.134.</remarks>
        public TipcCtInd(Byte[] data, ref int offset)
        {
            // Align on min 1-byte and max 2-byte boundary.
            offset = ((offset + TipCurrTime.Alignment - 1) / TipCurrTime.Alignment) * TipCurrTime.Alignment;

            // Offset rounds up to TipCurrTime.Alignment before parsing, so an offset already on
            // that boundary, 0 for example, is left unchanged.
            CtVal = new TipCurrTime(data, ref offset);
        }
    }
    /// <summary>
    /// Provides methods to create an <c>TipcCtNtfCfgReq</c> structure.
    /// </summary>
    public class TipcCtNtfCfgReq : IEncodable
    {
        /// <summary>
        /// Gets the value of the client characteristic configuration descriptor.
        /// </summary>
        public ushort CfgVal { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TipcCtNtfCfgReq"/> class by using the specified field data.
        /// </summary>
        /// <param name="cfgVal">The value of the client characteristic configuration descriptor.</param>
        public TipcCtNtfCfgReq(ushort cfgVal)
        {
            CfgVal = cfgVal;
        }

        /// <summary>
        /// Encodes the <c>TipcCtNtfCfgReq</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>TIPC_CT_NTF_CFG_REQ</c> structure is 16.134.</remarks>
        public DataBlock Encode()
        {
            // The loop runs on an empty block and adds nothing, so the structure is the two bytes
            // of CfgVal.
            DataBlock dataBlock = new DataBlock();
            // Convert CfgVal field to an Byte array with alignment.
            while (dataBlock.Count % 2 != 0)
                dataBlock.Add(0);

            dataBlock.Add(CfgVal);
            return dataBlock;
        }
    }
    /// <summary>
    /// Provides methods to create an <c>TipcCtNtfCfgRsp</c> structure.
    /// </summary>
    public class TipcCtNtfCfgRsp
    {
        /// <summary>
        /// Gets the status code.
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TipcCtNtfCfgRsp"/> class by parsing a specified array of bytes containing an <c>TIPC_CT_NTF_CFG_RSP</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>TIPC_CT_NTF_CFG_RSP</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>TIPC_CT_NTF_CFG_RSP</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>TIPC_CT_NTF_CFG_RSP</c> structure is 16.135 .</remarks>
        public TipcCtNtfCfgRsp(Byte[] data, ref int offset)
        {
            // This reads a single status byte, so offset advances by 1.
            Status = Utility.ReadUInt8(data, offset++);
        }
    }
    /// <summary>
    /// Provides methods to create an <c>TipcCtsContent</c> structure.
    /// </summary>
    public class TipcCtsContent : IEncodable
    {
        /// <summary>
        /// Gets the memory alignment of an <c>TipcCtsContent</c> structure.
        /// </summary>
        public static int Alignment { get { return Math.Max(Math.Max(Math.Max(1, PrfSvc.Alignment), Chars3Array.Alignment), 2); } }

        /// <summary>
        /// Gets the service description of CTS service.
        /// </summary>
        public PrfSvc Svc { get; private set; }

        /// <summary>  
        /// Gets the characteristic description of CTS service.
        /// </summary>
        public Chars3Array Chars { get; private set; }

        /// <summary>
        /// Gets the server configuration values of descriptors of CTS service.
        /// </summary>
        public ushort Descs { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TipcCtsContent"/> class by using the specified field data.
        /// </summary>
        /// <param name="svc">The service description.</param>
        /// <param name="chars">The characteristic description of CTS service.</param>
        /// <param name="descs">The server configuration values of descriptors of CTS service.</param>
        public TipcCtsContent(PrfSvc svc, Chars3Array chars, ushort descs)
        {
            // Svc and Chars are kept by reference and must be non-null when Encode runs.
            Svc = svc;
            Chars = chars;
            Descs = descs;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TipcCtsContent"/> class by parsing a specified array of bytes containing an <c>TIPC_CTS_CONTENT</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>TIPC_CTS_CONTENT</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>TIPC_CTS_CONTENT</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>TIPC_CTS_CONTENT</c> structure is 16.128 .</remarks>
        public TipcCtsContent(Byte[] data, ref int offset)
        {
            // Align on min 1-byte and max 2-byte boundary
            offset = ((offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment) * PrfSvc.Alignment;

            // Svc and Chars each start rounded up to their own alignment from the absolute offset,
            // so the start must be aligned for this to match Encode.
            Svc = new PrfSvc(data, ref offset);

            // Align on min 1-byte and max 2-byte boundary
            offset = ((offset + Chars3Array.Alignment - 1) / Chars3Array.Alignment) * Chars3Array.Alignment;

            Chars = new Chars3Array(data, ref offset);

            // Align on 2-byte boundary
            offset = ((offset + 1) / 2) * 2;

            // Descs always starts on an even offset; if Chars ended at 9, offset rounds to 10.
            Descs = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }

        /// <summary>
        /// Encodes the <c>TipcCtsContent</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>TIPC_CTS_CONTENT</c> structure is 16.128 .</remarks>
        public DataBlock Encode()
        {
            // Alignment is at least 2 because of the ushort Descs. Field order and padding mirror
            // the parser: Svc, Chars, then Descs on an even count.
            DataBlock dataBlock = new DataBlock();
            // Convert Svc field to an Byte array with alignment.
            while (dataBlock.Count % PrfSvc.Alignment != 0)
                dataBlock.Add(0);

            dataBlock.Add(Svc.Encode());

            // Convert Chars field to an Byte array with alignment.
            while (dataBlock.Count % Chars3Array.Alignment != 0)
                dataBlock.Add(0);

            dataBlock.Add(Chars.Encode());

            // Convert Descs field to an Byte array with alignment.
            while (dataBlock.Count % 2 != 0)
                dataBlock.Add(0);

            dataBlock.Add(Descs);

            // Add padding at the end with Alignment 
            while (dataBlock.Count % Alignment != 0)
                dataBlock.Add(0);

            // The trailing loop has made the block length a multiple of Alignment, so the next
            // content in TipcEnableReq starts from an aligned count.
            return dataBlock;
        }
    }
    /// <summary>
    /// Provides methods to create an <c>TipcEnableReq</c> structure.
    /// </summary>
    public class TipcEnableReq : IEncodable
    {
        /// <summary>
        /// Gets the connection type indicator.
        /// </summary>
        public byte ConType { get; private set; }

        /// <summary>  
        /// Gets the current time service handles and characteristic values which had been discovered in a peer device.
        /// </summary>
        public TipcCtsContent Cts { get; private set; }

        /// <summary>
        /// Gets the next DST change service handles and characteristic values which had been discovered in a peer device.
        /// </summary>
        public TipcNdcsContent Ndcs { get; private set; }

        /// <summary>
        /// Gets the reference time update service handles and characteristic values which had been discovered in a peer device.
        /// </summary>
        public TipcRtusContent Rtus { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TipcEnableReq"/> class by using the specified field data.
        /// </summary>
        /// <param name="conType">The connection type indicator.</param>
        /// <param name="cts">The current time service handles and characteristic values.</param>
        /// <param name="ndcs">The next DST change service handles and characteristic values.</param>
        /// <param name="rtus">The reference time update service handles and characteristic values.</param>
        public TipcEnableReq(byte conType, TipcCtsContent cts, TipcNdcsContent ndcs, TipcRtusContent rtus)
        {
            // All three contents are kept by reference and must be non-null when Encode runs.
            ConType = conType;
            Cts = cts;
            Ndcs = ndcs;
            Rtus = rtus;
        }

        /// <summary>
        /// Encodes the <c>TipcEnableReq</c> structure into an array of bytes.
        /// </summary>
        /// <returns>The encoded data block.</returns>
        /// <remarks>Reference designation for the <c>TIPC_ENABLE_REQ</c> structure is 16.134.</remarks>
        public DataBlock Encode()
        {
            // ConType is at 0. TipcCtsContent.Alignment is at least 2, so at least one zero byte
            // precedes Cts; with alignment 2, Cts starts at offset 2.
            DataBlock dataBlock = new DataBlock();
            // Convert ConType field to an Byte array with alignment.
            while (dataBlock.Count % 1 != 0)
                dataBlock.Add(0);

            dataBlock.Add(ConType);

            // Convert Cts field to an Byte array with alignment.
            while (dataBlock.Count % TipcCtsContent.Alignment != 0)
                dataBlock.Add(0);

            dataBlock.Add(Cts.Encode());

            // Convert Ndcs field to an Byte array with alignment.
            while (dataBlock.Count % TipcNdcsContent.Alignment != 0)
                dataBlock.Add(0);

            dataBlock.Add(Ndcs.Encode());

            // Convert Rtus field to an Byte array with alignment.
            while (dataBlock.Count % TipcRtusContent.Alignment != 0)
                dataBlock.Add(0);

            dataBlock.Add(Rtus.Encode());
            // No trailing padding is added, so the block ends exactly where Rtus.Encode ends.
            return dataBlock;
        }
    }
    /// <summary>
    /// Provides methods to create an <c>TipcEnableRsp</c> structure.
    /// </summary>
    public class TipcEnableRsp
    {
        /// <summary>
        /// Gets the status code.
        /// </summary>
        public byte Status { get; private set; }

        /// <summary>  
        /// Gets the current time service handles and characteristic values which had been discovered in a peer device.
        /// If status is equal to PRF_ERR_STOP_DISC_CHAR_MISSING, code or handle value is missing.
        /// </summary>
        public TipcCtsContent Cts { get; private set; }

        /// <summary>
        /// Gets the next DST change service handles and characteristic values which had been discovered in a peer device.
        /// If status is equal to PRF_ERR_STOP_DISC_CHAR_MISSING, code or handle value is missing.
        /// </summary>
        public TipcNdcsContent Ndcs { get; private set; }

        /// <summary>
        /// Gets the reference time update service handles and characteristic values which had been discovered in a peer device.
        /// If status is equal to PRF_ERR_STOP_DISC_CHAR_MISSING, code or handle value is missing.
        /// </summary>
        public TipcRtusContent Rtus { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TipcEnableRsp"/> class by parsing a specified array of bytes containing an <c>TIPC_ENABLE_RSP</c> structure.
        /// </summary>
        /// <param name="data">The data bytes of the <c>TIPC_ENABLE_RSP</c> structure.</param>
        /// <param name="offset">The offset in the specified buffer at which the parsing begins. The offset is updated to the position of the first byte after <c>TIPC_ENABLE_RSP</c> structure parsed.</param>
        /// <remarks>Reference designation for the <c>TIPC_ENABLE_RSP</c> structure is 16.137.</remarks>
        public TipcEnableRsp(Byte[] data, ref int offset)
        {
            // Status is at 0. Cts then starts at the next multiple of TipcCtsContent.Alignment,
            // which is at least 2, so offset 1 becomes 2 or more.
            Status = Utility.ReadUInt8(data, offset++);

            // Align on min 2-byte boundary.
            offset = ((offset + TipcCtsContent.Alignment - 1) / TipcCtsContent.Alignment) * TipcCtsContent.Alignment;
            Cts = new TipcCtsContent(data, ref offset);

            // Align on min 1-byte and max 2-byte boundary.
            offset = ((offset + TipcNdcsContent.Alignment - 1) / TipcNdcsContent.Alignment) * TipcNdcsContent.Alignment;
            // Ndcs starts at the current offset rounded up to TipcNdcsContent.Alignment. The
            // rounding uses the absolute buffer offset, so it matches Encode only when this
            // structure starts aligned.
            Ndcs = new TipcNdcsContent(data, ref offset);

            // Align on min 1-byte and max 2-byte boundary.
            offset = ((offset + TipcRtusContent.Alignment - 1) / TipcRtusContent.Alignment) * TipcRtusContent.Alignment;
            // Rtus likewise starts at the offset rounded up to TipcRtusContent.Alignment, and
            // offset ends wherever the Rtus parser leaves it.
            Rtus = new TipcRtusContent(data, ref offset);
        }
    }
}
