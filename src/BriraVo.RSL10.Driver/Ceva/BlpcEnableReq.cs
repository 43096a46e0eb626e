using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * BlpcEnableReq
     *
     ****************************************************************************************/

    /// <summary>
    ///  Configures the service after discovery by peer device.
    /// </summary>
    public class BlpcEnableReq : IEncodable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="conType">Connection type</param>
        /// <param name="bps">Discovered BPS attributes</param>
        public BlpcEnableReq(byte conType, BpsContent bps)
        {
            this.ConType   = conType;
            this.Bps       = bps;
        }

        /// <summary>
        /// Connection type
        ///         PRF_CON_DISCOVERY     : Discovery / Name procedure connection
        ///         PRF_CON_NORMAL        : Normal connection
        /// Get the connection type
        /// </summary>
        public byte ConType { get; private set; }

        /// <summary>
        /// Discovered BPS attributes
        /// Set the Discovered BPS attributes
        /// </summary>
        public BpsContent Bps { get; private set; }

        /// <summary>
        /// Writes ConType, then zero bytes up to BpsContent.Alignment, then the encoded Bps. This
        /// uses the same alignment rule BlpcEnableRsp applies when reading the content.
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
            while(ret.Count % BpsContent.Alignment != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.Bps.Encode());
            return ret;
        }
    }
}
