using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Glucose filter
    /// </summary>
    public class GlpFilter : IEncodable
    {
        /// <summary>
        /// Alignment of data block
        /// </summary>
        public static int Alignment
        {
            // This evaluates to GlpFilterUnion.Alignment, which is 4, because the two operator
            // bytes need only 1.
            get { return Math.Max(Math.Max(Math.Max(1, 1), 1), GlpFilterUnion.Alignment); }
        }

        /// <summary>
        /// Gets or sets the functional operator, use GlpOperator class
        /// </summary>
        public byte FuncOperator { get; private set; }

        /// <summary>
        /// Filter Type (0:Sequence Number, 1: User Facing Time)
        /// </summary>
        public byte FilterType { get; private set; }

        /// <summary>
        /// GLPC Filter structure
        /// </summary>
        public GlpFilterUnion Val { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpFilter class.
        /// </summary>
        /// <param name="funcOperator">Functional operator, use GlpOperator class</param>
        /// <param name="filterType">Filter Type (0:Sequence Number, 1: User Facing Time)</param>
        /// <param name="val">GLPC Filter structure</param>
        public GlpFilter(byte funcOperator, byte filterType, GlpFilterUnion val)
        {
            this.FuncOperator = funcOperator;
            this.FilterType = filterType;
            this.Val = val;
        }

        /// <summary>
        /// Initializes a new instance of the GlpFilter class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlpFilter(byte[] data, ref int offset)
        {
            // parse  funcOperator value
            this.FuncOperator = Utility.ReadUInt8(data, offset++);

            // parse  filterType value
            this.FilterType = Utility.ReadUInt8(data, offset++);

            // Two bytes are read before the union, so from an aligned start the offset is 2 here
            // and rounds up to 4, skipping two padding bytes. From offset 8 the union starts at
            // 12.
            offset = ((offset + GlpFilterUnion.Alignment - 1) / GlpFilterUnion.Alignment) * GlpFilterUnion.Alignment;
            this.Val = new GlpFilterUnion(data, ref offset);
        }

        /// <summary>
        /// Encode an instance to DataBlock
        /// </summary>
        /// <returns> An instance of DataBlock</returns>
        public DataBlock Encode()
        {
            DataBlock dblock = new DataBlock();

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add funcOperator value
            dblock.Add(this.FuncOperator);

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add filterType value
            dblock.Add(this.FilterType);

            // padding minimal zero to align datablock with GlpFilterUnion.Alignment
            while (dblock.Count % GlpFilterUnion.Alignment != 0)
            {
                dblock.Add((byte)0);
            }
            // From the block start the layout is funcOperator at byte 0, filterType at byte 1,
            // zero bytes 2 and 3, then the union from byte 4. The final fill rounds the total up
            // to a multiple of 4.
            dblock.Add(this.Val.Encode());

            // fill minimal bytes to align to Alignment
            while (dblock.Count % Alignment != 0)
            {
                dblock.Add((byte)0);
            }

            return dblock;
        }
    }
}
