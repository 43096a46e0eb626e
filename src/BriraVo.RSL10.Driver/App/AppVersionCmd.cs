namespace BriraVo.RSL10.Driver.App
{
    /// <summary>
    /// Class that holds the version command message
    /// that request the application to send its
    /// versioning information to the host.
    /// </summary>
    public class AppVersionCmd : IEncodable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AppVersionCmd"/> class.
        /// </summary>
        public AppVersionCmd() { }

        /// <summary>
        /// Encodes this <see cref="AppVersionCmd"/> into its respective <see cref="DataBlock"/>.
        /// </summary>
        /// <returns>The encoded <see cref="DataBlock"/>.</returns>
        public DataBlock Encode()
        {
            // The request carries no payload, so the encoded block is always empty.
            return new DataBlock();
        }
    }
}
