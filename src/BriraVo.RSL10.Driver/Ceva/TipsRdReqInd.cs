namespace BriraVo.RSL10.Driver.Ceva
{
  /// <summary>
  /// Current Time Service - Read Request Procedure - Indication
  /// </summary>
  public class TipsRdReqInd
  {
    public byte CharCode
    {
      get;
      private set;
    }
    
    /// <summary>
    /// Reads one characteristic code byte and advances offset by 1.
    /// </summary>
    public TipsRdReqInd(byte[] data, ref int offset)
    {
      // read charCode
      this.CharCode = Utility.ReadUInt8(data, offset++);
    }      
  }
}
