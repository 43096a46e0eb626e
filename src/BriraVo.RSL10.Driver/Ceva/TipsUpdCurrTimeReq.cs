namespace BriraVo.RSL10.Driver.Ceva
{
  /// <summary>
  /// Current Time Service - Current Time Indicate - Request
  /// </summary>
  public class TipsUpdCurrTimeReq : IEncodable
  {
    public TipCurrTime CurrentTime
    {
      get;
      private set;
    }
    
    public byte EnableNtfSend
    {
      get;
      private set;
    }
    
    public TipsUpdCurrTimeReq(TipCurrTime currentTime, byte enableNtfSend)
    {
      this.CurrentTime = currentTime;
      this.EnableNtfSend = enableNtfSend;
    }      
    
    /// <inheritdoc />
    public DataBlock Encode()
    {
      // The CurrentTime block is already padded to TipCurrTime.Alignment, so enableNtfSend follows
      // it directly with no trailing padding. A null CurrentTime makes Encode throw
      // NullReferenceException.
      DataBlock data = new DataBlock();
      // add padding
      while(data.Count % TipCurrTime.Alignment != 0)
      {
        data.Add((byte)0);
      }
      // add currentTime
      data.Add(this.CurrentTime.Encode());
      // add padding
      while(data.Count % 1 != 0)
      {
        data.Add((byte)0);
      }
      // add enableNtfSend
      data.Add(this.EnableNtfSend);
      // return data
      return data;
    }
  }
}
