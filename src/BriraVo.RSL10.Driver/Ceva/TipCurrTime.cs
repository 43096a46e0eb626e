/*
 * Holds a current-time record (a PrfDateTime followed by three single bytes) and converts it to
 * and from a byte stream. The parsing constructor and Encode handle the fields in the same order
 * with the same alignment steps, so a block that Encode produces can be read back at an aligned
 * offset and gives the same values.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
  public class TipCurrTime : IEncodable
  {
    public PrfDateTime DateTime
    {
      get;
      private set;
    }
    
    public byte DayOfWeek
    {
      get;
      private set;
    }
    
    public byte Fraction256
    {
      get;
      private set;
    }
    
    public byte AdjustReason
    {
      get;
      private set;
    }
    
    public TipCurrTime(PrfDateTime dateTime, byte dayOfWeek, byte fraction256, byte adjustReason)
    {
      this.DateTime = dateTime;
      this.DayOfWeek = dayOfWeek;
      this.Fraction256 = fraction256;
      this.AdjustReason = adjustReason;
    }

    public TipCurrTime(byte[] data, ref int offset)
    {
      // align
      offset = (offset + PrfDateTime.Alignment - 1) / PrfDateTime.Alignment * PrfDateTime.Alignment;
      // read dateTime
      this.DateTime = new PrfDateTime(data, ref offset);
      // read dayOfWeek
      this.DayOfWeek = Utility.ReadUInt8(data, offset++);
      // read fraction256
      this.Fraction256 = Utility.ReadUInt8(data, offset++);
      // read adjustReason
      this.AdjustReason = Utility.ReadUInt8(data, offset++);
    }      
    
    /// <inheritdoc />
    public DataBlock Encode()
    {
      DataBlock data = new DataBlock();
      // add padding
      while(data.Count % PrfDateTime.Alignment != 0)
      {
        data.Add((byte)0);
      }
      // add dateTime
      data.Add(this.DateTime.Encode());
      // add padding
      while(data.Count % 1 != 0)
      {
        data.Add((byte)0);
      }
      // add dayOfWeek
      data.Add(this.DayOfWeek);
      // add padding
      while(data.Count % 1 != 0)
      {
        data.Add((byte)0);
      }
      // add fraction256
      data.Add(this.Fraction256);
      // add padding
      while(data.Count % 1 != 0)
      {
        data.Add((byte)0);
      }
      // add adjustReason
      data.Add(this.AdjustReason);
      // add padding
      while(data.Count % TipCurrTime.Alignment != 0)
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
        // Evaluates to PrfDateTime.Alignment, or to 1 if that alignment is smaller than 1.
        return Math.Max(Math.Max(Math.Max(Math.Max(1, PrfDateTime.Alignment), 1), 1), 1);
      }
    }
  }
}
