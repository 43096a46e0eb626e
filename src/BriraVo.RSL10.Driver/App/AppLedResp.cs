namespace BriraVo.RSL10.Driver.App
{
    /// <summary>
    /// Class that holds the LED command response message
    /// that the application returns after executing some
    /// action on the LEDs on the RSL10 sensor tag.
    /// </summary>
    public class AppLedResp
    {
        /// <summary>
        /// Gets the status of the received LED Command.
        /// </summary>
        /// <value>The LED command status.</value>
        public byte Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppLedResp"/> class.
        /// </summary>
        /// <param name="data">The raw data from which this response should be built.</param>
        /// <param name="offset">The offset in the data array where this response will begin.</param>
        public AppLedResp(byte[] data, ref int offset)
        {
            // The status is one byte, and offset moves past it so the caller can keep reading. An
            // offset at or past the array end throws IndexOutOfRangeException.
            Status = data[offset++];
        }
    }
}
