/*
 * Holds one of three writable values and encodes whichever one its constructor selected: a control
 * structure, a PTU static structure or a 16-bit alert CCC. The typed constructors set usedVariable
 * and clear the other two properties. The array constructor instead tries all three formats from
 * the same offset, does not advance it, and keeps each that parses.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class WptcWriteValueTag : IEncodable
    {
        private enum UsedVariable
        {
            PruCtrl,
            PtuStatic,
            AlertCcc
        }

        /// <summary>
        /// Chooses the Encode branch. When the object comes from the array constructor, it stays at
        /// its default, PruCtrl.
        /// </summary>
        private UsedVariable usedVariable;

        /// <summary>
        /// Fixed at 2. WptcWriteCmd pads before the value to reach this boundary.
        /// </summary>
        public static int Alignment { get; } = 2;

        public WptcPruControl PruCtrl { get; private set; }
        public WptcPtuStatic PtuStatic { get; private set; }
        public ushort AlertCcc { get; private set; }

        public WptcWriteValueTag(WptcPruControl pruCtrl)
        {
            usedVariable = UsedVariable.PruCtrl;
            PruCtrl = pruCtrl;
            PtuStatic = null;
            AlertCcc = 0;
        }

        public WptcWriteValueTag(WptcPtuStatic ptuStatic)
        {
            usedVariable = UsedVariable.PtuStatic;
            PtuStatic = ptuStatic;
            PruCtrl = null;
            AlertCcc = 0;
        }

        public WptcWriteValueTag(ushort alertCcc)
        {
            usedVariable = UsedVariable.AlertCcc;
            AlertCcc = alertCcc;
            PruCtrl = null;
            PtuStatic = null;
        }

        public WptcWriteValueTag(byte[] data,
                             ref int offset)
        {
            try
            {
                int lOffset = offset;
                PruCtrl = new WptcPruControl(data, ref lOffset);
            }
            catch
            {
                // No content with that format
            }
            try
            {
                int lOffset = offset;
                PtuStatic = new WptcPtuStatic(data, ref lOffset);
            }
            catch
            {
                // No content with that format
            }
            try
            {
                // Align to AlertCcc
                int lOffset = ((offset + 1) / 2) * 2;
                // Reads from the next even offset, so offset 1 reads positions 2 and 3. A failure
                // leaves AlertCcc at 0.
                AlertCcc = Utility.ReadUInt16LittleEndian(data, lOffset);
            }
            catch
            {
                // No content with that format
            }
        }

        public DataBlock Encode()
        {
            DataBlock lData = new DataBlock();

            // Encode Value
            DataBlock lValue = new DataBlock();
            // Only the selected kind is written, with no byte marking which kind it is.
            switch (usedVariable)
            {
                case UsedVariable.PruCtrl:
                    lValue = PruCtrl.Encode();
                    break;
                case UsedVariable.PtuStatic:
                    lValue = PtuStatic.Encode();
                    break;
                case UsedVariable.AlertCcc:
                    lValue.Add(AlertCcc);
                    break;
            }

            // Insert Value
            lData.Add(lValue);

            return lData;
        }
    }
}
