/*
 * Holds a two-byte time-update state record (current state, then result) and converts it between
 * object and byte form. Both directions use the same field order, and parsing moves the caller's
 * offset forward by two.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
  public class TipTimeUpdState : IEncodable
  {
    public byte CurrentState
    {
      get;
      private set;
    }
    
    public byte Result
    {
      get;
      private set;
    }
    
    public TipTimeUpdState(byte currentState, byte result)
    {
      this.CurrentState = currentState;
      this.Result = result;
    }

    public TipTimeUpdState(byte[] data, ref int offset)
    {
      // read currentState
      this.CurrentState = Utility.ReadUInt8(data, offset++);
      // read result
      this.Result = Utility.ReadUInt8(data, offset++);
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
      // add currentState
      data.Add(this.CurrentState);
      // add padding
      while(data.Count % 1 != 0)
      {
        data.Add((byte)0);
      }
      // add result
      data.Add(this.Result);
      // add padding
      while(data.Count % TipTimeUpdState.Alignment != 0)
      {
        data.Add((byte)0);
      }
      // return data
      return data;
    }
      
    public static int Alignment
    {
      get
      {
        return Math.Max(Math.Max(1, 1), 1);
      }
    }
  }
}
