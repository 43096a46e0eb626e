using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * BlpsEnableReq
     *
     ****************************************************************************************/

    /// <summary>
    ///  Connection finished: Enable Profile
    /// </summary>
    public class BlpsEnableReq : IEncodable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="conidx">Connection index</param>
        /// <param name="bpMeasIndEn">Blood Pressure Measurement</param>
        /// <param name="intermCpNtfEn">Intermediate Cuff Pressure Measurement</param>
        public BlpsEnableReq(byte conidx, UInt16 bpMeasIndEn, UInt16 intermCpNtfEn)
        {
            this.Conidx         = conidx;
            this.BpMeasIndEn    = bpMeasIndEn;
            this.IntermCpNtfEn  = intermCpNtfEn;
        }

        /// <summary>
        /// Connection index
        ///         First profile: 'END_CONIDX_0'
        ///         Second profile: 'END_CONIDX_1'
        /// Get Connection index
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>
        /// Blood Pressure Measurement
        /// Set the Blood Pressure Measurement
        /// </summary>
        public UInt16 BpMeasIndEn { get; private set; }

        /// <summary>
        /// Intermediate Cuff Pressure Measurement
        /// Set the Intermediate Cuff Pressure Measurement
        /// </summary>
        public UInt16 IntermCpNtfEn { get; private set; }

        /// <summary>
        /// Layout is Conidx at 0, one zero byte at 1, BpMeasIndEn from 2, then IntermCpNtfEn right
        /// after it.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock ret = new DataBlock();
         
            while(ret.Count % 1 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.Conidx);
            // Count is 1 after Conidx, so exactly one zero byte is inserted.
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.BpMeasIndEn);
            // A 16-bit value written from an even offset leaves Count even, so this adds nothing.
            // It still keeps IntermCpNtfEn even if a field before it changes width.
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.IntermCpNtfEn);
            return ret;
        }
    }
}
