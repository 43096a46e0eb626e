namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// CEVA stack constants.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Invalid connection handle.
        /// </summary>
        public const ushort GAP_INVALID_CONHDL = 0xFFFF;

        /// <summary>
        /// Key length.
        /// </summary>
        public const int GAP_KEY_LEN = 16;
    }
}
