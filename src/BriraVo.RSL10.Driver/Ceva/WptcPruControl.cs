/*
 * Represents a five-byte control record of single-byte flags and settings and converts it between
 * object and byte form. The parsing constructor and Encode walk the same five fields in the same
 * order, so adding or reordering a field means changing both of them.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
  public class WptcPruControl : IEncodable
  {
    public byte EnableOutput
    {
      get;
      private set;
    }
    
    public byte EnableChargeIndicator
    {
      get;
      private set;
    }
    
    public byte AdjustPowerCommand
    {
      get;
      private set;
    }
    
    public byte Permission
    {
      get;
      private set;
    }
    
    public byte TimeSet
    {
      get;
      private set;
    }
    
    public WptcPruControl(byte enableOutput, byte enableChargeIndicator, byte adjustPowerCommand, byte permission, byte timeSet)
    {
      this.EnableOutput = enableOutput;
      this.EnableChargeIndicator = enableChargeIndicator;
      this.AdjustPowerCommand = adjustPowerCommand;
      this.Permission = permission;
      this.TimeSet = timeSet;
    }

    public WptcPruControl(byte[] data, ref int offset)
    {
      // read enableOutput
      this.EnableOutput = Utility.ReadUInt8(data, offset++);
      // read enableChargeIndicator
      this.EnableChargeIndicator = Utility.ReadUInt8(data, offset++);
      // read adjustPowerCommand
      this.AdjustPowerCommand = Utility.ReadUInt8(data, offset++);
      // read permission
      this.Permission = Utility.ReadUInt8(data, offset++);
      // read timeSet
      this.TimeSet = Utility.ReadUInt8(data, offset++);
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
      // add enableOutput
      data.Add(this.EnableOutput);
      // add padding
      while(data.Count % 1 != 0)
      {
        data.Add((byte)0);
      }
      // add enableChargeIndicator
      data.Add(this.EnableChargeIndicator);
      // add padding
      while(data.Count % 1 != 0)
      {
        data.Add((byte)0);
      }
      // add adjustPowerCommand
      data.Add(this.AdjustPowerCommand);
      // add padding
      while(data.Count % 1 != 0)
      {
        data.Add((byte)0);
      }
      // add permission
      data.Add(this.Permission);
      // add padding
      while(data.Count % 1 != 0)
      {
        data.Add((byte)0);
      }
      // add timeSet
      data.Add(this.TimeSet);
      // add padding
      while(data.Count % WptcPruControl.Alignment != 0)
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
        // Every field is one byte wide, so this evaluates to 1.
        return Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(1, 1), 1), 1), 1), 1);
      }
    }
  }
}
