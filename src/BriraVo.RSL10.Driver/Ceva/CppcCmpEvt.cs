using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * CppcCmpEvt
     *
     ****************************************************************************************/

    /// <summary>
    ///  Response of a requested operation
    /// </summary>
    public class CppcCmpEvt : IEncodable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="operation">Performed operation</param>
        /// <param name="status">Status of the operation</param>
        public CppcCmpEvt(Byte operation, Byte status)
        {
            // Both values are stored as given, with no check against the listed operation or
            // status codes.
            this.Operation  = operation;
            this.Status     = status;
        }

        /// <summary>
        /// operation Performed operation
        ///         'CPPC_READ_CHAR'    : Read characteristic
        ///         'CPPC_WRITE_CHAR'   : Write characteristic
        ///         'CPPC_NTF_REQ'      : Configure notification
        ///         'CPPC_IND_REQ'      : Configure indication
        /// Get the Performed operation
        /// </summary>
        public Byte Operation { get; private set; }

        /// <summary>
        /// status Status of the operation
        ///         ATT_ERR_NO_ERROR + OK
        ///         CPPC_ERR_REQ_DISALLOWED
        ///         CPPC_ERR_INVALID_PARAM
        /// Get the Status of the operation
        /// </summary>
        public Byte Status { get; private set; }

        /// <summary>
        /// Writes two bytes, Operation then Status, with no padding; both modulo-1 loops never add
        /// a byte.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock ret = new DataBlock();
         
            while(ret.Count % 1 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.Operation);
            while(ret.Count % 1 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.Status);
            return ret;
        }
    }
}
