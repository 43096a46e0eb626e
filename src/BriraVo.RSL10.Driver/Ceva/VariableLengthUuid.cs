/*
 * Holds a UUID of 2, 4 or 16 bytes and reads it using a length byte stored just before the UUID.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
  /// <summary>
  /// HCI protocol: 16-, 32- or 128-bit UUID
  /// </summary>
  public class VariableLengthUuid : IEncodable
  {
    public byte[] ArrayInst
    {
      get;
      private set;
    }
    
    /// <inheritdoc />
    public VariableLengthUuid(byte[] data)
    {
      this.ArrayInst = data;
    }      
    
    /// <inheritdoc />
    public VariableLengthUuid(byte[] data, ref int offset)
    {
                  // The length comes from the byte before offset, so offset must be at least 1.
                  // For example, data [4, a, b, c, d] with offset 1 copies four bytes and moves
                  // offset to 5.
                  int length = data[offset - 1];
            switch (length)
            {
                case 2:
                case 4:
                case 16:
                    if (data.Length - offset < length)
                    {
                        throw new ArgumentOutOfRangeException();
                    }
                    ArrayInst = new byte[length];
                    Array.Copy(data, offset, ArrayInst, 0, length);
                    offset += length;
                    break;
                // Any other length, such as 3, throws without changing offset.
                default:
                    throw new ArgumentOutOfRangeException();
            }
    }      
    
    /// <inheritdoc />
    public DataBlock Encode()
    {
      return new DataBlock
      {
        ArrayInst
      };
    }
    
    public static int Alignment
    {
      get
      {
        return 1;
      }
    }
  }
}
