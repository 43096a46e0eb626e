namespace BriraVo.RSL10.Driver.Ceva
{
  /// <summary>
  /// Current Time Service - Current Time CCC changed - Indications
  /// </summary>
  public class TipsCurrentTimeCccInd
  {
    public ushort CfgVal
    {
      get;
      private set;
    }
    
    /// <summary>
    /// Rounds offset up to 2, reads cfgVal little-endian and advances by 2. Offset 3 reads bytes 4
    /// and 5 and ends at 6.
    /// </summary>
    public TipsCurrentTimeCccInd(byte[] data, ref int offset)
    {
      // align
      offset = (offset + 2 - 1) / 2 * 2;
      // read cfgVal
      this.CfgVal = Utility.ReadUInt16LittleEndian(data, offset);
      offset = offset + 2;
    }      
  }
}
