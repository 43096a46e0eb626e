/**
 ****************************************************************************************
 *
 * @file PrfSvc.cs
 *
 * @brief Service Description structure definition.
 *
 ****************************************************************************************
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * PRF_SVC
     *
     * @brief Service Description
     */
    public class PrfSvc : IEncodable
    {
        /// <summary>
        /// Evaluates to 2, since both fields are 16-bit handles.
        /// </summary>
        public static int Alignment { get { return Math.Max(Math.Max(1, 2), 2); } }

        // Service start handle
        public UInt16 Shdl { get; private set; }

        // Service end handle
        public UInt16 Ehdl { get; private set; }

        public PrfSvc(UInt16 shdl, UInt16 ehdl)
        {
            this.Shdl = shdl;
            this.Ehdl = ehdl;
        }

        /// <summary>
        /// Rounds offset up to an even value before each handle. From offset 1, offset becomes 2,
        /// Shdl is read at 2–3 and Ehdl at 4–5, and offset is left at 6. Both reads start even
        /// because the first rounding already leaves an even offset that each read advances by 2.
        /// </summary>
        public PrfSvc(byte[] data, ref int offset)
        {
            offset = (offset + 1) / 2 * 2;
            this.Shdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = (offset + 1) / 2 * 2;
            this.Ehdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }

        /// <summary>
        /// Produces 4 bytes: Shdl, then Ehdl. The block starts empty and each field is 2 bytes
        /// wide, so none of the padding loops add anything.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock ps = new DataBlock();
            while (ps.Count % 2 != 0) ps.Add((byte)0);
            ps.Add(this.Shdl);
            while (ps.Count % 2 != 0) ps.Add((byte)0);
            ps.Add(this.Ehdl);
            while (ps.Count % Alignment != 0) ps.Add((byte)0);

            return ps;
        }
    }
}
