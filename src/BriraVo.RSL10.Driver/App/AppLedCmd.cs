namespace BriraVo.RSL10.Driver.App
{
    /// <summary>
    /// Class that holds the LED command message
    /// that request the application to execute some
    /// action on the LEDs on the RSL10 sensor tag.
    /// </summary>
    public class AppLedCmd : IEncodable
    {
        /// <summary>
        /// Gets the red LED operation.
        /// </summary>
        /// <value>The red LED operation.</value>
        public LedOperation RedLedOperation { get; }

        /// <summary>
        /// Gets the blue LED operation.
        /// </summary>
        /// <value>The blue LED operation.</value>
        public LedOperation BlueLedOperation { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppLedCmd"/> class.
        /// </summary>
        /// <param name="redLedOperation">The operation for the red LED.</param>
        /// <param name="blueLedOperation">The operation for the blue LED.</param>
        public AppLedCmd(LedOperation redLedOperation, LedOperation blueLedOperation)
        {
            RedLedOperation = redLedOperation;
            BlueLedOperation = blueLedOperation;
        }

        /// <summary>
        /// Encodes this <see cref="AppLedCmd"/> into its respective <see cref="DataBlock"/>.
        /// </summary>
        /// <returns>The encoded <see cref="DataBlock"/>.</returns>
        public DataBlock Encode()
        {
            // The first byte carries the LEDs to switch on and the second the LEDs to switch off.
            // Bit 0 is red and bit 1 is blue.
            byte lRLedData = 0;
            byte lFLedData = 0;

            // Toggle sets the LED's bit in both bytes, and any other operation leaves both bits
            // clear. For example, red On with blue Toggle gives {0x03, 0x02}.
            if (RedLedOperation == LedOperation.On || RedLedOperation == LedOperation.Toggle)
            {
                lRLedData |= (1 << 0);
            }

            if (RedLedOperation == LedOperation.Off || RedLedOperation == LedOperation.Toggle)
            {
                lFLedData |= (1 << 0);
            }

            if (BlueLedOperation == LedOperation.On || BlueLedOperation == LedOperation.Toggle)
            {
                lRLedData |= (1 << 1);
            }

            if (BlueLedOperation == LedOperation.Off || BlueLedOperation == LedOperation.Toggle)
            {
                lFLedData |= (1 << 1);
            }

            // Always two bytes, with the on-mask first.
            return new DataBlock { lRLedData, lFLedData };
        }
    }
}
