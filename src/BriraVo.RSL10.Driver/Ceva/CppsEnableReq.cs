/*
 * Builds the byte encodings of three outgoing commands: an enable request, a notification and
 * indication configuration command, and a read command. Each Encode starts from an empty DataBlock
 * and appends fields in order, adding a zero byte before a 16-bit field when the count is odd.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
//////////////////////////////////////////////////////
//    to  Program ( To cpps_cscpc_cmd_read  )
//////////////////////////////////////////////////////

////////////////////  1/3
#region Service Request: cpps_cmd_enablereq
public class CppsEnableReq : IEncodable
{
    // Attributes
    public byte Conidx { get; private set; }
    public ushort PrflNtfIndCfg { get; private set; }


    // Constructor
    public CppsEnableReq(byte conidx, ushort prflNtfIndCfg)
    {
        Conidx = conidx;
        PrflNtfIndCfg = prflNtfIndCfg;
    }

    // Method to encode
    public DataBlock Encode()
    {
        DataBlock encodedData = new DataBlock();
        

        // 1-byte alignment
        while(encodedData.Count % 1 != 0)
        {
            encodedData.Add((byte)0x00);
        }
        // Add parameter: Unsigned8
        encodedData.Add(Conidx);
        

        // 2-byte alignment
        while(encodedData.Count % 2 != 0)
        {
            // After the one-byte Conidx the count is 1, so one zero byte is added and
            // PrflNtfIndCfg starts at byte 2. No padding follows it.
            encodedData.Add((byte)0x00);
        }
        // Add parameter: Unsigned16
        encodedData.Add(PrflNtfIndCfg);
        return encodedData;
    }
}
#endregion


////////////////////  2/3
#region Structure: cppc_cfg_ntfind_cmd
public class CscpcCfgNtfindCmd : IEncodable
{
    // Attributes
    public byte Operation { get; private set; }
    public byte DescCode { get; private set; }
    public ushort NtfindCfg { get; private set; }


    // Constructor
    public CscpcCfgNtfindCmd(byte operation, byte descCode, ushort ntfindCfg)
    {
        Operation = operation;
        DescCode = descCode;
        NtfindCfg = ntfindCfg;
    }

    // Method to encode
    public DataBlock Encode()
    {
        DataBlock encodedData = new DataBlock();
        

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
        encodedData.Add(DescCode);
        

        // 2-byte alignment
        while(encodedData.Count % 2 != 0)
        {
            // Operation and DescCode already bring the count to 2, so NtfindCfg follows at byte 2
            // with no padding.
            encodedData.Add((byte)0x00);
        }
        // Add parameter: Unsigned16
        encodedData.Add(NtfindCfg);
        return encodedData;
    }
}
#endregion


////////////////////  3/3
#region Service Request: cpps_cmd_readcmd
public class CppsReadCmd : IEncodable
{
    // Attributes
    public byte Operation { get; private set; }
    public byte ReadCode { get; private set; }


    // Constructor
    public CppsReadCmd(byte operation, byte readCode)
    {
        Operation = operation;
        ReadCode = readCode;
    }

    // Method to encode
    public DataBlock Encode()
    {
        DataBlock encodedData = new DataBlock();
        

        // 1-byte alignment
        while(encodedData.Count % 1 != 0)
        {
            // The 1-byte loops add nothing, so CppsReadCmd encodes as two bytes, Operation then
            // ReadCode.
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
        encodedData.Add(ReadCode);
        return encodedData;
    }
}
#endregion

}
