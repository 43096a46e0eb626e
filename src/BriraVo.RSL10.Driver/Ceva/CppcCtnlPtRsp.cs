namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * CppcCtnlPtRsp
     *
     ****************************************************************************************/

    /// <summary>
    ///  Control point peer response
    /// </summary>
    public class CppcCtnlPtRsp
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Received data</param>
        /// <param name="offset">Read offset</param>
        public CppcCtnlPtRsp(byte[] data, ref int offset)
        {
            // No field comes before the response. This rounding only moves an offset the caller
            // left unaligned for CppCtnlPtRsp.
            offset = ((offset + CppCtnlPtRsp.Alignment - 1) / CppCtnlPtRsp.Alignment) * CppCtnlPtRsp.Alignment;
            this.Rsp   = new CppCtnlPtRsp(data, ref offset);
        }

        /// <summary>
        /// Get the Control point response
        /// Set the Control point response
        /// </summary>
        public CppCtnlPtRsp Rsp { get; private set; }
    }
}
