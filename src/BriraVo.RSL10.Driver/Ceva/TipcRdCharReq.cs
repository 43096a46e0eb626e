namespace BriraVo.RSL10.Driver.Ceva
{
  /// <summary>
  /// Current Time Service - Read Characteristic Requirements - Request
  /// </summary>
  public class TipcRdCharReq : IEncodable
  {
    public byte CharCode
    {
      get;
      private set;
    }
    
    public TipcRdCharReq(byte charCode)
    {
      this.CharCode = charCode;
    }      
    
    /// <inheritdoc />
    public DataBlock Encode()
    {
      // A single byte holding the characteristic code. The alignment-1 padding loop never adds
      // anything.
      DataBlock data = new DataBlock();
      // add padding
      while(data.Count % 1 != 0)
      {
        data.Add((byte)0);
      }
      // add charCode
      data.Add(this.CharCode);
      // return data
      return data;
    }
  }
}
