/**
 ****************************************************************************************
 *
 * @file PrfCharPresFmt.cs
 *
 * @brief Characteristic Presentation Format structure definition.
 *
 ****************************************************************************************
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * PRF_CHAR_PRES_FMT
     *
     * @brief Service Characteristic format as per [Bluetooth spec v4.0,Vol. 3, Part G]
     */
    public class PrfCharPresFmt : IEncodable
    {
        /// <summary>
        /// Evaluates to 2, set by the two 16-bit fields Unit and Description. Encode pads its
        /// output to a multiple of this.
        /// </summary>
        public static int Alignment { get { return Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(1, 2), 2), 1), 1), 1); } }

        // Unit (The Unit is a UUID)
        public ushort Unit { get; private set; }

        // Description
        public ushort Description { get; private set; }

        // Format
        public byte Format { get; private set; }

        // Exponent
        public byte Exponent { get; private set; }

        // Name space
        public byte NamespaceField { get; private set; }

        public PrfCharPresFmt(ushort unit, ushort description, byte format, byte exponent, byte namespaceField)
        {
            this.Unit = unit;
            this.Description = description;
            this.Format = format;
            this.Exponent = exponent;
            this.NamespaceField = namespaceField;
        }

        /// <summary>
        /// Aligns offset to an even value before each 16-bit field, then reads the three single
        /// bytes with no gaps. Starting at offset 3, offset becomes 4: Unit is at 4–5, Description
        /// at 6–7, Format at 8, Exponent at 9 and NamespaceField at 10. Offset ends at 11. That is
        /// seven bytes consumed, so the pad byte Encode appends is not skipped here.
        /// </summary>
        public PrfCharPresFmt(byte[] data, ref int offset)
        {
            offset = (offset + 1) / 2 * 2;
            this.Unit = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = (offset + 1) / 2 * 2;
            this.Description = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            this.Format = Utility.ReadUInt8(data, offset++);
            this.Exponent = Utility.ReadUInt8(data, offset++);
            this.NamespaceField = Utility.ReadUInt8(data, offset++);
        }

        /// <summary>
        /// Writes Unit at 0–1, Description at 2–3, then Format, Exponent and NamespaceField at 4, 5
        /// and 6. That gives 7 bytes. The closing loop adds one zero so the block is 8 bytes long,
        /// a multiple of Alignment. A decoder reading this output must therefore expect that extra
        /// byte after NamespaceField.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock pcpf = new DataBlock();
            while (pcpf.Count % 2 != 0) pcpf.Add((byte)0);
            pcpf.Add(this.Unit);
            while (pcpf.Count % 2 != 0) pcpf.Add((byte)0);
            pcpf.Add(this.Description);
            while (pcpf.Count % 1 != 0) pcpf.Add((byte)0);
            pcpf.Add(this.Format);
            while (pcpf.Count % 1 != 0) pcpf.Add((byte)0);
            pcpf.Add(this.Exponent);
            while (pcpf.Count % 1 != 0) pcpf.Add((byte)0);
            pcpf.Add(this.NamespaceField);
            while (pcpf.Count % Alignment != 0) pcpf.Add((byte)0);

            return pcpf;
        }
    }
}
