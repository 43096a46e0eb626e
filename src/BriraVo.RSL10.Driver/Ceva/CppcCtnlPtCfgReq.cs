using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * CppcCtnlPtCfgReq
     *
     ****************************************************************************************/

    /// <summary>
    ///  Configures the Cycling Power Profile with Optional Feature Requested
    /// </summary>
    public class CppcCtnlPtCfgReq : IEncodable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="operation">Operation Code</param>
        /// <param name="ctnlPt">Control Point Request</param>
        public CppcCtnlPtCfgReq(Byte operation, CppCtnlPtReq ctnlPt)
        {
            this.Operation  = operation;
            this.CtnlPt     = ctnlPt;
        }

        /// <summary>
        /// operation Operation Code
        ///         'CPPC_SET_CUMUL_VALUE'
        ///         'CPPC_UPDATE_SENSOR_LOCATION',
        ///         'CPPC_REQUEST_SUPP_SENSOR_LOCATION',
        /// Get the Operation Code
        /// </summary>
        public Byte Operation { get; private set; }

        /// <summary>
        /// Control Point Request
        /// Get the Control Point Request
        /// </summary>
        public CppCtnlPtReq CtnlPt { get; private set; }

        /// <summary>
        /// Writes the Operation byte, then zero bytes up to CppCtnlPtReq.Alignment, then the
        /// encoded request. For example, one pad byte follows Operation when that alignment is 2,
        /// and three when it is 4.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock ret = new DataBlock();
         
            // Modulo 1 never pads, so Operation is always the first byte.
            while(ret.Count % 1 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.Operation);
            while(ret.Count % CppCtnlPtReq.Alignment != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.CtnlPt.Encode());
            return ret;
        }
    }
}
