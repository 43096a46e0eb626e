/*
 * Builds a completion message made of an operation byte followed by a status byte.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
  public class WptcCmpEvt : IEncodable
  {
    public byte Operation
    {
      get;
      private set;
    }
    
    public byte Status
    {
      get;
      private set;
    }
    
    public WptcCmpEvt(byte operation, byte status)
    {
      this.Operation = operation;
      this.Status = status;
    }      
    
    /// <inheritdoc />
    public DataBlock Encode()
    {
      DataBlock data = new DataBlock();
      // add padding
      while(data.Count % 1 != 0)
      {
        data.Add((byte)0);
      }
      // add operation
      data.Add(this.Operation);
      // add padding
      while(data.Count % 1 != 0)
      {
        data.Add((byte)0);
      }
      // add status
      data.Add(this.Status);
      // return data
      return data;
    }
  }
}
