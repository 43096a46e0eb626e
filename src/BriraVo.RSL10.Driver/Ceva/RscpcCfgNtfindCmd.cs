/**
 ****************************************************************************************
 *
 * @file RscpcCfgNtfindCmd.cs
 *
 * @brief Write command send by the Profile Client to the Profile Server using to
 *  configure the characteristic notification.
 *
 ****************************************************************************************
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * RSCPC_CFG_NTFIND_CMD
     *
     * @brief Write command send by the Profile Client to the Profile Server using to configure
     *  the characteristic notification
     */
    public class RscpcCfgNtfindCmd : IEncodable
    {
        // The operation code
        public byte Operation { get; private set; }

        // The specify the descriptor code
        public byte DescCode { get; private set; }

        // The notification configuration
        public UInt16 NtfindCfg { get; private set; }

        public RscpcCfgNtfindCmd(byte operation, byte descCode, UInt16 ntfindCfg)
        {
            this.Operation = operation;
            this.DescCode = descCode;
            this.NtfindCfg = ntfindCfg;
        }

        /// <summary>
        /// Operation is at byte 0 and DescCode at 1. NtfindCfg starts at 2, which is already even,
        /// so no padding goes in and the block is 4 bytes.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock prcc = new DataBlock();
            while (prcc.Count % 1 != 0) prcc.Add((byte)0);
            prcc.Add(this.Operation);
            while (prcc.Count % 1 != 0) prcc.Add((byte)0);
            prcc.Add(this.DescCode);
            while (prcc.Count % 2 != 0) prcc.Add((byte)0);
            // Low byte first: a configuration of 0x0001 is written as 01 00.
            prcc.Add(this.NtfindCfg);

            return prcc;
        }
    }
}
