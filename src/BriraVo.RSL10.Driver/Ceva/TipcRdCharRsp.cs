namespace BriraVo.RSL10.Driver.Ceva
{
  /// <summary>
  /// Current Time Service - Read Characteristic Requirements - Response
  /// </summary>
  public class TipcRdCharRsp
  {
    public byte OpCode
    {
      get;
      private set;
    }
    
    public byte Status
    {
      get;
      private set;
    }
    
    public TipcRdValueTag Value
    {
      get;
      private set;
    }
    
    /// <summary>
    /// opCode and status take two bytes, then offset is rounded up to 2 for the value tag. From
    /// offset 0 the tag starts at 2; from offset 1 it starts at 4.
    /// </summary>
    public TipcRdCharRsp(byte[] data, ref int offset)
    {
      // read opCode
      this.OpCode = Utility.ReadUInt8(data, offset++);
      // read status
      this.Status = Utility.ReadUInt8(data, offset++);
      // align
      offset = (offset + TipcRdValueTag.Alignment - 1) / TipcRdValueTag.Alignment * TipcRdValueTag.Alignment;
      // read value
      this.Value = new TipcRdValueTag(data, ref offset);
    }      
  }
}
