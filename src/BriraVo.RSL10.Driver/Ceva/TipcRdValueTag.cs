/*
 * Represents a read value that holds one of six kinds of content (a notification configuration
 * word or one of five time records) and converts it to and from bytes. Each object-building
 * constructor records which kind it carries in usedVariable and sets the other members to null or
 * 0. Encode switches on that marker and writes only the chosen member. The parsing constructor
 * instead tries every kind from the same start position and keeps each parse that succeeds.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
  /// <summary>
  /// Current Time Service - Read Value Tag
  /// </summary>
  public class TipcRdValueTag : IEncodable
  {
    public ushort NtfCfg
    {
      get;
      private set;
    }
    
    public TipCurrTime CurrTime
    {
      get;
      private set;
    }
    
    public TipLocTimeInfo LocTimeInfo
    {
      get;
      private set;
    }
    
    public TipRefTimeInfo RefTimeInfo
    {
      get;
      private set;
    }
    
    public TipTimeWithDst TimeWithDst
    {
      get;
      private set;
    }
    
    public TipTimeUpdState TimeUpdState
    {
      get;
      private set;
    }
    
    private enum UsedVariable
    {
      NtfCfg,
      CurrTime,
      LocTimeInfo,
      RefTimeInfo,
      TimeWithDst,
      TimeUpdState,
    }
    /// <summary>
    /// Marks which member Encode writes. The parsing constructor never sets it, so after parsing it
    /// keeps its default, NtfCfg, the first enum value.
    /// </summary>
    private UsedVariable usedVariable;
    
    /// <summary>
    /// Each of the constructors that take a value selects one member and sets the others to null or
    /// 0, so only the selected member is meaningful to Encode.
    /// </summary>
    public TipcRdValueTag(ushort ntfCfg)
    {
      this.usedVariable = UsedVariable.NtfCfg;
      this.NtfCfg = ntfCfg;
      this.CurrTime = null;
      this.LocTimeInfo = null;
      this.RefTimeInfo = null;
      this.TimeWithDst = null;
      this.TimeUpdState = null;
    }
    
    public TipcRdValueTag(TipCurrTime currTime
)
    {
      this.usedVariable = UsedVariable.CurrTime;
      this.CurrTime = currTime;
      this.NtfCfg = 0;
      this.LocTimeInfo = null;
      this.RefTimeInfo = null;
      this.TimeWithDst = null;
      this.TimeUpdState = null;
    }
    
    public TipcRdValueTag(TipLocTimeInfo locTimeInfo
)
    {
      this.usedVariable = UsedVariable.LocTimeInfo;
      this.LocTimeInfo = locTimeInfo;
      this.NtfCfg = 0;
      this.CurrTime = null;
      this.RefTimeInfo = null;
      this.TimeWithDst = null;
      this.TimeUpdState = null;
    }
    
    public TipcRdValueTag(TipRefTimeInfo refTimeInfo
)
    {
      this.usedVariable = UsedVariable.RefTimeInfo;
      this.RefTimeInfo = refTimeInfo;
      this.NtfCfg = 0;
      this.CurrTime = null;
      this.LocTimeInfo = null;
      this.TimeWithDst = null;
      this.TimeUpdState = null;
    }
    
    public TipcRdValueTag(TipTimeWithDst timeWithDst
)
    {
      this.usedVariable = UsedVariable.TimeWithDst;
      this.TimeWithDst = timeWithDst;
      this.NtfCfg = 0;
      this.CurrTime = null;
      this.LocTimeInfo = null;
      this.RefTimeInfo = null;
      this.TimeUpdState = null;
    }
    
    public TipcRdValueTag(TipTimeUpdState timeUpdState
)
    {
      this.usedVariable = UsedVariable.TimeUpdState;
      this.TimeUpdState = timeUpdState;
      this.NtfCfg = 0;
      this.CurrTime = null;
      this.LocTimeInfo = null;
      this.RefTimeInfo = null;
      this.TimeWithDst = null;
    }
    
    /// <summary>
    /// Every alternative is parsed from its own copy of offset, and any exception is swallowed. A
    /// member whose parse throws therefore stays null or 0, and the caller's offset is left where
    /// it was.
    /// </summary>
    public TipcRdValueTag(byte[] data, ref int offset)
    {
      try
      {
        // Rounds up to an even position for the 16-bit word without touching the shared offset;
        // for example, offset 3 gives 4.
        int offset8 = (offset + 2 - 1) / 2 * 2;
        this.NtfCfg = Utility.ReadUInt16LittleEndian(data, offset8);
      }
      catch
      {
      }
      
      try
      {
        // read currTime
        int offset9 = offset;
        // TipCurrTime aligns its own copy of the offset to PrfDateTime.Alignment before reading.
        this.CurrTime = new TipCurrTime(data, ref offset9);
      }
      catch
      {
      }
      
      try
      {
        // read locTimeInfo
        int offset10 = offset;
        this.LocTimeInfo = new TipLocTimeInfo(data, ref offset10);
      }
      catch
      {
      }
      
      try
      {
        // read refTimeInfo
        int offset11 = offset;
        this.RefTimeInfo = new TipRefTimeInfo(data, ref offset11);
      }
      catch
      {
      }
      
      try
      {
        // read timeWithDst
        int offset12 = offset;
        this.TimeWithDst = new TipTimeWithDst(data, ref offset12);
      }
      catch
      {
      }
      
      try
      {
        // read timeUpdState
        int offset13 = offset;
        this.TimeUpdState = new TipTimeUpdState(data, ref offset13);
      }
      catch
      {
      }
    }      
    
    /// <inheritdoc />
    public DataBlock Encode()
    {
      DataBlock data = new DataBlock();
      DataBlock sub = new DataBlock();
      // Only the member named by usedVariable is encoded. If that member is null, calling its
      // Encode throws a NullReferenceException.
      switch(this.usedVariable)
      {
        case UsedVariable.NtfCfg:
          // The word goes into a fresh block. The other cases replace sub with the member's own
          // encoding, which already ends with that member's trailing padding.
          sub.Add(NtfCfg);
          break;
        case UsedVariable.CurrTime:
          sub = CurrTime.Encode();          
          break;
        case UsedVariable.LocTimeInfo:
          sub = LocTimeInfo.Encode();          
          break;
        case UsedVariable.RefTimeInfo:
          sub = RefTimeInfo.Encode();          
          break;
        case UsedVariable.TimeWithDst:
          sub = TimeWithDst.Encode();          
          break;
        case UsedVariable.TimeUpdState:
          sub = TimeUpdState.Encode();          
          break;
      }
      data.Add(sub);      
      // padding up to alignment
      for (int byteCounter = sub.Count; byteCounter < 0; byteCounter++)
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
        // Fixed at 2, to match the 16-bit NtfCfg. TipcRdCharRsp rounds its offset up to this value
        // before it builds the tag.
        return 2;
      }
    }
  }
}
