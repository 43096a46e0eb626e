namespace BriraVo.RSL10.Driver.Ceva
{
  /// <summary>
  /// Current Time Service - Read Request Procedure - Confirmation
  /// </summary>
  public class TipsRdCfm
  {
    public byte OpCode
    {
      get;
      private set;
    }
    
    public TipsRdValueTag Value
    {
      get;
      private set;
    }
    
    /// <summary>
    /// After the one-byte opCode, offset is rounded up to 2. Starting at 0, one pad byte is skipped
    /// and the value tag begins at 2.
    /// </summary>
    public TipsRdCfm(byte[] data, ref int offset)
    {
      // read opCode
      this.OpCode = Utility.ReadUInt8(data, offset++);
      // align
      offset = (offset + TipsRdValueTag.Alignment - 1) / TipsRdValueTag.Alignment * TipsRdValueTag.Alignment;
      // read value
      this.Value = new TipsRdValueTag(data, ref offset);
    }      
  }
}
