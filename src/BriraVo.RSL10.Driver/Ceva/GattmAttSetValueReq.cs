namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Request to update an attribute value.
    /// </summary>
    public class GattmAttSetValueReq : IEncodable
    {
        /// <summary>
        /// Attribute handle.
        /// </summary>
        public ushort Handle
        {
            get;
            private set;
        }

        /// <summary>
        /// Attribute length.
        /// </summary>
        public ushort Length
        {
            get;
            private set;
        }

        /// <summary>
        /// Attribute value.
        /// </summary>
        public ByteArray Value
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="handle">Attribute handle.</param>
        /// <param name="length">Attribute length.</param>
        /// <param name="value">Attribute value.</param>
        public GattmAttSetValueReq(ushort handle, ushort length, ByteArray value)
        {
            Handle = handle;
            // Length is stored as given. Encode writes it without comparing it with the size of
            // Value, so the caller keeps them consistent.
            Length = length;
            Value = value;
        }

        /// <summary>
        /// Encodes into a data block.
        /// </summary>
        /// <returns>Data block.</returns>
        public DataBlock Encode()
        {
            // Layout: Handle at 0, Length at 2, then Value at the next multiple of
            // ByteArray.Alignment after 4. Nothing follows Value.
            var ret = new DataBlock();

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* handle */
            ret.Add(Handle);

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* length */
            ret.Add(Length);

            /* Pad previous content to apply ByteArray alignment.*/
            while ((ret.Count % ByteArray.Alignment) != 0)
            {
                ret.Add((byte)0);
            }

            /* value */
            ret.Add(Value.Encode());

            return ret;
        }
    }
}
