namespace BriraVo.RSL10.Driver.Ceva
{
  /// <summary>
  /// Current Time Service - Peer Device Configuration - Request
  /// </summary>
  public class TipsEnableReq : IEncodable
  {
    public ushort CurrentTimeNtfEn
    {
      get;
      private set;
    }
    
    public TipsEnableReq(ushort currentTimeNtfEn)
    {
      this.CurrentTimeNtfEn = currentTimeNtfEn;
    }      
    
    /// <inheritdoc />
    public DataBlock Encode()
    {
      // Pads to an even length before the ushort. On an empty block nothing is added and the value
      // starts at 0.
      DataBlock data = new DataBlock();
      // add padding
      while(data.Count % 2 != 0)
      {
        data.Add((byte)0);
      }
      // add currentTimeNtfEn
      data.Add(this.CurrentTimeNtfEn);
      // return data
      return data;
    }
  }
}
