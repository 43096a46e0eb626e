/*
 * Combines a PrfSvc with a Chars2Array into one record and converts it between object and byte
 * form. The parser and Encode both round the position up to each member's alignment before that
 * member and let the nested types read or write their own bytes. The two directions therefore
 * agree on every pad byte.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
  /// <summary>
  /// Reference Time Update Service - Rtus Information Content
  /// </summary>
  public class TipcRtusContent : IEncodable
  {
    public PrfSvc Svc
    {
      get;
      private set;
    }
    
    public Chars2Array Chars
    {
      get;
      private set;
    }
    
    public TipcRtusContent(PrfSvc svc, Chars2Array chars)
    {
      this.Svc = svc;
      this.Chars = chars;
    }

    public TipcRtusContent(byte[] data, ref int offset)
    {
      // align
      offset = (offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment * PrfSvc.Alignment;
      // read svc
      this.Svc = new PrfSvc(data, ref offset);
      // align
      offset = (offset + Chars2Array.Alignment - 1) / Chars2Array.Alignment * Chars2Array.Alignment;
      // read chars
      this.Chars = new Chars2Array(data, ref offset);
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
      while(data.Count % Chars2Array.Alignment != 0)
      {
        data.Add((byte)0);
      }
      // add chars
      data.Add(this.Chars.Encode());
      // add padding
      while(data.Count % TipcRtusContent.Alignment != 0)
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
        return Math.Max(Math.Max(1, PrfSvc.Alignment), Chars2Array.Alignment);
      }
    }
  }
}
