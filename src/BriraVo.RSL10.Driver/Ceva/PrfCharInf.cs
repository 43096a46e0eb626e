/**
 ****************************************************************************************
 *
 * @file PrfCharInf.cs
 *
 * @brief Characteristic Information structure definition.
 *
 ****************************************************************************************
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * PRF_CHAR_INF
     *
     * @brief Characteristic Information
     */
    public class PrfCharInf : IEncodable
    {
        /// <summary>
        /// Evaluates to 2, the width of the wider field type (the two 16-bit handles). Encode uses
        /// it for trailing padding.
        /// </summary>
        public static int Alignment { get { return Math.Max(Math.Max(Math.Max(Math.Max(1, 2), 2), 1), 1); } }

        // Characteristic handle
        public ushort CharHdl { get; private set; }

        // Value handle
        public ushort ValHdl { get; private set; }

        // Characteristic Properties
        public byte Prop { get; private set; }

        // Characteristic Extended properties Handle Offset
        public byte CharEhdlOff { get; private set; }

        public PrfCharInf(ushort charHdl, ushort valHdl, byte prop, byte charEhdlOff)
        {
            this.CharHdl = charHdl;
            this.ValHdl = valHdl;
            this.Prop = prop;
            this.CharEhdlOff = charEhdlOff;
        }

        /// <summary>
        /// Rounds offset up to an even value before each handle. For example, offset 5 becomes (5 +
        /// 1) / 2 * 2 = 6, while offset 6 stays 6 because 7 / 2 * 2 = 6. From 6, CharHdl is read at
        /// 6–7 and ValHdl at 8–9, Prop at 10 and CharEhdlOff at 11, leaving offset at 12 for the
        /// caller's next read.
        /// </summary>
        public PrfCharInf(byte[] data, ref int offset)
        {
            offset = (offset + 1) / 2 * 2;
            this.CharHdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = (offset + 1) / 2 * 2;
            this.ValHdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            this.Prop = Utility.ReadUInt8(data, offset++);
            this.CharEhdlOff = Utility.ReadUInt8(data, offset++);
        }

        /// <summary>
        /// Builds a 6-byte layout: CharHdl at 0–1, ValHdl at 2–3, Prop at 4, CharEhdlOff at 5. The
        /// block starts empty, so the first padding loop adds nothing. Six is already a multiple of
        /// Alignment, so the final loop adds nothing either.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock pci = new DataBlock();
            while (pci.Count % 2 != 0) pci.Add((byte)0);
            pci.Add(this.CharHdl);
            while (pci.Count % 2 != 0) pci.Add((byte)0);
            pci.Add(this.ValHdl);
            while (pci.Count % 1 != 0) pci.Add((byte)0);
            pci.Add(this.Prop);
            while (pci.Count % 1 != 0) pci.Add((byte)0);
            pci.Add(this.CharEhdlOff);
            while (pci.Count % Alignment != 0) pci.Add((byte)0);

            return pci;
        }
    }
}
