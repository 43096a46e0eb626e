using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * BlpcRdCharReq
     *
     ****************************************************************************************/

    /// <summary>
    ///  Request to read a characteristic value
    /// </summary>
    public class BlpcRdCharReq : IEncodable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="charCode">Characteristic code</param>
        public BlpcRdCharReq(Byte charCode)
        {
            this.CharCode   = charCode;
        }

        /// <summary>
        /// Characteristic code
        ///         'BLPS_MEAS_INTV_CHAR'  : Measurement Interval
        ///         'BLPS_INT_CHAR'        : Interim Range
        ///         'BLPS_CLT_CFG_DESC'    : Client Char. Configuration descriptor
        /// Get the Characteristic code
        /// </summary>
        public Byte CharCode { get; private set; }

        /// <summary>
        /// The message is only the characteristic code byte, one byte in all.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock ret = new DataBlock();
         
            // Count modulo 1 is always 0, so no padding is ever added.
            while(ret.Count % 1 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.CharCode);
            return ret;
        }
    }
}
