/*
 * Decodes indications, confirmations and responses received from the device, and encodes the
 * requests sent to it. Decoding constructors read fields in order from a byte array at a ref
 * offset, rounding the offset up to each field's alignment and leaving it just past the last fixed
 * field. Where a union follows, the offset stops at the union's start, because CppcValueTag,
 * CppsCtnlPtReqIndValue and CppsScCtnlPtCfmValue read all their members without moving it.
 * Requests build a DataBlock through Encode, padding with zero bytes to each field's alignment.
 * Three of them wrap a CppCpMeas or CppCpVector. The unions here follow the same scheme: a typed
 * constructor picks the one member that Encode writes.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{

//////////////////////////////////////////////////////
//    to  Program ( To cppc_ind  )
//////////////////////////////////////////////////////

////////////////////  1/17
#region Indication: cppc_value_ind
public class CppcValueInd
{
    // Attributes
    public byte AttCode { get; private set; }
    /// <summary>
    /// AttCode is the first byte, and Value starts at the next multiple of 4. From 0, AttCode is
    /// byte 0, bytes 1 to 3 are skipped, and the tag is read from 4, where the caller's offset
    /// stays.
    /// </summary>
    public CppcValueTag Value { get; private set; }
    // Constructor with a byte buffer as parameter
    public CppcValueInd(byte[] data, ref int offset)
    {
        // Unsigned8 parameter
        
        AttCode = Utility.ReadUInt8(data, offset++);
        
        // 4-byte alignment
        offset = ((offset + 4 - 1) / 4) * 4;

        // Union parameter
        Value = new CppcValueTag(data, ref offset);
    }

}
#endregion


////////////////////  2/17
#region Indication: cppc_value_meas_ind
public class CppcValueMeasInd
{
    // Attributes
    public byte AttCode { get; private set; }
    /// <summary>
    /// Same layout as CppcValueInd: one byte, a round-up to 4, then the tag read from there without
    /// advancing the offset.
    /// </summary>
    public CppcValueTag Value { get; private set; }
    // Constructor with a byte buffer as parameter
    public CppcValueMeasInd(byte[] data, ref int offset)
    {
        // Unsigned8 parameter
        
        AttCode = Utility.ReadUInt8(data, offset++);
        
        // 4-byte alignment
        offset = ((offset + 4 - 1) / 4) * 4;

        // Union parameter
        Value = new CppcValueTag(data, ref offset);
    }

}
#endregion


////////////////////  3/17
#region Indication: cpps_cfg_ntfind_ind
public class CppsCfgNtfindInd
{
    // Attributes
    public byte Conidx { get; private set; }
    /// <summary>
    /// Conidx and CharCode take two bytes, the offset is rounded up to even, and NtfCfg takes two
    /// more. From 0 the fields sit at 0, 1 and 2–3, ending at 4. From 1 they sit at 1, 2 and 4–5,
    /// ending at 6.
    /// </summary>
    public byte CharCode { get; private set; }
    public ushort NtfCfg { get; private set; }
    // Constructor with a byte buffer as parameter
    public CppsCfgNtfindInd(byte[] data, ref int offset)
    {
        // Unsigned8 parameter
        
        Conidx = Utility.ReadUInt8(data, offset++);
        
        // 1-byte alignment
        // Unsigned8 parameter
        CharCode = Utility.ReadUInt8(data, offset++);
        
        // 2-byte alignment
        offset = ((offset + 2 - 1) / 2) * 2;

        // Unsigned16 parameter Little Endian
        
        NtfCfg = Utility.ReadUInt16LittleEndian(data, offset);
        // The read takes the offset by value, so it is advanced here by the two bytes just read.
        offset = offset + 2;
    }

}
#endregion


////////////////////  4/17
#region Indication: cpps_ctnl_pt_reqind
public class CppsCtnlPtReqInd
{
    // Attributes
    public byte Conidx { get; private set; }
    public byte OpCode { get; private set; }
    /// <summary>
    /// Conidx and OpCode are single bytes, then the offset is rounded up to 4. From 0 the value
    /// union starts at 4, and the offset stays there after decoding.
    /// </summary>
    public CppsCtnlPtReqIndValue Value { get; private set; }
    // Constructor with a byte buffer as parameter
    public CppsCtnlPtReqInd(byte[] data, ref int offset)
    {
        // Unsigned8 parameter
        
        Conidx = Utility.ReadUInt8(data, offset++);
        
        // 1-byte alignment
        // Unsigned8 parameter
        OpCode = Utility.ReadUInt8(data, offset++);
        
        // 4-byte alignment
        offset = ((offset + 4 - 1) / 4) * 4;

        // Union parameter
        Value = new CppsCtnlPtReqIndValue(data, ref offset);
    }

}
#endregion


////////////////////  5/17
#region Indication: cpps_ctnl_pt_req_ind_value
public class CppsCtnlPtReqIndValue : IEncodable
{
    // Constant
    private const int ALGNMT = 4;
    
    // Structure alignment
    public static int Alignment { get { return ALGNMT; } }
    // Enum
    private enum UsedVariable
    {
        /// <summary>
        /// CumulVal has the enum value 0, so an instance decoded from bytes, whose usedVariable is
        /// never set, encodes CumulVal.
        /// </summary>
        CumulVal,
        SensorLoc,
        OtherUint16
    }
    // Used variable
    private UsedVariable usedVariable;
    // Attributes
    public uint CumulVal { get; private set; }
    /// <summary>
    /// Each typed constructor sets one member and zeroes the others.
    /// </summary>
    public byte SensorLoc { get; private set; }
    public ushort OtherUint16 { get; private set; }


    // Optional constructors
    public CppsCtnlPtReqIndValue(uint cumulVal)
    {
        // The static type picks the member: uint gives CumulVal, byte gives SensorLoc, ushort
        // gives OtherUint16.
        usedVariable = UsedVariable.CumulVal;
        
        CumulVal = cumulVal;
        
        SensorLoc = 0x00;
        
        OtherUint16 = 0x0000;
    }
    public CppsCtnlPtReqIndValue(byte sensorLoc)
    {
        usedVariable = UsedVariable.SensorLoc;
        
        SensorLoc = sensorLoc;
        
        CumulVal = 0x00000000;
        
        OtherUint16 = 0x0000;
    }
    public CppsCtnlPtReqIndValue(ushort otherUint16)
    {
        usedVariable = UsedVariable.OtherUint16;
        
        OtherUint16 = otherUint16;
        
        CumulVal = 0x00000000;
        
        SensorLoc = 0x00;
    }

    // Constructor with a byte buffer as parameter
    public CppsCtnlPtReqIndValue(byte[] data, ref int offset)
    {
        

        // 4-byte alignment
        try
        {
            // Each member is read from the same start in its own try with an empty catch, so a
            // read that throws leaves only that member at 0. CumulVal uses the offset rounded up
            // to 4, so 6 becomes 8.
            int alignedOffset = ((offset + 4 - 1) / 4) * 4;
            // Unsigned32 parameter Little Endian
            CumulVal = Utility.ReadUInt32LittleEndian(data, alignedOffset);
        } catch {}

        
        // Unsigned8 parameter
        try
        {
            
            // SensorLoc is the byte at the offset itself.
            SensorLoc = Utility.ReadUInt8(data, offset);
        } catch {}
        

        // 2-byte alignment
        try
        {
            // OtherUint16 is read at the offset rounded up to 2, so 7 becomes 8. The ref offset
            // itself is never changed.
            int alignedOffset = ((offset + 2 - 1) / 2) * 2;
            // Unsigned16 parameter Little Endian
            OtherUint16 = Utility.ReadUInt16LittleEndian(data, alignedOffset);
        } catch {}
    }

    // Method to encode
    public DataBlock Encode()
    {
        // Writes only the active member with no padding, leaving alignment to the containing
        // structure.
        DataBlock encodedData = new DataBlock();
        DataBlock variableData = new DataBlock();

        switch(usedVariable)
        {
            case UsedVariable.CumulVal:
                

                // 4-byte alignment
                variableData.Add(CumulVal);
                break;
            case UsedVariable.SensorLoc:
                
                // 1-byte alignment
                variableData.Add(SensorLoc);
                break;
            case UsedVariable.OtherUint16:
                

                // 2-byte alignment
                variableData.Add(OtherUint16);
                break;
        }
        
        encodedData.Add(variableData);
        return encodedData;
    }
}
#endregion


////////////////////  6/17
#region Indication: cpps_ctnl_pt_cfm
public class CppsCtnlPtCfm
{
    // Attributes
    public byte Conidx { get; private set; }
    public byte OpCode { get; private set; }
    public byte Status { get; private set; }
    /// <summary>
    /// Three single bytes come before the offset is rounded up to 4. From 0, Conidx, OpCode and
    /// Status take 0–2, byte 3 is skipped, and the value is read from 4, where the offset stays.
    /// </summary>
    public CppsScCtnlPtCfmValue Value { get; private set; }
    // Constructor with a byte buffer as parameter
    public CppsCtnlPtCfm(byte[] data, ref int offset)
    {
        // Unsigned8 parameter
        
        Conidx = Utility.ReadUInt8(data, offset++);
        
        // 1-byte alignment
        // Unsigned8 parameter
        OpCode = Utility.ReadUInt8(data, offset++);
        
        // 1-byte alignment
        // Unsigned8 parameter
        Status = Utility.ReadUInt8(data, offset++);
        
        // 4-byte alignment
        offset = ((offset + 4 - 1) / 4) * 4;

        // Union parameter
        Value = new CppsScCtnlPtCfmValue(data, ref offset);
    }

}
#endregion


////////////////////  7/17
#region Indication: cpps_cmp_evt
public class CppsCmpEvt : IEncodable
{
    // Attributes
    public byte Conidx { get; private set; }
    /// <summary>
    /// CppsCmpEvt can only be built from values and encoded; it has no constructor that reads
    /// bytes.
    /// </summary>
    public byte Operation { get; private set; }
    public byte Status { get; private set; }


    // Constructor
    public CppsCmpEvt(byte conidx, byte operation, byte status)
    {
        Conidx = conidx;
        Operation = operation;
        Status = status;
    }

    // Method to encode
    public DataBlock Encode()
    {
        // Every count is a multiple of 1, so none of the padding loops add bytes. The result is
        // Conidx, Operation and Status in order, with no trailing alignment.
        DataBlock encodedData = new DataBlock();
        

        // 1-byte alignment
        while(encodedData.Count % 1 != 0)
        {
            encodedData.Add((byte)0x00);
        }
        // Add parameter: Unsigned8
        encodedData.Add(Conidx);
        

        // 1-byte alignment
        while(encodedData.Count % 1 != 0)
        {
            encodedData.Add((byte)0x00);
        }
        // Add parameter: Unsigned8
        encodedData.Add(Operation);
        

        // 1-byte alignment
        while(encodedData.Count % 1 != 0)
        {
            encodedData.Add((byte)0x00);
        }
        // Add parameter: Unsigned8
        encodedData.Add(Status);
        return encodedData;
    }
}
#endregion


////////////////////  8/17
#region Indication: cpps_cscp_vector_cfg_cfm
public class CppsVectorCfgCfm
{
    // Attributes
    public byte Conidx { get; private set; }
    public byte CharCode { get; private set; }
    /// <summary>
    /// Same layout as CppsCfgNtfindInd: two bytes, a round-up to even, then a 16-bit NtfCfg.
    /// </summary>
    public ushort NtfCfg { get; private set; }
    // Constructor with a byte buffer as parameter
    public CppsVectorCfgCfm(byte[] data, ref int offset)
    {
        // Unsigned8 parameter
        
        Conidx = Utility.ReadUInt8(data, offset++);
        
        // 1-byte alignment
        // Unsigned8 parameter
        CharCode = Utility.ReadUInt8(data, offset++);
        
        // 2-byte alignment
        offset = ((offset + 2 - 1) / 2) * 2;

        // Unsigned16 parameter Little Endian
        
        NtfCfg = Utility.ReadUInt16LittleEndian(data, offset);
        // Leaves the offset just past NtfCfg, at 4 for a start of 0.
        offset = offset + 2;
    }

}
#endregion


////////////////////  9/17
#region Indication: cpps_cscp_vector_cfg_reqind
public class CppsVectorCfgReqInd
{
    // Attributes
    public byte Conidx { get; private set; }
    public byte CharCode { get; private set; }
    /// <summary>
    /// Decodes the same four-byte layout as CppsVectorCfgCfm.
    /// </summary>
    public ushort NtfCfg { get; private set; }
    // Constructor with a byte buffer as parameter
    public CppsVectorCfgReqInd(byte[] data, ref int offset)
    {
        // Unsigned8 parameter
        
        Conidx = Utility.ReadUInt8(data, offset++);
        
        // 1-byte alignment
        // Unsigned8 parameter
        CharCode = Utility.ReadUInt8(data, offset++);
        
        // 2-byte alignment
        offset = ((offset + 2 - 1) / 2) * 2;

        // Unsigned16 parameter Little Endian
        
        NtfCfg = Utility.ReadUInt16LittleEndian(data, offset);
        // The offset is moved past the two NtfCfg bytes, since the read call takes it by value.
        offset = offset + 2;
    }

}
#endregion


////////////////////  10/17
#region Structure: cpps_scctnlptcfmvalue
public class CppsScCtnlPtCfmValue : IEncodable
{
    // Constant
    private const int ALGNMT = 4;
    
    // Structure alignment
    public static int Alignment { get { return ALGNMT; } }
    // Enum
    private enum UsedVariable
    {
        /// <summary>
        /// OtherUint32 has the enum value 0, so it is the active member after the decoding
        /// constructor, which never sets usedVariable.
        /// </summary>
        OtherUint32,
        OtherUint16,
        OffsetComp,
        OtherUint8,
        FactoryCalibration
    }
    // Used variable
    private UsedVariable usedVariable;
    // Attributes
    public uint OtherUint32 { get; private set; }
    public ushort OtherUint16 { get; private set; }
    public short OffsetComp { get; private set; }
    public byte OtherUint8 { get; private set; }
    /// <summary>
    /// FactoryCalibration is null unless its own constructor set it or decoding from bytes
    /// succeeded.
    /// </summary>
    public PrfDateTime FactoryCalibration { get; private set; }


    // Optional constructors
    public CppsScCtnlPtCfmValue(uint otherUint32)
    {
        // The static type chooses among five members; ushort and short need explicit casts to tell
        // OtherUint16 from OffsetComp.
        usedVariable = UsedVariable.OtherUint32;
        
        OtherUint32 = otherUint32;
        
        OtherUint16 = 0x0000;
        
        OffsetComp = 0x0000;
        
        OtherUint8 = 0x00;
        
        FactoryCalibration = null;
    }
    public CppsScCtnlPtCfmValue(ushort otherUint16)
    {
        usedVariable = UsedVariable.OtherUint16;
        
        OtherUint16 = otherUint16;
        
        OtherUint32 = 0x00000000;
        
        OffsetComp = 0x0000;
        
        OtherUint8 = 0x00;
        
        FactoryCalibration = null;
    }
    public CppsScCtnlPtCfmValue(short offsetComp)
    {
        usedVariable = UsedVariable.OffsetComp;
        
        OffsetComp = offsetComp;
        
        OtherUint32 = 0x00000000;
        
        OtherUint16 = 0x0000;
        
        OtherUint8 = 0x00;
        
        FactoryCalibration = null;
    }
    public CppsScCtnlPtCfmValue(byte otherUint8)
    {
        usedVariable = UsedVariable.OtherUint8;
        
        OtherUint8 = otherUint8;
        
        OtherUint32 = 0x00000000;
        
        OtherUint16 = 0x0000;
        
        OffsetComp = 0x0000;
        
        FactoryCalibration = null;
    }
    /// <summary>
    /// factoryCalibration must be non-null for Encode, which calls its Encode method.
    /// </summary>
    public CppsScCtnlPtCfmValue(PrfDateTime factoryCalibration)
    {
        usedVariable = UsedVariable.FactoryCalibration;
        
        FactoryCalibration = factoryCalibration;
        
        OtherUint32 = 0x00000000;
        
        OtherUint16 = 0x0000;
        
        OffsetComp = 0x0000;
        
        OtherUint8 = 0x00;
    }

    // Constructor with a byte buffer as parameter
    public CppsScCtnlPtCfmValue(byte[] data, ref int offset)
    {
        

        // 4-byte alignment
        try
        {
            // Every member is read from the same start, each in a try with an empty catch.
            // OtherUint32 uses the offset rounded up to 4, so 5 becomes 8.
            int alignedOffset = ((offset + 4 - 1) / 4) * 4;
            // Unsigned32 parameter Little Endian
            OtherUint32 = Utility.ReadUInt32LittleEndian(data, alignedOffset);
        } catch {}

        
        // 2-byte alignment
        try
        {
            // OtherUint16 and OffsetComp read the same two bytes at the offset rounded up to 2,
            // one unsigned and one signed.
            int alignedOffset = ((offset + 2 - 1) / 2) * 2;
            // Unsigned16 parameter Little Endian
            OtherUint16 = Utility.ReadUInt16LittleEndian(data, alignedOffset);
        } catch {}

        
        // 2-byte alignment
        try
        {
            int alignedOffset = ((offset + 2 - 1) / 2) * 2;
            // Signed16 parameter Little Endian
            OffsetComp = Utility.ReadInt16LittleEndian(data, alignedOffset);
        } catch {}

        
        // Unsigned8 parameter
        try
        {
            
            // OtherUint8 is the byte at the offset itself.
            OtherUint8 = Utility.ReadUInt8(data, offset);
        } catch {}

        
        // Object parameter
        try
        {
            // PrfDateTime advances a local copy, so the caller's offset is unchanged; a failure
            // leaves FactoryCalibration null.
            int objectOffset = offset;
            FactoryCalibration = new PrfDateTime(data, ref objectOffset);
        } catch {}
    }

    // Method to encode
    public DataBlock Encode()
    {
        // Writes only the active member with no padding. For FactoryCalibration, the PrfDateTime
        // encoding replaces variableData.
        DataBlock encodedData = new DataBlock();
        DataBlock variableData = new DataBlock();

        switch(usedVariable)
        {
            case UsedVariable.OtherUint32:
                

                // 4-byte alignment
                variableData.Add(OtherUint32);
                break;
            case UsedVariable.OtherUint16:
                

                // 2-byte alignment
                variableData.Add(OtherUint16);
                break;
            case UsedVariable.OffsetComp:
                

                // 2-byte alignment
                variableData.Add(OffsetComp);
                break;
            case UsedVariable.OtherUint8:
                
                // 1-byte alignment
                variableData.Add(OtherUint8);
                break;
            case UsedVariable.FactoryCalibration:
                
                // 1-byte alignment
                variableData = FactoryCalibration.Encode();
                break;
        }
        
        encodedData.Add(variableData);
        return encodedData;
    }
}
#endregion


////////////////////  11/17
#region Service Response: cpps_cmd_enablersp
public class CppsEnableRsp
{
    // Attributes
    public byte Conidx { get; private set; }
    /// <summary>
    /// Two single bytes with no alignment step, so the offset ends two past its start.
    /// </summary>
    public byte Status { get; private set; }
    // Constructor with a byte buffer as parameter
    public CppsEnableRsp(byte[] data, ref int offset)
    {
        // Unsigned8 parameter
        
        Conidx = Utility.ReadUInt8(data, offset++);
        
        // 1-byte alignment
        // Unsigned8 parameter
        Status = Utility.ReadUInt8(data, offset++);
    }

}
#endregion


////////////////////  12/17
#region Service Response: cpps_cmd_getadvdatarsp
public class CppsGetAdvDataRsp
{
    // Attributes
    public byte Status { get; private set; }
    public byte DataLen { get; private set; }
    /// <summary>
    /// AdvData starts at the offset after DataLen, rounded up to ByteArray.Alignment. DataLen is
    /// only stored and is not passed to the ByteArray constructor, which reads from the buffer on
    /// its own.
    /// </summary>
    public ByteArray AdvData { get; private set; }
    // Constructor with a byte buffer as parameter
    public CppsGetAdvDataRsp(byte[] data, ref int offset)
    {
        // Unsigned8 parameter
        
        Status = Utility.ReadUInt8(data, offset++);
        
        // 1-byte alignment
        // Unsigned8 parameter
        DataLen = Utility.ReadUInt8(data, offset++);
        
        // Array alignment
        offset = ((offset + ByteArray.Alignment - 1) / ByteArray.Alignment) * ByteArray.Alignment;

        // Array parameter
        AdvData = new ByteArray(data, ref offset);
    }

}
#endregion


////////////////////  13/17
#region Service Request: cpps_cmd_getadvdatareq
public class CppsGetAdvDataReq : IEncodable
{
    // Attributes
    public CppCpMeas Parameters { get; private set; }


    // Constructor
    public CppsGetAdvDataReq(CppCpMeas parameters)
    {
        // Parameters must be non-null when Encode runs, because Encode calls its Encode method.
        Parameters = parameters;
    }

    // Method to encode
    public DataBlock Encode()
    {
        DataBlock encodedData = new DataBlock();
        

        // Parameters alignment
        while(encodedData.Count % CppCpMeas.Alignment != 0)
        {
            // The block is still empty and 0 is a multiple of any nonzero alignment, so no zero
            // bytes come before the measurement's own encoding.
            encodedData.Add((byte)0x00);
        }
        // Add parameter: Parameters
        encodedData.Add(Parameters.Encode());
        return encodedData;
    }
}
#endregion


////////////////////  14/17
#region Service Response: cpps_cmd_ntfcpmeasrsp
public class CppsNtfCpMeasRsp
{
    // Attributes
    public byte Status { get; private set; }
    // Constructor with a byte buffer as parameter
    public CppsNtfCpMeasRsp(byte[] data, ref int offset)
    {
        // Unsigned8 parameter
        
        Status = Utility.ReadUInt8(data, offset++);
    }

}
#endregion


////////////////////  15/17
#region Service Request: cpps_cmd_ntfcpmeasreq
public class CppsNtfCpMeasReq : IEncodable
{
    // Attributes
    public CppCpMeas Parameters { get; private set; }


    // Constructor
    public CppsNtfCpMeasReq(CppCpMeas parameters)
    {
        // Parameters must be non-null when Encode runs.
        Parameters = parameters;
    }

    // Method to encode
    public DataBlock Encode()
    {
        DataBlock encodedData = new DataBlock();
        

        // Parameters alignment
        while(encodedData.Count % CppCpMeas.Alignment != 0)
        {
            // The block is empty here, so this loop adds nothing and the message is just the
            // measurement's encoding.
            encodedData.Add((byte)0x00);
        }
        // Add parameter: Parameters
        encodedData.Add(Parameters.Encode());
        return encodedData;
    }
}
#endregion


////////////////////  16/17
#region Service Response: cpps_cmd_vectorrsp
public class CppsNtfCpVectorRsp
{
    // Attributes
    public byte Status { get; private set; }
    // Constructor with a byte buffer as parameter
    public CppsNtfCpVectorRsp(byte[] data, ref int offset)
    {
        // Unsigned8 parameter
        
        Status = Utility.ReadUInt8(data, offset++);
    }

}
#endregion


////////////////////  17/17
#region Service Request: cpps_cmd_vectorreq
public class CppsNtfCpVectorReq : IEncodable
{
    // Attributes
    public CppCpVector Parameters { get; private set; }


    // Constructor
    public CppsNtfCpVectorReq(CppCpVector parameters)
    {
        // Parameters must be non-null when Encode runs.
        Parameters = parameters;
    }

    // Method to encode
    public DataBlock Encode()
    {
        DataBlock encodedData = new DataBlock();
        

        // Parameters alignment
        while(encodedData.Count % CppCpVector.Alignment != 0)
        {
            // CppCpVector.Alignment is 2 and the block is empty, so the message is exactly the
            // vector's own encoding.
            encodedData.Add((byte)0x00);
        }
        // Add parameter: Parameters
        encodedData.Add(Parameters.Encode());
        return encodedData;
    }
}
#endregion

}
