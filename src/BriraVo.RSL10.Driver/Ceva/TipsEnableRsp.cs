namespace BriraVo.RSL10.Driver.Ceva
{
  /// <summary>
  /// Current Time Service - Peer Device Configuration - Confirmation
  /// </summary>
  public class TipsEnableRsp
  {
    public byte Status
    {
      get;
      private set;
    }
    
    /// <summary>
    /// Reads one status byte at offset and advances offset by 1.
    /// </summary>
    public TipsEnableRsp(byte[] data, ref int offset)
    {
      // read status
      this.Status = Utility.ReadUInt8(data, offset++);
    }      
  }
}
