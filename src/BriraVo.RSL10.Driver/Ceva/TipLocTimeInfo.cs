/*
 * Packs a signed time-zone byte and a DST offset byte into a two-byte record and reads it back
 * from a byte array, moving the caller's offset forward by two.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
  public class TipLocTimeInfo : IEncodable
  {
    public sbyte TimeZone
    {
      get;
      private set;
    }
    
    public byte DstOffset
    {
      get;
      private set;
    }
    
    public TipLocTimeInfo(sbyte timeZone, byte dstOffset)
    {
      this.TimeZone = timeZone;
      this.DstOffset = dstOffset;
    }

    public TipLocTimeInfo(byte[] data, ref int offset)
    {
      // read timeZone
      this.TimeZone = Utility.ReadInt8(data, offset++);
      // read dstOffset
      this.DstOffset = Utility.ReadUInt8(data, offset++);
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
      // add timeZone
      data.Add((byte)this.TimeZone);
      // add padding
      while(data.Count % 1 != 0)
      {
        data.Add((byte)0);
      }
      // add dstOffset
      data.Add(this.DstOffset);
      // add padding
      while(data.Count % TipLocTimeInfo.Alignment != 0)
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
        // Both members are single bytes, so the record needs an alignment of only 1 and the
        // trailing pad loop never adds a byte.
        return Math.Max(Math.Max(1, 1), 1);
      }
    }
  }
}
