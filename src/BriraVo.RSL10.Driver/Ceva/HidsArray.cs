namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Bounded data structure to handle HOGPBH parameter
    /// </summary>
    public class HidsArray : IEncodable
    {
        /// <summary>
        /// Maximum content
        /// </summary>
        public static readonly int ArrayLength = 2;

        /// <summary>
        /// Alignment of data block
        /// </summary>
        public static int Alignment
        {
            // The array aligns the same way as its element type.
            get { return HogpbhContent.Alignment; }
        }

        /// <summary>
        /// way to see data structure in array format
        /// </summary>
        public HogpbhContent[] ArrayInst { get; private set; }

        /// <summary>
        /// Initializes a new instance of the HidsArray class.
        /// </summary>
        /// <param name="data">data array</param>
        public HidsArray(HogpbhContent[] data)
        {
            this.ArrayInst = data;
        }

        /// <summary>
        /// Initializes a new instance of the HidsArray class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public HidsArray(byte[] data, ref int offset)
        {
            this.ArrayInst = new HogpbhContent[ArrayLength];
            for (int i = 0; i < ArrayLength; i++)
            {
                offset = ((offset + HogpbhContent.Alignment - 1) / HogpbhContent.Alignment) * HogpbhContent.Alignment;
                // Each element is decoded from the next position aligned to
                // HogpbhContent.Alignment. Exactly ArrayLength elements are read, regardless of
                // how much the data holds.
                this.ArrayInst[i] = new HogpbhContent(data, ref offset);
            }
        }

        /// <summary>
        /// Encode an instance to DataBlock
        /// </summary>
        /// <returns> An instance of DataBlock</returns>
        public DataBlock Encode()
        {
            DataBlock dblock = new DataBlock();

            // encode the array. array does not require right alignment
            for (int i = 0; i < ArrayLength; i++)
            {
                // ArrayInst must hold at least ArrayLength elements or this throws, and elements
                // beyond the second are not encoded.
                dblock.Add(this.ArrayInst[i].Encode());
            }

            return dblock;
        }
    }
}
