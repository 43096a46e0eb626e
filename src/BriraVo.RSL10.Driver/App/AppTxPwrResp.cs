namespace BriraVo.RSL10.Driver.App
{
    /// <summary>
    /// Class that holds the txPwr command response message
    /// that the application returns after updating the TxPower
    /// on the RSL10 sensor tag.
    /// </summary>
    public class AppTxPwrResp
    {
        /// <summary>
        /// Gets the status of the received txPwr command.
        /// </summary>
        /// <value>The txPwr status.</value>
        public byte Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppTxPwrResp"/> class.
        /// </summary>
        /// <param name="data">The raw data from which this response should be built.</param>
        /// <param name="offset">The offset in the data array where this response will begin.</param>
        public AppTxPwrResp(byte[] data, ref int offset)
        {
            Status = data[offset++];
        }
    }
}
