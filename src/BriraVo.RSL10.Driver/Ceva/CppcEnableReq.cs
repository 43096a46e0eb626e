using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * CppcEnableReq
     *
     ****************************************************************************************/

    /// <summary>
    ///  Configures the service after discovery by peer device.
    /// </summary>
    public class CppcEnableReq : IEncodable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="conType">connection type</param>
        /// <param name="cps">Discovered CPS attributes</param>
        public CppcEnableReq(byte conType, CppcCpsContent cps)
        {
            this.ConType   = conType;
            this.Cps       = cps;
        }

        /// <summary>
        /// conType Connection type
        ///         PRF_CON_DISCOVERY     : Discovery / Name procedure connection
        ///         PRF_CON_NORMAL        : Normal connection
        /// Get the connection type
        /// </summary>
        public byte ConType { get; private set; }

        /// <summary>
        /// Discovered CPS attributes
        /// Set the Discovered CPS attributes
        /// </summary>
        public CppcCpsContent Cps { get; private set; }

        /// <summary>
        /// Writes ConType, then zero bytes up to CppcCpsContent.Alignment, then the encoded Cps.
        /// This uses the same alignment rule CppcEnableRsp applies when reading the content.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock ret = new DataBlock();
         
            while(ret.Count % 1 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.ConType);
            // One byte is already written, so for an alignment of A this adds A-1 zero bytes when
            // A is above 1, e.g. one byte for 2 and three for 4.
            while(ret.Count % CppcCpsContent.Alignment != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.Cps.Encode());
            return ret;
        }
    }
}
