namespace BriraVo.RSL10.Driver.Ceva
{
  /// <summary>
  /// Current Time Service - Write timeUpdControlPoint Requirements - Request
  /// </summary>
  public class TipcWrTimeUdpCtnlPtReq : IEncodable
  {
    public byte Value
    {
      get;
      private set;
    }
    
    public TipcWrTimeUdpCtnlPtReq(byte value)
    {
      this.Value = value;
    }      
    
    /// <inheritdoc />
    public DataBlock Encode()
    {
      // Encodes the control point value as one byte. The alignment-1 padding loop never adds
      // anything.
      DataBlock data = new DataBlock();
      // add padding
      while(data.Count % 1 != 0)
      {
        data.Add((byte)0);
      }
      // add value
      data.Add(this.Value);
      // return data
      return data;
    }
  }
}
