/*
 * Encodes an enable command made of an operation byte, a 16-bit start handle and a registration
 * byte.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
  public class WptcEnableCmd : IEncodable
  {
    public byte Operation
    {
      get;
      private set;
    }
    
    public ushort StartHdl
    {
      get;
      private set;
    }
    
    public byte Registration
    {
      get;
      private set;
    }
    
    public WptcEnableCmd(byte operation, ushort startHdl, byte registration)
    {
      this.Operation = operation;
      this.StartHdl = startHdl;
      this.Registration = registration;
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
      while(data.Count % 2 != 0)
      {
        data.Add((byte)0);
      }
      // add startHdl
      data.Add(this.StartHdl);
      // add padding
      while(data.Count % 1 != 0)
      {
        data.Add((byte)0);
      }
      // add registration
      data.Add(this.Registration);
      // return data
      return data;
    }
  }
}
