namespace BriraVo.RSL10.Driver.Ceva
{
  /// <summary>
  /// Current Time Service - Time UpdateControlPoint Write - Indications
  /// </summary>
  public class TipsTimeUpdCtnlPtInd
  {
    public byte Value
    {
      get;
      private set;
    }
    
    /// <summary>
    /// Reads one value byte at offset and advances offset by 1.
    /// </summary>
    public TipsTimeUpdCtnlPtInd(byte[] data, ref int offset)
    {
      // read value
      this.Value = Utility.ReadUInt8(data, offset++);
    }      
  }
}
