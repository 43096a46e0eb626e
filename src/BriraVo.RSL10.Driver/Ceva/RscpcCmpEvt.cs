/**
 ****************************************************************************************
 *
 * @file RscpcCmpEvt.cs
 *
 * @brief Rscp client complete event used to inform Application that request has been
 *  executed.
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * RSCPC_CMP_EVT
     *
     * @brief Rscp client complete event used to inform Application that request has been executed
     */
    public class RscpcCmpEvt : IEncodable
    {
        // Operation type
        public byte Operation { get; private set; }

        // Operation status
        public byte Status { get; private set; }

        public RscpcCmpEvt(byte operation, byte status)
        {
            this.Operation = operation;
            this.Status = status;
        }

        /// <summary>
        /// Two bytes with no padding, operation first and status second. Both are single bytes, so
        /// the block is always 2 bytes long.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock prce = new DataBlock();
            while (prce.Count % 1 != 0) prce.Add((byte)0);
            prce.Add(this.Operation);
            while (prce.Count % 1 != 0) prce.Add((byte)0);
            prce.Add(this.Status);

            return prce;
        }
    }
}
