/*
 * Wraps a single alert byte. It reads the byte from an array while moving the offset forward by
 * one, and writes it back as a one-byte block.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
  public class WptcPruAlert : IEncodable
  {
    public byte Alert
    {
      get;
      private set;
    }
    
    public WptcPruAlert(byte alert)
    {
      this.Alert = alert;
    }

    public WptcPruAlert(byte[] data, ref int offset)
    {
      // read alert
      this.Alert = Utility.ReadUInt8(data, offset++);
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
      // add alert
      data.Add(this.Alert);
      // add padding
      while(data.Count % WptcPruAlert.Alignment != 0)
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
        // The record has only one byte-wide member, so this evaluates to 1.
        return Math.Max(1, 1);
      }
    }
  }
}
