using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * CppcCfgNtfindCmd
     *
     ****************************************************************************************/

    /// <summary>
    ///  Request to configure descriptor
    /// </summary>
    public class CppcCfgNtfindCmd : IEncodable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="operation">Operation</param>
        /// <param name="descCode">Code of the descriptor</param>
        /// <param name="ntfindCfg">Notification / Indication configuration</param>
        public CppcCfgNtfindCmd(Byte operation, Byte descCode, UInt16 ntfindCfg)
        {
            this.Operation  = operation;
            this.DescCode   = descCode;
            this.NtfindCfg  = ntfindCfg;
        }

        /// <summary>
        /// operation Operation
        ///         'CPPC_READ_CHAR'    : Read characteristic
        ///         'CPPC_WRITE_CHAR'   : Write characteristic
        ///         'CPPC_NTF_REQ'      : Configure notification
        ///         'CPPC_IND_REQ'      : Configure indication
        /// Get the Operation
        /// </summary>
        public Byte Operation { get; private set; }

        /// <summary>
        /// Code of the descriptor
        /// Get the Code of the descriptor
        /// </summary>
        public Byte DescCode { get; private set; }

        /// <summary>
        /// Notification / Indication configuration
        /// Get the Notification / Indication configuration
        /// </summary>
        public UInt16 NtfindCfg { get; private set; }

        /// <summary>
        /// Layout is Operation at 0, DescCode at 1, NtfindCfg from 2. The block holds no padding,
        /// because the two single bytes already leave Count even.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock ret = new DataBlock();
       
            // Modulo 1 never pads; the same holds for the loop before DescCode.
            while(ret.Count % 1 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.Operation);
            while(ret.Count % 1 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.DescCode);
            // Count is 2 here, so this even-alignment loop adds nothing. It would pad if a byte
            // were added before NtfindCfg.
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.NtfindCfg);
            return ret;
        }
    }
}
