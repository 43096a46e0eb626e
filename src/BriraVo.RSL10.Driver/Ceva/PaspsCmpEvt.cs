/**
 ****************************************************************************************
 *
 * @file PaspsCmpEvt.cs
 *
 * @brief Complete Command Event structure.
 *
 ****************************************************************************************
 */

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * PASPS_CMP_EVT
     *
     * @brief Status Information using this structure to assist Client Application in
     *        performing validation upon received PASPS_READ_CHAR_REQ, processing request
     *        accordingly.
     */
    public class PaspsCmpEvt : IEncodable
    {
        // The operation code
        public byte Operation { get; private set; }

        // The operation result
        public byte Status { get; private set; }

        public PaspsCmpEvt(byte operation, byte status)
        {
            this.Operation = operation;
            this.Status = status;
        }

        /// <summary>
        /// Single-byte fields need no padding: Operation is byte 0 and Status is byte 1, 2 bytes in
        /// total.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock pce = new DataBlock();
            while (pce.Count % 1 != 0) pce.Add((byte)0);
            pce.Add(this.Operation);
            while (pce.Count % 1 != 0) pce.Add((byte)0);
            pce.Add(this.Status);

            return pce;
        }
    }
}
