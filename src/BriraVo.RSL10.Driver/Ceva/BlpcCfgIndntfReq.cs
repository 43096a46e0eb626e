using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * BlpcCfgIndntfReq
     *
     ****************************************************************************************/

    /// <summary>
    ///  Configure the peer attribute
    /// </summary>
    public class BlpcCfgIndntfReq : IEncodable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="charCode">Characteristic code</param>
        /// <param name="cfgVal">Indication/Notification configuration</param>
        public BlpcCfgIndntfReq(Byte charCode, UInt16 cfgVal)
        {
            this.CharCode   = charCode;
            this.CfgVal     = cfgVal;
        }

        /// <summary>
        /// charCode Characteristic code
        ///         'BLPS_BP_MEAS_IND'    : Blood Pressure Measurement
        ///         'BLPS_IC_MEAS_IND'    : Intermediate Cuff Pressure Measurement
        /// Get the Characteristic code
        /// </summary>
        public Byte CharCode { get; private set; }

        /// <summary>
        /// cfgVal Indication/Notification configuration
        ///         PRF_CLI_STOP_NTFIND   : Stop notification/indication
        ///         PRF_CLI_START_NTF     : Start notification
        ///         PRF_CLI_START_IND     : Start indication
        ///   For Meas:
        ///         Blood Pressure Measurement     : 'PRF_CLI_START_IND'
        ///         Intermediate Cuff Pressure Mea : 'PRF_CLI_START_NTF'
        /// Get the Indication/Notification configuration
        /// </summary>
        public UInt16 CfgVal { get; private set; }

        /// <summary>
        /// Layout is CharCode at 0, one zero byte at 1, then CfgVal from 2. The pad puts CfgVal on
        /// the same even alignment that the readers in this namespace apply to 16-bit fields.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock ret = new DataBlock();
       
            // Count modulo 1 is always 0, so this loop never adds a byte; it only keeps the
            // per-field pattern.
            while(ret.Count % 1 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.CharCode);
            // Count is 1 after the code byte, so exactly one zero byte is inserted here.
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.CfgVal);
            return ret;
        }
    }
}
