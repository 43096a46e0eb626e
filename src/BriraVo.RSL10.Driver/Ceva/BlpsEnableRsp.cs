namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * BlpsEnableRsp
     *
     ****************************************************************************************/

    /// <summary>
    ///  Enable confirmation, at connection, of Blood Pressure Profile
    /// </summary>
    public class BlpsEnableRsp
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Received data</param>
        /// <param name="offset">Read offset</param>
        public BlpsEnableRsp(byte[] data, ref int offset)
        {
            // The order matters: Conidx is the first byte and Status the second. Neither is
            // aligned, and offset moves on by two.
            this.Conidx     = Utility.ReadUInt8(data, offset++);
            Status = Utility.ReadUInt8(data, offset++);
        }

        /// <summary>
        /// connection index
        ///         First profile: 'END_CONIDX_0'
        ///         Second profile: 'END_CONIDX_1'
        /// Get Connection index
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>
        /// Status
        /// Indicate whether the profile enabling has succeed or not
        /// Get the Status
        /// </summary>
        public byte Status { get; private set; }
    }
}
