/*
 * Holds a set of dynamic PRU readings and converts them to and from a byte layout where each
 * 16-bit field sits on an even position. The array constructor reads the fields in declaration
 * order, rounding the shared offset up before each 16-bit read and leaving it just past the last
 * byte. Encode writes the same order into a new block, inserting zero bytes to keep that alignment
 * and padding the end to Alignment. The two agree only when the structure begins at an even
 * position, since decoding aligns against the absolute offset and encoding against the start of
 * its own block.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class WptcPruDynamic : IEncodable
    {
        /// <summary>
        /// This is the largest field size, 2. Encode pads the end of its block to a multiple of it,
        /// so the encoded length is even.
        /// </summary>
        public static int Alignment { get; } = Math.Max(1 /* OptionalFieldsValidity */,
                                              Math.Max(2 /* Vrect */,
                                              Math.Max(2 /* Irect */,
                                              Math.Max(2 /* Vout */,
                                              Math.Max(2 /* Iout */,
                                              Math.Max(1 /* Temperature */,
                                              Math.Max(2 /* VrectMinDyn */,
                                              Math.Max(2 /* VrectSetDyn */,
                                              Math.Max(2 /* VrectMaxDyn */,
                                              Math.Max(1 /* PruAlert */,
                                                       1 /* TesterCommand */))))))))));

        public byte OptionalFieldsValidity { get; private set; }

        public ushort Vrect { get; private set; }
        public ushort Irect { get; private set; }
        public ushort Vout { get; private set; }
        public ushort Iout { get; private set; }
        public byte Temperature { get; private set; }
        public ushort VrectMinDyn { get; private set; }
        public ushort VrectSetDyn { get; private set; }
        public ushort VrectMaxDyn { get; private set; }
        public byte PruAlert { get; private set; }
        public byte TesterCommand { get; private set; }

        public WptcPruDynamic(byte optionalFieldsValidity,
                              ushort vrect,
                              ushort irect,
                              ushort vout,
                              ushort iout,
                              byte temperature,
                              ushort vrectMinDyn,
                              ushort vrectSetDyn,
                              ushort vrectMaxDyn,
                              byte pruAlert,
                              byte testerCommand)
        {
            OptionalFieldsValidity = optionalFieldsValidity;
            Vrect = vrect;
            Irect = irect;
            Vout = vout;
            Iout = iout;
            Temperature = temperature;
            VrectMinDyn = vrectMinDyn;
            VrectSetDyn = vrectSetDyn;
            VrectMaxDyn = vrectMaxDyn;
            PruAlert = pruAlert;
            TesterCommand = testerCommand;
        }

        /// <summary>
        /// Starting at offset 0, the fields land at: validity 0, Vrect 2, Irect 4, Vout 6, Iout 8,
        /// Temperature 10, VrectMinDyn 12, VrectSetDyn 14, VrectMaxDyn 16, PruAlert 18 and
        /// TesterCommand 19, and the offset ends at 20. The caller's offset is advanced, so a
        /// following structure can be read from where this one stops.
        /// </summary>
        public WptcPruDynamic(byte[] data, ref int offset)
        {
            OptionalFieldsValidity = Utility.ReadUInt8(data, offset++);

            // Align on 2-byte
            offset = ((offset + 1) / 2) * 2;

            // After the one-byte validity field the offset is odd, so the rounding above turns 1
            // into 2 and leaves byte 1 as padding. An even offset is left unchanged.
            Vrect = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;

            // Align on 2-byte
            offset = ((offset + 1) / 2) * 2;

            Irect = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;

            // Align on 2-byte
            offset = ((offset + 1) / 2) * 2;

            Vout = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;

            // Align on 2-byte
            offset = ((offset + 1) / 2) * 2;

            Iout = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;

            // Temperature follows Iout directly because a single byte needs no alignment. This
            // leaves the offset odd again, so the next rounding skips one byte.
            Temperature = Utility.ReadUInt8(data, offset++);

            // Align on 2-byte
            offset = ((offset + 1) / 2) * 2;

            VrectMinDyn = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;

            // Align on 2-byte
            offset = ((offset + 1) / 2) * 2;

            VrectSetDyn = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;

            // Align on 2-byte
            offset = ((offset + 1) / 2) * 2;

            VrectMaxDyn = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;

            // The last two single bytes are read back to back. No end padding is skipped, so the
            // offset stops right after TesterCommand.
            PruAlert = Utility.ReadUInt8(data, offset++);
            TesterCommand = Utility.ReadUInt8(data, offset++);
        }

        /// <summary>
        /// Builds the encoding in a new DataBlock, so every alignment below is measured from the
        /// start of this block, not from its later position in a message.
        /// </summary>
        public DataBlock Encode()
        {
            // Byte align initial offset to current data block
            DataBlock lData = new DataBlock();

            // Align to 1-byte
            while (lData.Count % 1 != 0)
            {
                lData.Add(0);
            }
            lData.Add(OptionalFieldsValidity);

            // Align to 2-byte
            while (lData.Count % 2 != 0)
            {
                // After OptionalFieldsValidity the count is 1, so one zero byte is added before
                // Vrect.
                lData.Add(0);
            }
            lData.Add(Vrect);

            // Align to 2-byte
            while (lData.Count % 2 != 0)
            {
                lData.Add(0);
            }
            lData.Add(Irect);

            // Align to 2-byte
            while (lData.Count % 2 != 0)
            {
                lData.Add(0);
            }
            lData.Add(Vout);

            // Align to 2-byte
            while (lData.Count % 2 != 0)
            {
                lData.Add(0);
            }
            lData.Add(Iout);

            // Align to 1-byte
            while (lData.Count % 1 != 0)
            {
                lData.Add(0);
            }
            lData.Add(Temperature);

            // Align to 2-byte
            while (lData.Count % 2 != 0)
            {
                // After Temperature the count is odd again, so one zero byte is inserted here.
                // This matches the byte the decoder skips before VrectMinDyn.
                lData.Add(0);
            }
            lData.Add(VrectMinDyn);

            // Align to 2-byte
            while (lData.Count % 2 != 0)
            {
                lData.Add(0);
            }
            lData.Add(VrectSetDyn);

            // Align to 2-byte
            while (lData.Count % 2 != 0)
            {
                lData.Add(0);
            }
            lData.Add(VrectMaxDyn);

            // Align to 1-byte
            while (lData.Count % 1 != 0)
            {
                lData.Add(0);
            }
            lData.Add(PruAlert);
            
            // Align to 1-byte
            while (lData.Count % 1 != 0)
            {
                lData.Add(0);
            }
            lData.Add(TesterCommand);

            // Align end offset to type alignment size
            while (lData.Count % Alignment != 0)
            {
                // Pads the total length up to a multiple of Alignment. The decoding constructor
                // does not consume any such trailing bytes.
                lData.Add(0);
            }

            return lData;
        }
    }
}
