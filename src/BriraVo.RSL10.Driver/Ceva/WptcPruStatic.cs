/*
 * Holds the static PRU parameters, seven single-byte fields followed by four 16-bit fields, and
 * converts them to and from a byte layout where the 16-bit fields sit on even positions. The array
 * constructor reads in declaration order and advances the caller's offset past the last field.
 * Encode rebuilds the same order in a fresh block, padding with zeros where the decoder skips
 * bytes. DeltaR1Value is read and written whether or not DeltaR1ValuePresent is set.
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    public class WptcPruStatic : IEncodable
    {
        /// <summary>
        /// This evaluates to 2, the size of the widest field. Encode pads the end of its block to
        /// this.
        /// </summary>
        public static int Alignment { get; } = Math.Max(1 /* DeltaR1ValuePresent */,
                                               Math.Max(1 /* ProtocolRevision */,
                                               Math.Max(1 /* PruCategory */,
                                               Math.Max(1 /* PruInformation */,
                                               Math.Max(1 /* HardwareRev */,
                                               Math.Max(1 /* FirmwareRev */,
                                               Math.Max(1 /* PrectMax*/,
                                               Math.Max(2 /* VrectMinStatic */,
                                               Math.Max(2 /* VrectHighStatic */,
                                               Math.Max(2 /* VrectSet */,
                                                        2 /* DeltaR1Value */))))))))));
        
        public byte DeltaR1ValuePresent { get; private set; }
        public byte ProtocolRevision { get; private set; }
        public byte PruCategory { get; private set; }
        public byte PruInformation { get; private set; }
        public byte HardwareRev { get; private set; }
        public byte FirmwareRev { get; private set; }
        public byte PrectMax { get; private set; }
        /// <summary>
        /// VrectMinStatic, VrectHighStatic, VrectSet and DeltaR1Value are the 16-bit fields that
        /// give this layout its 2-byte alignment.
        /// </summary>
        public ushort VrectMinStatic { get; private set; }
        public ushort VrectHighStatic { get; private set; }
        public ushort VrectSet { get; private set; }
        public ushort DeltaR1Value { get; private set; }

        public WptcPruStatic(byte deltaR1ValuePresent,
                             byte protocolRevision,
                             byte pruCategory,
                             byte pruInformation,
                             byte hardwareRev,
                             byte firmwareRev,
                             byte prectMax,
                             ushort vrectMinStatic,
                             ushort vrectHighStatic,
                             ushort vrectSet,
                             ushort deltaR1Value)
        {
            DeltaR1ValuePresent = deltaR1ValuePresent;
            ProtocolRevision = protocolRevision;
            PruCategory = pruCategory;
            PruInformation = pruInformation;
            HardwareRev = hardwareRev;
            FirmwareRev = firmwareRev;
            PrectMax = prectMax;
            VrectMinStatic = vrectMinStatic;
            VrectHighStatic = vrectHighStatic;
            VrectSet = vrectSet;
            DeltaR1Value = deltaR1Value;
        }

        /// <summary>
        /// From offset 0, the seven bytes fill positions 0 to 6, offset 7 is rounded to 8, and the
        /// 16-bit fields occupy 8, 10, 12 and 14, leaving the offset at 16. From offset 1, the
        /// bytes fill 1 to 7 and 8 is already even, so the 16-bit fields start at 8 with no gap.
        /// </summary>
        public WptcPruStatic(byte[] data, ref int offset)
        {
            DeltaR1ValuePresent = Utility.ReadUInt8(data, offset++);
            ProtocolRevision = Utility.ReadUInt8(data, offset++);
            PruCategory = Utility.ReadUInt8(data, offset++);
            PruInformation = Utility.ReadUInt8(data, offset++);
            HardwareRev = Utility.ReadUInt8(data, offset++);
            FirmwareRev = Utility.ReadUInt8(data, offset++);
            PrectMax = Utility.ReadUInt8(data, offset++);

            // Align on 2-byte
            offset = ((offset + 1) / 2) * 2;

            VrectMinStatic = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;

            // Align on 2-byte
            offset = ((offset + 1) / 2) * 2;

            // Each 16-bit read ends on an even offset. Once the first rounding has aligned the
            // offset, this rounding and the two after it leave it unchanged.
            VrectHighStatic = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;

            // Align on 2-byte
            offset = ((offset + 1) / 2) * 2;

            VrectSet = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;

            // Align on 2-byte
            offset = ((offset + 1) / 2) * 2;

            DeltaR1Value = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }

        /// <summary>
        /// Alignment is counted from the start of this new block. That matches the decoder only
        /// when the structure starts at an even position in the source data.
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
            lData.Add(DeltaR1ValuePresent);

            // Align to 1-byte
            while (lData.Count % 1 != 0)
            {
                lData.Add(0);
            }
            lData.Add(ProtocolRevision);

            // Align to 1-byte
            while (lData.Count % 1 != 0)
            {
                lData.Add(0);
            }
            lData.Add(PruCategory);

            // Align to 1-byte
            while (lData.Count % 1 != 0)
            {
                lData.Add(0);
            }
            lData.Add(PruInformation);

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
            lData.Add(PrectMax);

            // Align to 2-byte
            while (lData.Count % 2 != 0)
            {
                // The seven single bytes leave the count at 7, so exactly one zero byte goes in
                // here before VrectMinStatic.
                lData.Add(0);
            }
            lData.Add(VrectMinStatic);

            // Align to 2-byte
            while (lData.Count % 2 != 0)
            {
                lData.Add(0);
            }
            lData.Add(VrectHighStatic);

            // Align to 2-byte
            while (lData.Count % 2 != 0)
            {
                lData.Add(0);
            }
            lData.Add(VrectSet);

            // Align to 2-byte
            while (lData.Count % 2 != 0)
            {
                lData.Add(0);
            }
            lData.Add(DeltaR1Value);

            // Align end offset to type alignment size
            while (lData.Count % Alignment != 0)
            {
                // Pads the length up to a multiple of Alignment. The decoding constructor stops
                // after DeltaR1Value and skips no such trailing bytes.
                lData.Add(0);
            }

            return lData;
        }
    }
}
