using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * BlpcCfgIndntfRsp
     *
     ****************************************************************************************/

    /// <summary>
    ///  Response of a configuration request
    /// </summary>
    public class BlpcCfgIndntfRsp
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Received data</param>
        /// <param name="offset">Read offset</param>
        public BlpcCfgIndntfRsp(byte[] data, ref int offset)
        {
            // The status is the only field. It is read with no alignment, and offset is left one
            // past it so the caller can keep parsing.
            Status = Utility.ReadUInt8(data, offset++);
        }

        /// <summary>
        ///  Status: Operation status
        ///         '0'    : Operation is successful
        ///         'Else' : Error code of ATT protocol
        /// Get the Status
        /// </summary>
        public Byte Status { get; private set; }
    }
}
