/*
 * Holds one of seven value kinds for a WPT value indication. These are a control, PTU static, PRU
 * static, PRU dynamic, PRU alert or mode transition structure, or a 16-bit alert CCC. Each typed
 * constructor records its kind in usedVariable and sets the other properties to null or 0, and
 * Encode writes only that kind. The array constructor instead tries every kind against the same
 * starting offset and keeps each parse that does not throw.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class WptcValueIndTag : IEncodable
    {
        /// <summary>
        /// This tag names the property Encode serialises. Its first member, PruCtrl, is also the
        /// default value.
        /// </summary>
        private enum UsedVariable
        {
            PruCtrl,
            PtuStatic,
            PruStatic,
            PruDynamic,
            PruAlert,
            PruModeTransition,
            AlertCcc
        }

        /// <summary>
        /// Only the typed constructors set this. The array constructor leaves it unassigned, so it
        /// keeps the default, PruCtrl.
        /// </summary>
        private UsedVariable usedVariable;

        /// <summary>
        /// Fixed at 2. WptcValueInd rounds its offset to this before decoding the value.
        /// </summary>
        public static int Alignment { get; } = 2;

        public WptcPruControl PruCtrl { get; private set; }
        public WptcPtuStatic PtuStatic { get; private set; }
        public WptcPruStatic PruStatic { get; private set; }
        public WptcPruDynamic PruDynamic { get; private set; }
        public WptcPruAlert PruAlert { get; private set; }
        public WptcPruModeTransition PruModeTransition { get; private set; }
        public ushort AlertCcc { get; private set; }

        /// <summary>
        /// Each typed constructor follows this pattern: pick the tag, store the one value and clear
        /// the rest. Only the chosen property is left non-null or non-zero.
        /// </summary>
        public WptcValueIndTag(WptcPruControl pruCtrl)
        {
            usedVariable = UsedVariable.PruCtrl;
            PruCtrl = pruCtrl;
            PtuStatic = null;
            PruStatic = null;
            PruDynamic = null;
            PruAlert = null;
            PruModeTransition = null;
            AlertCcc = 0;
        }

        public WptcValueIndTag(WptcPtuStatic ptuStatic)
        {
            usedVariable = UsedVariable.PtuStatic;
            PtuStatic = ptuStatic;
            PruCtrl = null;
            PruStatic = null;
            PruDynamic = null;
            PruAlert = null;
            PruModeTransition = null;
            AlertCcc = 0;
        }

        public WptcValueIndTag(WptcPruStatic pruStatic)
        {
            usedVariable = UsedVariable.PruStatic;
            PruStatic = pruStatic;
            PruCtrl = null;
            PtuStatic = null;
            PruDynamic = null;
            PruAlert = null;
            PruModeTransition = null;
            AlertCcc = 0;
        }

        public WptcValueIndTag(WptcPruDynamic pruDynamic)
        {
            usedVariable = UsedVariable.PruDynamic;
            PruDynamic = pruDynamic;
            PruCtrl = null;
            PtuStatic = null;
            PruStatic = null;
            PruAlert = null;
            PruModeTransition = null;
            AlertCcc = 0;
        }

        public WptcValueIndTag(WptcPruAlert pruAlert)
        {
            usedVariable = UsedVariable.PruAlert;
            PruAlert = pruAlert;
            PruCtrl = null;
            PtuStatic = null;
            PruStatic = null;
            PruDynamic = null;
            PruModeTransition = null;
            AlertCcc = 0;
        }

        public WptcValueIndTag(WptcPruModeTransition pruModeTransition)
        {
            usedVariable = UsedVariable.PruModeTransition;
            PruModeTransition = pruModeTransition;
            PruCtrl = null;
            PtuStatic = null;
            PruStatic = null;
            PruDynamic = null;
            PruAlert = null;
            AlertCcc = 0;
        }
        
        public WptcValueIndTag(ushort alertCcc)
        {
            usedVariable = UsedVariable.AlertCcc;
            AlertCcc = alertCcc;
            PruCtrl = null;
            PtuStatic = null;
            PruStatic = null;
            PruDynamic = null;
            PruAlert = null;
            PruModeTransition = null;
        }

        /// <summary>
        /// Every attempt works on its own copy of offset, so all kinds are parsed from the same
        /// position and the caller's offset is never advanced. A parse that throws leaves its
        /// property at null, or AlertCcc at 0. Several properties can be filled from the same bytes
        /// at once, each reading them under its own layout.
        /// </summary>
        public WptcValueIndTag(byte[] data,
                               ref int offset)
        {
            try
            {
                int lOffset = offset;
                // Any exception an attempt throws is caught below, so one failed format does not
                // stop the later attempts.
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
                int lOffset = offset;
                PruStatic = new WptcPruStatic(data, ref lOffset);
            }
            catch
            {
                // No content with that format
            }
            try
            {
                int lOffset = offset;
                PruDynamic = new WptcPruDynamic(data, ref lOffset);
            }
            catch
            {
                // No content with that format
            }
            try
            {
                int lOffset = offset;
                PruAlert = new WptcPruAlert(data, ref lOffset);
            }
            catch
            {
                // No content with that format
            }
            try
            {
                int lOffset = offset;
                PruModeTransition = new WptcPruModeTransition(data, ref lOffset);
            }
            catch
            {
                // No content with that format
            }
            try
            {
                // Align to AlertCcc
                int lOffset = ((offset + 1) / 2) * 2;
                // Reads the two bytes at the first even offset at or after offset. From offset 3,
                // it reads positions 4 and 5.
                AlertCcc = Utility.ReadUInt16LittleEndian(data, lOffset);
            }
            catch
            {
                // No content with that format
            }
        }

        /// <summary>
        /// Encodes only the kind named by usedVariable and ignores any other properties the array
        /// constructor filled. For an object built that way, the PruCtrl branch is taken.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock lData = new DataBlock();

            // Encode Value
            DataBlock lValue = new DataBlock();
            switch (usedVariable)
            {
                case UsedVariable.PruCtrl:
                    lValue = PruCtrl.Encode();
                    break;
                case UsedVariable.PtuStatic:
                    lValue = PtuStatic.Encode();
                    break;
                case UsedVariable.PruStatic:
                    lValue = PruStatic.Encode();
                    break;
                case UsedVariable.PruDynamic:
                    lValue = PruDynamic.Encode();
                    break;
                case UsedVariable.PruAlert:
                    lValue = PruAlert.Encode();
                    break;
                case UsedVariable.PruModeTransition:
                    lValue = PruModeTransition.Encode();
                    break;
                case UsedVariable.AlertCcc:
                    // AlertCcc is added as a 16-bit value straight into the block, with no
                    // alignment or end padding of its own.
                    lValue.Add(AlertCcc);
                    break;
            }

            // Insert Value
            lData.Add(lValue);

            // Only the value bytes are added, with no byte identifying the kind. The kind cannot
            // be recovered from this output alone.
            return lData;
        }
    }
}
