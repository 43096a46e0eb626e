/*
 * Holds an alert byte, a mode transition byte and a BdAddr, and converts them to and from bytes
 * with the address placed on a BdAddr.Alignment boundary. The array constructor reads the two
 * bytes, rounds the offset up, then lets BdAddr continue with the same offset. Encode pads with
 * zeros to the same boundary before the address and to Alignment at the end.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class WptcPruModeTransition : IEncodable
    {
        /// <summary>
        /// This is the larger of 1 and BdAddr.Alignment, so it follows whatever alignment BdAddr
        /// declares.
        /// </summary>
        public static int Alignment { get; } = Math.Max(1 /* PruAlert */,
                                              Math.Max(1 /* ModeTransition */,
                                                       BdAddr.Alignment /* Addr */));

        public byte Alert { get; private set; }
        public byte ModeTransition { get; private set; }
        public BdAddr Addr { get; private set; }

        public WptcPruModeTransition(byte alert,
                                     byte modeTransition,
                                     BdAddr addr)
        {
            Alert = alert;
            ModeTransition = modeTransition;
            Addr = addr;
        }

        public WptcPruModeTransition(byte[] data,
                                     ref int offset)
        {
            Alert = Utility.ReadUInt8(data, offset++);
            ModeTransition = Utility.ReadUInt8(data, offset++);

            // Align to BdAddr
            offset = ((offset + BdAddr.Alignment - 1) / BdAddr.Alignment) * BdAddr.Alignment;
            // The offset is rounded up to a multiple of the alignment. For an alignment of 4,
            // offset 2 becomes (2+3)/4*4 = 4.
            Addr = new BdAddr(data, ref offset);
        }

        public DataBlock Encode()
        {
            // Byte align initial offset to current data block
            DataBlock lData = new DataBlock();

            // Align to 1-byte
            while (lData.Count % 1 != 0)
            {
                lData.Add(0);
            }
            lData.Add(Alert);

            // Align to 1-byte
            while (lData.Count % 1 != 0)
            {
                lData.Add(0);
            }
            lData.Add(ModeTransition);

            // Align to BdAddr
            while (lData.Count % BdAddr.Alignment != 0)
            {
                lData.Add(0);
            }
            lData.Add(Addr.Encode());

            // Align end offset to type alignment size
            while (lData.Count % Alignment != 0)
            {
                lData.Add(0);
            }

            return lData;
        }
    }
}
