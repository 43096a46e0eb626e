/*
 * Holds four 16-bit connection preference values and converts them to and from a layout in which
 * each value sits on a 2-byte boundary. Reading and encoding handle the fields in the same order,
 * so a block made by Encode and read back from offset 0 gives the same four values.
 */
using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapSlvPref : IEncodable
    {
        /// <summary>
        /// The largest of these sizes is 2, the size of ushort.
        /// </summary>
        public static int Alignment { get {return Math.Max(Math.Max(Math.Max(Math.Max(sizeof(byte), sizeof(ushort)), sizeof(ushort)), sizeof(ushort)), sizeof(ushort));} }

        public ushort ConIntvMin {get; private set;}

        public ushort ConIntvMax {get; private set;}

        public ushort SlaveLatency {get; private set;}

        public ushort ConnTimeout {get; private set;}

        public GapSlvPref(ushort conIntvMin, ushort conIntvMax, ushort slaveLatency, ushort connTimeout)
        {
            this.ConIntvMin = conIntvMin;
            this.ConIntvMax = conIntvMax;
            this.SlaveLatency = slaveLatency;
            this.ConnTimeout = connTimeout;
        }

        public GapSlvPref(byte[] data, ref int offset)
        {
            // Before each read, offset is rounded up to an even number. Starting from offset 3,
            // the first value is read at 4, and after all four reads offset ends at 12.
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.ConIntvMin = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.ConIntvMax = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.SlaveLatency = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            this.ConnTimeout = Utility.ReadUInt16LittleEndian(data, offset);
            offset += sizeof(ushort);
        }

        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            // On a new block the four values land at 0, 2, 4 and 6 with no padding, giving 8 bytes
            // in total.
            while(dataBlock.Count % sizeof(ushort) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.ConIntvMin);
            while(dataBlock.Count % sizeof(ushort) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.ConIntvMax);
            while(dataBlock.Count % sizeof(ushort) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.SlaveLatency);
            while(dataBlock.Count % sizeof(ushort) != 0)
            {
                dataBlock.Add(0x00);
            }
            dataBlock.Add(this.ConnTimeout);
            // 8 is already a multiple of Alignment (2), so this trailing pad adds nothing for this
            // layout.
            while(dataBlock.Count % GapSlvPref.Alignment != 0)
            {
                dataBlock.Add(0x00);
            }
            return dataBlock;
        }
    }
}
