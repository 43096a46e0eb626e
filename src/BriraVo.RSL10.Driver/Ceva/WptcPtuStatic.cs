/*
 * Holds the static PTU parameters as nine single-byte fields and converts them to and from nine
 * consecutive bytes. Because every field is one byte, neither direction inserts padding. The array
 * constructor reads the bytes in declaration order and advances the caller's offset by 9, and
 * Encode appends them in the same order.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class WptcPtuStatic : IEncodable
    {
        /// <summary>
        /// Every listed size is 1, so the alignment is 1 and the layout is byte-packed.
        /// </summary>
        public static int Alignment { get; } = Math.Max(1 /* OptionalFieldsValidity */,
                                              Math.Max(1 /* PtuPower */,
                                              Math.Max(1 /* PtuMaxSourceImpedance */,
                                              Math.Max(1 /* PtuMaxLoadResistance */,
                                              Math.Max(1 /* PtuClass */,
                                              Math.Max(1 /* HardwareRev */,
                                              Math.Max(1 /* FirmwareRev */,
                                              Math.Max(1 /* ProtocolRev */,
                                              Math.Max(1 /* PtuNumDevicesSupported */,
                                                       1 /* PtuMaxOutputPower */)))))))));

        /// <summary>
        /// The declaration order below is the order used by both the decoding constructor and
        /// Encode. Keep all three in step when adding or moving a field.
        /// </summary>
        public byte OptionalFieldsValidity { get; private set; }
        public byte PtuPower { get; private set; }
        public byte PtuMaxSourceImpedance { get; private set; }
        public byte PtuMaxLoadResistance { get; private set; }
        public byte PtuClass { get; private set; }
        public byte HardwareRev { get; private set; }
        public byte FirmwareRev { get; private set; }
        public byte ProtocolRev { get; private set; }
        public byte PtuNumDevicesSupported { get; private set; }

        /// <summary>
        /// Stores the values as given, with no range checks, so any byte is accepted for each
        /// field.
        /// </summary>
        public WptcPtuStatic(byte optionalFieldsValidity,
                             byte ptuPower,
                             byte ptuMaxSourceImpedance,
                             byte ptuMaxLoadResistance,
                             byte ptuClass,
                             byte hardwareRev,
                             byte firmwareRev,
                             byte protocolRev,
                             byte ptuNumDevicesSupported)
        {
            OptionalFieldsValidity = optionalFieldsValidity;
            PtuPower = ptuPower;
            PtuMaxSourceImpedance = ptuMaxSourceImpedance;
            PtuMaxLoadResistance = ptuMaxLoadResistance;
            PtuClass = ptuClass;
            HardwareRev = hardwareRev;
            FirmwareRev = firmwareRev;
            ProtocolRev = protocolRev;
            PtuNumDevicesSupported = ptuNumDevicesSupported;
        }

        /// <summary>
        /// Reads nine bytes starting at offset. From offset 5, for example, it consumes positions 5
        /// through 13 and leaves the offset at 14.
        /// </summary>
        public WptcPtuStatic(byte[] data, ref int offset)
        {
            OptionalFieldsValidity = Utility.ReadUInt8(data, offset++);
            PtuPower = Utility.ReadUInt8(data, offset++);
            PtuMaxSourceImpedance = Utility.ReadUInt8(data, offset++);
            PtuMaxLoadResistance = Utility.ReadUInt8(data, offset++);
            PtuClass = Utility.ReadUInt8(data, offset++);
            HardwareRev = Utility.ReadUInt8(data, offset++);
            FirmwareRev = Utility.ReadUInt8(data, offset++);
            ProtocolRev = Utility.ReadUInt8(data, offset++);
            // This is the last field read. The offset is not rounded afterwards, which is
            // consistent with Alignment being 1.
            PtuNumDevicesSupported = Utility.ReadUInt8(data, offset++);
        }

        /// <summary>
        /// Produces a block of nine bytes in declaration order, the same bytes the decoding
        /// constructor reads.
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

            // Align to 1-byte
            while (lData.Count % 1 != 0)
            {
                lData.Add(0);
            }
            lData.Add(PtuPower);

            // Align to 1-byte
            while (lData.Count % 1 != 0)
            {
                lData.Add(0);
            }
            lData.Add(PtuMaxSourceImpedance);

            // Align to 1-byte
            while (lData.Count % 1 != 0)
            {
                lData.Add(0);
            }
            lData.Add(PtuMaxLoadResistance);

            // Align to 1-byte
            while (lData.Count % 1 != 0)
            {
                lData.Add(0);
            }
            lData.Add(PtuClass);

            // Align to 1-byte
            while (lData.Count % 1 != 0)
            {
                lData.Add(0);
            }
            lData.Add(HardwareRev);

            // Align to 1-byte
            while (lData.Count % 1 != 0)
            {
                lData.Add(0);
            }
            lData.Add(FirmwareRev);

            // Align to 1-byte
            while (lData.Count % 1 != 0)
            {
                lData.Add(0);
            }
            lData.Add(ProtocolRev);

            // Align to 1-byte
            while (lData.Count % 1 != 0)
            {
                lData.Add(0);
            }
            // PtuNumDevicesSupported is the ninth and final byte, at position 8 of the block.
            lData.Add(PtuNumDevicesSupported);

            // Align end offset to type alignment size
            while (lData.Count % Alignment != 0)
            {
                // Alignment is 1, so the length of 9 is already a multiple and no padding is
                // added.
                lData.Add(0);
            }

            return lData;
        }
    }
}
