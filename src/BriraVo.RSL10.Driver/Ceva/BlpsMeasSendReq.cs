using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * BlpsMeasSendReq
     *
     ****************************************************************************************/

    /// <summary>
    ///  Measurement value send request
    /// </summary>
    public class BlpsMeasSendReq : IEncodable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="conidx">Connection index</param>
        /// <param name="flagIntermCp">Immediate or Intermediate measurement</param>
        /// <param name="measVal">Measurement value</param>
        public BlpsMeasSendReq(byte conidx, byte flagIntermCp, ByteArray measVal)
        {
            // References are kept as given. measVal's array is not copied, so later changes to it
            // show up in Encode.
            this.Conidx         = conidx;
            this.FlagIntermCp   = flagIntermCp;
            this.MeasVal        = measVal;
        }

        /// <summary>
        /// conidx Connection index
        ///         First profile: 'END_CONIDX_0'
        ///         Second profile: 'END_CONIDX_1'
        /// Get Connection index
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>
        /// flagIntermCp Indicate measurement is an Immediate or Intermediate measure.
        ///         '0' is Immediate, '1' is Intermediate.
        /// Get Indicate measurement is an Immediate or Intermediate measure.
        /// </summary>
        public byte FlagIntermCp { get; private set; }

        /// <summary>
        ///  Flags   bit 0    : Pressure Units in the range 1 to 100.
        ///          bit 1    : Timestamp is present.
        ///          bit 2    : Pulse Rate is present.
        ///          bit 3    : UserID is present.
        ///          bit 4    : Measurement Status is present.
        ///          bits 5-15: Reserved for Future Use.
        ///          bits 1-2 are set according to 'nb_params'. 
        ///          bit 1 used to indicate 'timestamp', bit 2 used to indicate 'pulse_rate'. 
        ///          If none of the optional parameter bit is used, len field is sent back 
        ///          and peer device should extract measurement for attribute length.Message ID: BLPS_MEAS_SEND_REQ
        ///Message structure: struct blps_meas_send_req
        /// Get   bit 0    : Pressure Units in the range 1 to 100.
        ///          bit 1    : Timestamp is present.
        ///          bit 2    : Pulse Rate is present.
        ///          bit 3    : UserID is present.
        ///          bit 4    : Measurement Status is present.
        ///          bits 5-15: Reserved for Future Use.
        ///          bits 1-2 are set according to 'nb_params'. 
        ///          bit 1 used to indicate 'timestamp', bit 2 used to indicate 'pulse_rate'. 
        ///          If none of the optional parameter bit is used, len field is sent back 
        ///          and peer device should extract measurement for attribute length.Message ID: BLPS_MEAS_SEND_REQ
        ///Message structure: struct blps_meas_send_req
        /// </summary>
        public ByteArray MeasVal { get; private set; }

        /// <summary>
        /// Writes Conidx, FlagIntermCp and then the raw MeasVal bytes. Every alignment involved is
        /// 1, so no pad bytes appear and the length is 2 plus MeasVal's length, e.g. 2 + 7 = 9.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock ret = new DataBlock();
         
            // Modulo 1 never pads; the same holds for the loop before FlagIntermCp.
            while(ret.Count % 1 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.Conidx);
            while(ret.Count % 1 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.FlagIntermCp);
            // ByteArray.Alignment is 1, so MeasVal starts right after the flag byte at offset 2.
            while(ret.Count % ByteArray.Alignment != 0)
            {
                ret.Add((Byte)0);
            }
            // MeasVal is written as-is with no length prefix. Its length can only be known from
            // the total message size, so it must stay the last field.
            ret.Add(this.MeasVal.Encode());
            return ret;
        }
    }
}
