namespace BriraVo.RSL10.Driver.Ceva
{
    using System.Collections.Generic;

    /// <summary>
    /// Attribute array with ArraySize length according to previous predefined value
    /// </summary>
    public class GattmAttDescArray : IEncodable
    {
        /// <summary>
        /// The alignment of this structure
        /// </summary>
        public static int Alignment
        {
            get
            {
                return GattmAttDesc.Alignment;
            }
        }

        /// <summary>
        /// Constant array size for this instance.
        /// </summary>
        public static readonly int ArrayLength;

        /// <summary>
        /// Array instance.
        /// </summary>
        public GattmAttDesc[] ArrayInst
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="data">Array contents to set.</param>
        /// <returns>Object.</returns>
        public GattmAttDescArray(GattmAttDesc[] data)
        {
            ArrayInst = data;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="data">The aligned data stream to parse.</param>
        /// <param name="offset">One element shall be Alignment aligned.</param>
        /// <returns>Parsed object.</returns>
        public GattmAttDescArray(byte[] data, ref int offset)
        {
            // For example, offset 6 with element alignment 4 becomes 8.
            offset = ((offset + GattmAttDesc.Alignment - 1) / GattmAttDesc.Alignment) * GattmAttDesc.Alignment; /* Align start position to next alignment.*/
            var tmp = new List<GattmAttDesc>();
            try
            {
                // Parses until an element fails. IndexOutOfRange and Argument exceptions end the
                // list instead of the parse, so the array takes everything up to the end of data.
                while (true)
                {
                    tmp.Add(new GattmAttDesc(data, ref offset));
                }
            }
            catch (System.IndexOutOfRangeException)
            {
            }
            catch (System.ArgumentException)
            {
            }
            finally
            {
                // Elements parsed before the failure are kept. If none were parsed, ArrayInst
                // stays null.
                if (tmp.Count != 0)
                {
                    ArrayInst = new GattmAttDesc[tmp.Count];
                    for (var i = 0; i < tmp.Count; i++)
                    {
                        ArrayInst[i] = tmp[i];
                    }
                }
            }
        }

        /// <summary>
        /// Encodes into a data block.
        /// </summary>
        /// <returns>Data block.</returns>
        public DataBlock Encode()
        {
            var ret = new DataBlock();

            foreach (var item in ArrayInst)
            {
                ret.Add(item.Encode());
            }

            return ret;
        }
    }
}
