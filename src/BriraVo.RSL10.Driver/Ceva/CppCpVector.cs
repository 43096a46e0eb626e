/*
 * Converts vector records and control-point request, response and value unions to and from the
 * byte layout exchanged with the device. Each structure can be built from field values, or decoded
 * from a byte array at a ref offset, and Encode writes it into a new DataBlock. Decoding rounds
 * the offset up to each field's alignment before reading the field, and Encode adds zero bytes
 * until the block's count meets that same alignment. The union classes record which member a typed
 * constructor set, and Encode writes only that member. Their decoding constructors read every
 * member from the same start and leave the caller's offset where it was. CppCtnlPtReq and
 * CppCtnlPtRsp put op-code bytes ahead of a 4-aligned union.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{

//////////////////////////////////////////////////////
//    to  Program ( To cppPpSensCpMeas  )
//////////////////////////////////////////////////////

////////////////////  1/6
#region Structure: cpp_cp_vector_val
public class CppCpVector : IEncodable
{
    // Constant
    private const int ALGNMT1 = 1;
    /// <summary>
    /// These four 2-byte alignments go with the four 16-bit fields, and ALGNMT1 goes with the two
    /// single bytes; Alignment takes the largest of all of them.
    /// </summary>
    private const int ALGNMT2 = 2;
    private const int ALGNMT3 = 2;
    private const int ALGNMT4 = 2;
    private const int ALGNMT5 = 2;

    
    // Structure alignment
    public static int Alignment { get { return Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(1, 1), ALGNMT1), ALGNMT2), ALGNMT3), ALGNMT4), ALGNMT5); } }
    // Attributes
    public byte Flags { get; private set; }
    /// <summary>
    /// Every property has a private setter, so a CppCpVector gets its values from one of its two
    /// constructors and keeps them.
    /// </summary>
    public byte Nb { get; private set; }
    public ushort CumulCrankRev { get; private set; }
    public ushort LastCrankEvtTime { get; private set; }
    public ushort FirstCrankMeasAngle { get; private set; }
    /// <summary>
    /// ForceTorqueMagnitude is the only signed field: it is read with ReadInt16LittleEndian and
    /// written through the short overload of Add.
    /// </summary>
    public short ForceTorqueMagnitude { get; private set; }


    // Constructor
    public CppCpVector(byte flags, byte nb, ushort cumulCrankRev, ushort lastCrankEvtTime, ushort firstCrankMeasAngle, short forceTorqueMagnitude)
    {
        // Stores the values as given, with no range checks.
        Flags = flags;
        Nb = nb;
        CumulCrankRev = cumulCrankRev;
        LastCrankEvtTime = lastCrankEvtTime;
        FirstCrankMeasAngle = firstCrankMeasAngle;
        ForceTorqueMagnitude = forceTorqueMagnitude;
    }

    // Constructor with a byte buffer as parameter
    public CppCpVector(byte[] data, ref int offset)
    {
        // Unsigned8 parameter
        
        Flags = Utility.ReadUInt8(data, offset++);
        
        // 1-byte alignment
        // Unsigned8 parameter
        Nb = Utility.ReadUInt8(data, offset++);
        
        // 2-byte alignment
        offset = ((offset + 2 - 1) / 2) * 2;

        // Unsigned16 parameter Little Endian
        
        CumulCrankRev = Utility.ReadUInt16LittleEndian(data, offset);
        // From an even start o, Flags and Nb take o and o+1, the round-up leaves o+2 unchanged,
        // and CumulCrankRev takes o+2..o+3. The offset is advanced here because the read call
        // takes it by value. Padding depends on the position in the whole array, not on where the
        // structure starts. From an odd start such as 5, Flags and Nb take 5 and 6, then 7 rounds
        // up to 8.
        offset = offset + 2;
        
        // 2-byte alignment
        offset = ((offset + 2 - 1) / 2) * 2;

        // Unsigned16 parameter Little Endian
        
        LastCrankEvtTime = Utility.ReadUInt16LittleEndian(data, offset);
        // Each 16-bit read ends on an even offset, so once the first round-up has run, this one
        // and the later ones change nothing; LastCrankEvtTime takes o+4..o+5.
        offset = offset + 2;
        
        // 2-byte alignment
        offset = ((offset + 2 - 1) / 2) * 2;

        // Unsigned16 parameter Little Endian
        
        FirstCrankMeasAngle = Utility.ReadUInt16LittleEndian(data, offset);
        // FirstCrankMeasAngle takes o+6..o+7.
        offset = offset + 2;
        
        // 2-byte alignment
        offset = ((offset + 2 - 1) / 2) * 2;

        // Signed16 parameter Little Endian
        
        ForceTorqueMagnitude = Utility.ReadInt16LittleEndian(data, offset);
        // The caller's offset ends at o+10, right after ForceTorqueMagnitude (o+8..o+9). Ten bytes
        // is already a multiple of Alignment (2), so no trailing padding is skipped. This
        // constructor has no try blocks, so any exception from the Utility reads passes to the
        // caller.
        offset = offset + 2;
    }

    // Method to encode
    public DataBlock Encode()
    {
        // Encoding starts from an empty block, so every padding check counts from this structure's
        // first byte, not from where it will later sit in a larger message.
        DataBlock encodedData = new DataBlock();
        

        // 1-byte alignment
        while(encodedData.Count % 1 != 0)
        {
            // Any count is a multiple of 1, so the 1-byte alignment loops in this method add no
            // bytes.
            encodedData.Add((byte)0x00);
        }
        // Add parameter: Unsigned8
        encodedData.Add(Flags);
        
        // 1-byte alignment
        while(encodedData.Count % 1 != 0)
        {
            encodedData.Add((byte)0x00);
        }
        // Add parameter: Unsigned8
        encodedData.Add(Nb);
        

        // 2-byte alignment
        while(encodedData.Count % 2 != 0)
        {
            // After the two single bytes the count is even, so no zero byte goes before
            // CumulCrankRev.
            encodedData.Add((byte)0x00);
        }
        // Add parameter: Unsigned16
        encodedData.Add(CumulCrankRev);
        

        // 2-byte alignment
        while(encodedData.Count % 2 != 0)
        {
            // Each earlier 16-bit field leaves the count even, so this loop and the next two find
            // nothing to pad.
            encodedData.Add((byte)0x00);
        }
        // Add parameter: Unsigned16
        encodedData.Add(LastCrankEvtTime);
        

        // 2-byte alignment
        while(encodedData.Count % 2 != 0)
        {
            encodedData.Add((byte)0x00);
        }
        // Add parameter: Unsigned16
        encodedData.Add(FirstCrankMeasAngle);
        

        // 2-byte alignment
        while(encodedData.Count % 2 != 0)
        {
            // ForceTorqueMagnitude uses the signed overload of Add, to match the signed read in
            // the decoding constructor.
            encodedData.Add((byte)0x00);
        }
        // Add parameter: Signed16
        encodedData.Add(ForceTorqueMagnitude);
        
        // Align structure
        while(encodedData.Count % Alignment != 0)
        {
            // Alignment is the largest of 1 and ALGNMT1 to ALGNMT5, which is 2, so the block is
            // padded to an even length before it is returned.
            encodedData.Add((byte)0x00);
        }
        // Each call returns a new block and does not change the object, so repeated calls give the
        // same bytes.
        return encodedData;
    }
}
#endregion


////////////////////  2/6
#region Structure: cpp_ctnl_pt_req
public class CppCtnlPtReq : IEncodable
{
    // Structure alignment
    public static int Alignment { get { return Math.Max(Math.Max(1, 1), CppCtnlPtReqVal.Alignment); } }
    // Attributes
    public byte OpCode { get; private set; }
    /// <summary>
    /// Value must be non-null when Encode runs, because Encode calls Value.Encode. After decoding,
    /// the caller's offset rests at the union's start, since the union's decoding constructor never
    /// moves it. For example, from offset 0, OpCode is byte 0 and the offset rounds 1 up to 4.
    /// </summary>
    public CppCtnlPtReqVal Value { get; private set; }


    // Constructor
    public CppCtnlPtReq(byte opCode, CppCtnlPtReqVal value)
    {
        // Nothing ties OpCode to the member chosen inside value; the two are set independently.
        OpCode = opCode;
        Value = value;
    }

    // Constructor with a byte buffer as parameter
    public CppCtnlPtReq(byte[] data, ref int offset)
    {
        // Unsigned8 parameter
        
        OpCode = Utility.ReadUInt8(data, offset++);
        
        // 4-byte alignment
        offset = ((offset + 4 - 1) / 4) * 4;

        // Union parameter
        Value = new CppCtnlPtReqVal(data, ref offset);
    }

    // Method to encode
    public DataBlock Encode()
    {
        // The layout is OpCode at byte 0, zero padding up to byte 4, then the union's bytes, then
        // zero padding until the total is a multiple of Alignment.
        DataBlock encodedData = new DataBlock();
        

        // 1-byte alignment
        while(encodedData.Count % 1 != 0)
        {
            encodedData.Add((byte)0x00);
        }
        // Add parameter: Unsigned8
        encodedData.Add(OpCode);
        

        // 4-byte alignment
        while(encodedData.Count % 4 != 0)
        {
            // After the one-byte OpCode the count is 1, so zero bytes are added at counts 1, 2 and
            // 3, and the union starts at byte 4.
            encodedData.Add((byte)0x00);
        }
        // Add parameter: value
        encodedData.Add(Value.Encode());
        
        // Align structure
        while(encodedData.Count % Alignment != 0)
        {
            // Alignment is the larger of 1 and CppCtnlPtReqVal.Alignment, which is 4. For example,
            // a one-byte SensorLoc member leaves the count at 5, and three zero bytes bring it to
            // 8.
            encodedData.Add((byte)0x00);
        }
        return encodedData;
    }
}
#endregion


////////////////////  3/6
#region Structure: cpp_ctnl_pt_req_val
public class CppCtnlPtReqVal : IEncodable
{
    // Constant
    private const int ALGNMT = 4;
    
    // Structure alignment
    public static int Alignment { get { return ALGNMT; } }
    // Enum
    private enum UsedVariable
    {
        /// <summary>
        /// CumulVal has the enum value 0. The decoding constructor never assigns usedVariable, so a
        /// decoded instance keeps CumulVal as its active member.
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
    /// An instance has one active member; each typed constructor sets it and zeroes the other two.
    /// </summary>
    public byte SensorLoc { get; private set; }
    public ushort OtherUint16 { get; private set; }


    // Optional constructors
    public CppCtnlPtReqVal(uint cumulVal)
    {
        // The argument's static type picks the overload: uint, byte or ushort. For example, new
        // CppCtnlPtReqVal((ushort)5) selects OtherUint16.
        usedVariable = UsedVariable.CumulVal;
        
        CumulVal = cumulVal;
        
        SensorLoc = 0x00;
        
        OtherUint16 = 0x0000;
    }
    public CppCtnlPtReqVal(byte sensorLoc)
    {
        usedVariable = UsedVariable.SensorLoc;
        
        SensorLoc = sensorLoc;
        
        CumulVal = 0x00000000;
        
        OtherUint16 = 0x0000;
    }
    public CppCtnlPtReqVal(ushort otherUint16)
    {
        usedVariable = UsedVariable.OtherUint16;
        
        OtherUint16 = otherUint16;
        
        CumulVal = 0x00000000;
        
        SensorLoc = 0x00;
    }

    // Constructor with a byte buffer as parameter
    public CppCtnlPtReqVal(byte[] data, ref int offset)
    {
        

        // 4-byte alignment
        try
        {
            // Each member is decoded from the same start in its own try block with an empty catch.
            // A read that throws, such as one past the end of a short array, leaves only that
            // member at 0. CumulVal is read at the offset rounded up to 4: a start of 6 reads from
            // 8, and a start of 8 reads from 8.
            int alignedOffset = ((offset + 4 - 1) / 4) * 4;
            // Unsigned32 parameter Little Endian
            CumulVal = Utility.ReadUInt32LittleEndian(data, alignedOffset);
        } catch {}

        
        // Unsigned8 parameter
        try
        {
            
            // SensorLoc is the byte at the offset itself, with no rounding.
            SensorLoc = Utility.ReadUInt8(data, offset);
        } catch {}
        

        // 2-byte alignment
        try
        {
            // OtherUint16 is read at the offset rounded up to 2, so 5 becomes 6. The ref offset is
            // never changed here.
            int alignedOffset = ((offset + 2 - 1) / 2) * 2;
            // Unsigned16 parameter Little Endian
            OtherUint16 = Utility.ReadUInt16LittleEndian(data, alignedOffset);
        } catch {}
    }

    // Method to encode
    public DataBlock Encode()
    {
        // Encode writes only the active member, with no padding before or after it; the enclosing
        // structure pads to its own alignment.
        DataBlock encodedData = new DataBlock();
        DataBlock variableData = new DataBlock();

        // For an instance built from bytes, usedVariable is CumulVal, so the CumulVal value is
        // written.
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
        
        // An enum value outside the three cases would leave variableData empty, so an empty block
        // would be returned.
        encodedData.Add(variableData);
        return encodedData;
    }
}
#endregion


////////////////////  4/6
#region Structure: cpp_ctnl_pt_rsp
public class CppCtnlPtRsp : IEncodable
{
    // Structure alignment
    public static int Alignment { get { return Math.Max(Math.Max(Math.Max(1, 1), 1), CppCtnlPtRspVal.Alignment); } }
    // Attributes
    public byte ReqOpCode { get; private set; }
    public byte RespValue { get; private set; }
    /// <summary>
    /// Decoding puts ReqOpCode and RespValue at o and o+1, then rounds the offset up to a multiple
    /// of 4. From 0, offset 2 becomes 4. The union constructor does not advance the offset, so the
    /// caller's offset is left at the union's start.
    /// </summary>
    public CppCtnlPtRspVal Value { get; private set; }


    // Constructor
    public CppCtnlPtRsp(byte reqOpCode, byte respValue, CppCtnlPtRspVal value)
    {
        // Value must be non-null when Encode runs.
        ReqOpCode = reqOpCode;
        RespValue = respValue;
        Value = value;
    }

    // Constructor with a byte buffer as parameter
    public CppCtnlPtRsp(byte[] data, ref int offset)
    {
        // Unsigned8 parameter
        
        ReqOpCode = Utility.ReadUInt8(data, offset++);
        
        // 1-byte alignment
        // Unsigned8 parameter
        RespValue = Utility.ReadUInt8(data, offset++);
        
        // 4-byte alignment
        offset = ((offset + 4 - 1) / 4) * 4;

        // Union parameter
        Value = new CppCtnlPtRspVal(data, ref offset);
    }

    // Method to encode
    public DataBlock Encode()
    {
        // The layout from an empty block is ReqOpCode, RespValue, two zero bytes to reach 4, the
        // union's bytes, then padding to Alignment.
        DataBlock encodedData = new DataBlock();
        

        // 1-byte alignment
        while(encodedData.Count % 1 != 0)
        {
            encodedData.Add((byte)0x00);
        }
        // Add parameter: Unsigned8
        encodedData.Add(ReqOpCode);
        

        // 1-byte alignment
        while(encodedData.Count % 1 != 0)
        {
            encodedData.Add((byte)0x00);
        }
        // Add parameter: Unsigned8
        encodedData.Add(RespValue);
        

        // 4-byte alignment
        while(encodedData.Count % 4 != 0)
        {
            // The count is 2 here, so two zero bytes bring it to 4. This matches the decoder's
            // round-up when the structure starts at a multiple of 4.
            encodedData.Add((byte)0x00);
        }
        // Add parameter: value
        encodedData.Add(Value.Encode());
        
        // Align structure
        while(encodedData.Count % Alignment != 0)
        {
            // Alignment is 4, the larger of 1 and CppCtnlPtRspVal.Alignment. A 2-byte member
            // leaves the count at 6 and gets two zero bytes; a 4-byte member leaves it at 8 and
            // gets none.
            encodedData.Add((byte)0x00);
        }
        return encodedData;
    }
}
#endregion


////////////////////  5/6
#region Structure: cpp_ctnl_pt_rsp_val
public class CppCtnlPtRspVal : IEncodable
{
    // Constant
    private const int ALGNMT = 4;
    
    // Structure alignment
    public static int Alignment { get { return ALGNMT; } }
    // Enum
    private enum UsedVariable
    {
        /// <summary>
        /// SuppLoc has the enum value 0, so it stays the active member of an instance built by the
        /// decoding constructor, which never sets usedVariable.
        /// </summary>
        SuppLoc,
        OtherUint16,
        OffsetComp,
        SamplingRate,
        FactoryCalibration
    }
    // Used variable
    private UsedVariable usedVariable;
    // Attributes
    public uint SuppLoc { get; private set; }
    public ushort OtherUint16 { get; private set; }
    public short OffsetComp { get; private set; }
    public byte SamplingRate { get; private set; }
    /// <summary>
    /// FactoryCalibration is the only reference member, and each typed constructor except its own
    /// sets it to null.
    /// </summary>
    public PrfDateTime FactoryCalibration { get; private set; }


    // Optional constructors
    public CppCtnlPtRspVal(uint suppLoc)
    {
        // The static type chooses the member: uint, ushort, short, byte or PrfDateTime. ushort and
        // short differ only in sign, so a cast decides between OtherUint16 and OffsetComp.
        usedVariable = UsedVariable.SuppLoc;
        
        SuppLoc = suppLoc;
        
        OtherUint16 = 0x0000;
        
        OffsetComp = 0x0000;
        
        SamplingRate = 0x00;
        
        FactoryCalibration = null;
    }
    public CppCtnlPtRspVal(ushort otherUint16)
    {
        usedVariable = UsedVariable.OtherUint16;
        
        OtherUint16 = otherUint16;
        
        SuppLoc = 0x00000000;
        
        OffsetComp = 0x0000;
        
        SamplingRate = 0x00;
        
        FactoryCalibration = null;
    }
    public CppCtnlPtRspVal(short offsetComp)
    {
        usedVariable = UsedVariable.OffsetComp;
        
        OffsetComp = offsetComp;
        
        SuppLoc = 0x00000000;
        
        OtherUint16 = 0x0000;
        
        SamplingRate = 0x00;
        
        FactoryCalibration = null;
    }
    public CppCtnlPtRspVal(byte samplingRate)
    {
        usedVariable = UsedVariable.SamplingRate;
        
        SamplingRate = samplingRate;
        
        SuppLoc = 0x00000000;
        
        OtherUint16 = 0x0000;
        
        OffsetComp = 0x0000;
        
        FactoryCalibration = null;
    }
    /// <summary>
    /// factoryCalibration must be non-null for Encode to succeed, since Encode calls its Encode
    /// method.
    /// </summary>
    public CppCtnlPtRspVal(PrfDateTime factoryCalibration)
    {
        usedVariable = UsedVariable.FactoryCalibration;
        
        FactoryCalibration = factoryCalibration;
        
        SuppLoc = 0x00000000;
        
        OtherUint16 = 0x0000;
        
        OffsetComp = 0x0000;
        
        SamplingRate = 0x00;
    }

    // Constructor with a byte buffer as parameter
    public CppCtnlPtRspVal(byte[] data, ref int offset)
    {
        

        // 4-byte alignment
        try
        {
            // Every member is read from the same start, each inside a try with an empty catch, so
            // a read that fails leaves only that member at its default. SuppLoc is read at the
            // offset rounded up to 4.
            int alignedOffset = ((offset + 4 - 1) / 4) * 4;
            // Unsigned32 parameter Little Endian
            SuppLoc = Utility.ReadUInt32LittleEndian(data, alignedOffset);
        } catch {}

        
        // 2-byte alignment
        try
        {
            // OtherUint16 and OffsetComp read the same two bytes at the offset rounded up to 2,
            // one unsigned and one signed; the bytes FF FF give 65535 and -1.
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
            
            // SamplingRate is the byte at the offset itself.
            SamplingRate = Utility.ReadUInt8(data, offset);
        } catch {}

        
        // Object parameter
        try
        {
            // PrfDateTime advances a local copy, so the caller's offset stays at the union's
            // start; if decoding throws, FactoryCalibration stays null.
            int objectOffset = offset;
            FactoryCalibration = new PrfDateTime(data, ref objectOffset);
        } catch {}
    }

    // Method to encode
    public DataBlock Encode()
    {
        // Only the active member is encoded. In the FactoryCalibration case, the block from
        // PrfDateTime.Encode replaces variableData instead of being added to it.
        DataBlock encodedData = new DataBlock();
        DataBlock variableData = new DataBlock();

        switch(usedVariable)
        {
            case UsedVariable.SuppLoc:
                

                // 4-byte alignment
                variableData.Add(SuppLoc);
                break;
            case UsedVariable.OtherUint16:
                

                // 2-byte alignment
                variableData.Add(OtherUint16);
                break;
            case UsedVariable.OffsetComp:
                

                // 2-byte alignment
                variableData.Add(OffsetComp);
                break;
            case UsedVariable.SamplingRate:
                
                // 1-byte alignment
                variableData.Add(SamplingRate);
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


////////////////////  6/6
#region Structure: cppc_value_tag
public class CppcValueTag : IEncodable
{
    // Constant
    private const int ALGNMT = 4;
    
    // Structure alignment
    public static int Alignment { get { return ALGNMT; } }
    // Enum
    private enum UsedVariable
    {
        /// <summary>
        /// SensorFeat has the enum value 0, so it is the active member after decoding from bytes.
        /// </summary>
        SensorFeat,
        CpMeas,
        CpVector,
        NtfCfg,
        SensorLoc
    }
    // Used variable
    private UsedVariable usedVariable;
    // Attributes
    public uint SensorFeat { get; private set; }
    /// <summary>
    /// CpMeas and CpVector are references and are null unless their own constructor set them.
    /// </summary>
    public CppCpMeas CpMeas { get; private set; }
    public CppCpVector CpVector { get; private set; }
    public ushort NtfCfg { get; private set; }
    public byte SensorLoc { get; private set; }


    // Optional constructors
    public CppcValueTag(uint sensorFeat)
    {
        // The static type picks the overload: uint, CppCpMeas, CppCpVector, ushort or byte. A null
        // CppCpMeas or CppCpVector still selects that member, and Encode needs it non-null.
        usedVariable = UsedVariable.SensorFeat;
        
        SensorFeat = sensorFeat;
        
        CpMeas = null;
        
        CpVector = null;
        
        NtfCfg = 0x0000;
        
        SensorLoc = 0x00;
    }
    public CppcValueTag(CppCpMeas cpMeas)
    {
        usedVariable = UsedVariable.CpMeas;
        
        CpMeas = cpMeas;
        
        SensorFeat = 0x00000000;
        
        CpVector = null;
        
        NtfCfg = 0x0000;
        
        SensorLoc = 0x00;
    }
    public CppcValueTag(CppCpVector cpVector)
    {
        usedVariable = UsedVariable.CpVector;
        
        CpVector = cpVector;
        
        SensorFeat = 0x00000000;
        
        CpMeas = null;
        
        NtfCfg = 0x0000;
        
        SensorLoc = 0x00;
    }
    public CppcValueTag(ushort ntfCfg)
    {
        usedVariable = UsedVariable.NtfCfg;
        
        NtfCfg = ntfCfg;
        
        SensorFeat = 0x00000000;
        
        CpMeas = null;
        
        CpVector = null;
        
        SensorLoc = 0x00;
    }
    public CppcValueTag(byte sensorLoc)
    {
        usedVariable = UsedVariable.SensorLoc;
        
        SensorLoc = sensorLoc;
        
        SensorFeat = 0x00000000;
        
        CpMeas = null;
        
        CpVector = null;
        
        NtfCfg = 0x0000;
    }

    // Constructor with a byte buffer as parameter
    public CppcValueTag(byte[] data, ref int offset)
    {
        

        // 4-byte alignment
        try
        {
            // SensorFeat is read at the offset rounded up to 4. If the read throws, the empty
            // catch leaves it at 0.
            int alignedOffset = ((offset + 4 - 1) / 4) * 4;
            // Unsigned32 parameter Little Endian
            SensorFeat = Utility.ReadUInt32LittleEndian(data, alignedOffset);
        } catch {}

        
        // Object parameter
        try
        {
            // CpMeas and CpVector both decode from the same start through local offset copies, so
            // neither moves the caller's offset; a nested read that throws leaves that member
            // null.
            int objectOffset = offset;
            CpMeas = new CppCpMeas(data, ref objectOffset);
        } catch {}

        
        // Object parameter
        try
        {
            int objectOffset = offset;
            CpVector = new CppCpVector(data, ref objectOffset);
        } catch {}

        
        // 2-byte alignment
        try
        {
            // NtfCfg is read at the offset rounded up to 2, and SensorLoc below at the offset
            // itself.
            int alignedOffset = ((offset + 2 - 1) / 2) * 2;
            // Unsigned16 parameter Little Endian
            NtfCfg = Utility.ReadUInt16LittleEndian(data, alignedOffset);
        } catch {}

        
        // Unsigned8 parameter
        try
        {
            
            SensorLoc = Utility.ReadUInt8(data, offset);
        } catch {}
    }

    // Method to encode
    public DataBlock Encode()
    {
        // Encode writes only the active member, with no union-level padding. For CpMeas and
        // CpVector, the nested Encode result, with its own padding, becomes the whole member.
        DataBlock encodedData = new DataBlock();
        DataBlock variableData = new DataBlock();

        switch(usedVariable)
        {
            case UsedVariable.SensorFeat:
                

                // 4-byte alignment
                variableData.Add(SensorFeat);
                break;
            case UsedVariable.CpMeas:
                
                // 1-byte alignment
                variableData = CpMeas.Encode();
                break;
            case UsedVariable.CpVector:
                
                // 1-byte alignment
                variableData = CpVector.Encode();
                break;
            case UsedVariable.NtfCfg:
                

                // 2-byte alignment
                variableData.Add(NtfCfg);
                break;
            case UsedVariable.SensorLoc:
                
                // 1-byte alignment
                variableData.Add(SensorLoc);
                break;
        }
        
        // If usedVariable matches no case, variableData stays empty and an empty block is
        // returned.
        encodedData.Add(variableData);
        return encodedData;
    }
}
#endregion

}
