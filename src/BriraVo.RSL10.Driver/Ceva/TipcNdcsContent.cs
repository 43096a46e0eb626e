/*
 * Combines a PrfSvc and a PrfCharInf into one record and converts it between object and byte form.
 * Before each member, both the parser and Encode round the position up to that member's alignment.
 * As a result, the pad bytes Encode inserts are exactly the ones the parser skips.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
  /// <summary>
  /// Current Time Service - Ndcs Information Content
  /// </summary>
  public class TipcNdcsContent : IEncodable
  {
    public PrfSvc Svc
    {
      get;
      private set;
    }
    
    public PrfCharInf Chars
    {
      get;
      private set;
    }
    
    public TipcNdcsContent(PrfSvc svc, PrfCharInf chars)
    {
      this.Svc = svc;
      this.Chars = chars;
    }

    public TipcNdcsContent(byte[] data, ref int offset)
    {
      // align
      offset = (offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment * PrfSvc.Alignment;
      // read svc
      this.Svc = new PrfSvc(data, ref offset);
      // align
      offset = (offset + PrfCharInf.Alignment - 1) / PrfCharInf.Alignment * PrfCharInf.Alignment;
      // read chars
      this.Chars = new PrfCharInf(data, ref offset);
    }      
    
    /// <inheritdoc />
    public DataBlock Encode()
    {
      DataBlock data = new DataBlock();
      // add padding
      while(data.Count % PrfSvc.Alignment != 0)
      {
        data.Add((byte)0);
      }
      // add svc
      data.Add(this.Svc.Encode());
      // add padding
      while(data.Count % PrfCharInf.Alignment != 0)
      {
        data.Add((byte)0);
      }
      // add chars
      data.Add(this.Chars.Encode());
      // add padding
      while(data.Count % TipcNdcsContent.Alignment != 0)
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
        // The record aligns to the larger of its two members' alignments, with 1 as the lowest
        // value.
        return Math.Max(Math.Max(1, PrfSvc.Alignment), PrfCharInf.Alignment);
      }
    }
  }
}
