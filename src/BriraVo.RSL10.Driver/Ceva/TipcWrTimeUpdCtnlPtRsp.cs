namespace BriraVo.RSL10.Driver.Ceva
{
  /// <summary>
  /// Current Time Service - Write timeUpdControlPoint Requirements - Response
  /// </summary>
  public class TipcWrTimeUpdCtnlPtRsp
  {
    public byte Status
    {
      get;
      private set;
    }
    
    /// <summary>
    /// Reads one unaligned status byte at offset and advances offset by 1.
    /// </summary>
    public TipcWrTimeUpdCtnlPtRsp(byte[] data, ref int offset)
    {
      // read status
      this.Status = Utility.ReadUInt8(data, offset++);
    }      
  }
}
