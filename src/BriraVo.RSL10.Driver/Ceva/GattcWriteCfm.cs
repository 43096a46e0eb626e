namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Inform the application that an attribute has been written.
    /// </summary>
    public class GattcWriteCfm : IEncodable
    {
        /// <summary>
        /// Attribute handle
        /// </summary>
        public ushort Handle
        {
            get;
            private set;
        }

        /// <summary>
        /// Status of the write request operation (shall be GAP_ERR_NO_ERROR, GAP_ERR_INSUFF_RESOURCES, GAP_ERR_INVALID_PARAM or GAP_ERR_COMMAND_DISALLOWED))
        /// </summary>
        public HostStackErrorCode Status
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="handle">Attribute handle</param>
        /// <param name="status">Status of the write request operation (shall be GAP_ERR_NO_ERROR, GAP_ERR_INSUFF_RESOURCES, GAP_ERR_INVALID_PARAM or GAP_ERR_COMMAND_DISALLOWED))</param>
        public GattcWriteCfm(ushort handle, HostStackErrorCode status)
        {
            // Status is written as one byte; the allowed codes listed for it are not checked here.
            Handle = handle;
            Status = status;
        }

        /// <summary>
        /// Encodes into a data block.
        /// </summary>
        /// <returns>Data block.</returns>
        public DataBlock Encode()
        {
            // Handle starts at byte 0 and Status follows it directly as one byte. No padding
            // follows, so the block ends on an odd length of three bytes.
            var ret = new DataBlock();

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* handle */
            ret.Add(Handle);

            /* status */
            ret.Add((byte)Status);

            return ret;
        }
    }
}
