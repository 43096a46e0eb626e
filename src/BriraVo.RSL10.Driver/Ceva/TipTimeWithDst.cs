/*
 * Pairs a PrfDateTime with a DST offset byte and converts the pair between object and byte form.
 * Both directions align to PrfDateTime.Alignment before the date and then handle the single offset
 * byte.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
  public class TipTimeWithDst : IEncodable
  {
    public PrfDateTime DateTime
    {
      get;
      private set;
    }
    
    public byte DstOffset
    {
      get;
      private set;
    }
    
    public TipTimeWithDst(PrfDateTime dateTime, byte dstOffset)
    {
      this.DateTime = dateTime;
      this.DstOffset = dstOffset;
    }

    public TipTimeWithDst(byte[] data, ref int offset)
    {
      // align
      offset = (offset + PrfDateTime.Alignment - 1) / PrfDateTime.Alignment * PrfDateTime.Alignment;
      // read dateTime
      this.DateTime = new PrfDateTime(data, ref offset);
      // read dstOffset
      this.DstOffset = Utility.ReadUInt8(data, offset++);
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
      // add dstOffset
      data.Add(this.DstOffset);
      // add padding
      while(data.Count % TipTimeWithDst.Alignment != 0)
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
        // Evaluates to the larger of 1 and PrfDateTime.Alignment.
        return Math.Max(Math.Max(1, PrfDateTime.Alignment), 1);
      }
    }
  }
}
