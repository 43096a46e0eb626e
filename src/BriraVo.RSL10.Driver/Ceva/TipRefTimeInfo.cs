/*
 * Represents a four-byte reference-time record made of single-byte fields and converts it between
 * object and byte form. The parsing constructor reads the bytes in declaration order and moves the
 * caller's offset forward by four. Encode writes them in that same order, so the two directions
 * agree only while their field orders match.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
  public class TipRefTimeInfo : IEncodable
  {
    public byte TimeSource
    {
      get;
      private set;
    }
    
    public byte TimeAccuracy
    {
      get;
      private set;
    }
    
    public byte DaysUpdate
    {
      get;
      private set;
    }
    
    public byte HoursUpdate
    {
      get;
      private set;
    }
    
    public TipRefTimeInfo(byte timeSource, byte timeAccuracy, byte daysUpdate, byte hoursUpdate)
    {
      this.TimeSource = timeSource;
      this.TimeAccuracy = timeAccuracy;
      this.DaysUpdate = daysUpdate;
      this.HoursUpdate = hoursUpdate;
    }

    public TipRefTimeInfo(byte[] data, ref int offset)
    {
      // read timeSource
      this.TimeSource = Utility.ReadUInt8(data, offset++);
      // read timeAccuracy
      this.TimeAccuracy = Utility.ReadUInt8(data, offset++);
      // read daysUpdate
      this.DaysUpdate = Utility.ReadUInt8(data, offset++);
      // read hoursUpdate
      this.HoursUpdate = Utility.ReadUInt8(data, offset++);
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
      // add timeSource
      data.Add(this.TimeSource);
      // add padding
      while(data.Count % 1 != 0)
      {
        data.Add((byte)0);
      }
      // add timeAccuracy
      data.Add(this.TimeAccuracy);
      // add padding
      while(data.Count % 1 != 0)
      {
        data.Add((byte)0);
      }
      // add daysUpdate
      data.Add(this.DaysUpdate);
      // add padding
      while(data.Count % 1 != 0)
      {
        data.Add((byte)0);
      }
      // add hoursUpdate
      data.Add(this.HoursUpdate);
      // add padding
      while(data.Count % TipRefTimeInfo.Alignment != 0)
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
        // Every member has alignment 1, so this evaluates to 1.
        return Math.Max(Math.Max(Math.Max(Math.Max(1, 1), 1), 1), 1);
      }
    }
  }
}
