namespace BriraVo.RSL10.Driver.Ceva
{
  /// <summary>
  /// Current Time Service - Set Database Configuration - Request
  /// </summary>
  public class TipsDbCfg : IEncodable
  {
    public byte Features
    {
      get;
      private set;
    }
    
    public TipsDbCfg(byte features)
    {
      this.Features = features;
    }      
    
    /// <inheritdoc />
    public DataBlock Encode()
    {
      // One features byte with no padding; the loop never adds a byte.
      DataBlock data = new DataBlock();
      // add padding
      while(data.Count % 1 != 0)
      {
        data.Add((byte)0);
      }
      // add features
      data.Add(this.Features);
      // return data
      return data;
    }
  }
}
