using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * BlpsDbCfg
     *
     ****************************************************************************************/

    /// <summary>
    ///  Security requirements to be set in the database.
    /// </summary>
    public class BlpsDbCfg : IEncodable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="features">Optional Feature</param>
        /// <param name="prflCfg">Service Specific Configuration</param>
        public BlpsDbCfg(UInt16 features, byte prflCfg)
        {
            this.Features   = features;
            this.PrflCfg    = prflCfg;
        }

        /// <summary>
        /// features Optional Feature
        ///    bit 0    : MEAS_INTV_CHAR_SUP
        ///    bit 1    : INTM_CUFF_PRESS_CHAR_SUP
        ///    bit 2    : MEAS_TIMESTAMP_FLAG_SUP
        ///   bits 3-15 : Reserved
        /// Get the Optional Feature
        /// </summary>
        public UInt16 Features { get; private set; }

        /// <summary>
        /// prflCfg Service Specific Configuration
        ///    bit 0    : MEAS_IND_PROP_STORED
        ///    bit 1    : MEAS_INTV_WR_PERM
        ///    bit 2    : NTF_PROP_STORED
        ///    bit 3    : INTERIM_VALUE_NTF_PROP_STORED
        /// Get the Service Specific Configuration
        /// </summary>
        public byte PrflCfg { get; private set; }

        /// <summary>
        /// Writes Features, then PrflCfg directly after it with no pad between them and no trailing
        /// padding.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock ret = new DataBlock();
         
            // Count is 0 on the fresh block, so this never pads. Features is even-aligned only
            // relative to the start of this block.
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.Features);
            // Modulo 1 never pads, so PrflCfg follows Features immediately.
            while(ret.Count % 1 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.PrflCfg);
            return ret;
        }
    }
}
