/*
 * Holds a fixed pair of 16-bit words and converts it to and from bytes.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
  public class Word2Array : IEncodable
  {
    public static readonly int ArrayLength = 2;

    public ushort[] ArrayInst
    {
      get;
      private set;
    }
    
    /// <inheritdoc />
    public Word2Array(ushort[] data)
    {
      this.ArrayInst = data;
    }      
    
    /// <inheritdoc />
    public Word2Array(byte[] data, ref int offset)
    {
      // align
      offset = (offset + 2 - 1) / 2 * 2;
      // check length
      if (data.Length - offset < 2 * ArrayLength) 
      { 
        throw new ArgumentOutOfRangeException();
      }
      // allocate array
      ArrayInst = new ushort[ArrayLength];
      // copy array
      Buffer.BlockCopy(data, offset, ArrayInst, 0, ArrayLength * 2);
      // increase offset
      offset += (ArrayLength * 2);
    }      
    
    /// <inheritdoc />
    public DataBlock Encode()
    {
      DataBlock data = new DataBlock();
      // check length
      if(ArrayInst.Length > ArrayLength)
      {
        throw new ArgumentOutOfRangeException();
      }
      // add elements
      data.Add(ArrayInst);
      // insert padding
      for(int byteCounter = ArrayInst.Length; byteCounter < ArrayLength; byteCounter++)
      {
        data.Add((ushort)0);
      }
      // return data
      return data;
    }
    
    public static int Alignment
    {
      get
      {
        return 2;
      }
    }
  }
}
