/*
 * Holds one of three read request forms, a GattcReadSimple, a GattcReadByUuid or an array of
 * GattcReadMultiple, and encodes whichever one is selected. Each of the three typed constructors
 * sets its own property, sets the other two to null and records the choice in usedVariable. Encode
 * switches on usedVariable. The reading constructor instead tries all three forms on the same
 * bytes.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GattcReadReq : IEncodable
    {
        enum UsedVariable
        {
            Simple,
            ByUuid,
            Multiple
        }

        /// <summary>
        /// usedVariable records which form the typed constructors chose, and Alignment is fixed at
        /// 2.
        /// </summary>
        private UsedVariable usedVariable;public static int Alignment { get {return sizeof(ushort);} }

        public GattcReadSimple Simple {get; private set;}

        public GattcReadByUuid ByUuid {get; private set;}

        public GattcReadMultipleArray Multiple {get; private set;}

        public GattcReadReq(GattcReadSimple simple)
        {
            this.usedVariable = UsedVariable.Simple;
            this.Simple = simple;
            this.ByUuid = null;
            this.Multiple = null;
        }

        public GattcReadReq(GattcReadByUuid byUuid)
        {
            this.usedVariable = UsedVariable.ByUuid;
            this.ByUuid = byUuid;
            this.Simple = null;
            this.Multiple = null;
        }

        public GattcReadReq(GattcReadMultipleArray multiple)
        {
            this.usedVariable = UsedVariable.Multiple;
            this.Multiple = multiple;
            this.Simple = null;
            this.ByUuid = null;
        }

        /// <summary>
        /// Tries all three forms from the same starting offset, each on its own copy of the offset,
        /// and keeps every form that parses without throwing; a form that fails leaves its property
        /// null. The caller's offset is never moved, and usedVariable keeps its default value,
        /// Simple.
        /// </summary>
        public GattcReadReq(byte[] data, ref int offset)
        {
            try
            {
                int simpleOffset = offset;
                this.Simple = new GattcReadSimple(data, ref simpleOffset);
            }
            catch
            {
            }
            try
            {
                int byUuidOffset = offset;
                this.ByUuid = new GattcReadByUuid(data, ref byUuidOffset);
            }
            catch
            {
            }
            try
            {
                int multipleOffset = offset;
                this.Multiple = new GattcReadMultipleArray(data, ref multipleOffset);
            }
            catch
            {
            }
        }

        public DataBlock Encode()
        {
            DataBlock dataBlock = new DataBlock();
            DataBlock variant = new DataBlock();
            // Only the form selected by usedVariable is encoded; the other properties are ignored
            // even if they are set.
            switch (this.usedVariable)
            {
                case UsedVariable.Simple:
                {
                    variant = Simple.Encode();
                    break;
                }
                case UsedVariable.ByUuid:
                {
                    variant = ByUuid.Encode();
                    break;
                }
                case UsedVariable.Multiple:
                {
                    variant = Multiple.Encode();
                    break;
                }
            }
            dataBlock.Add(variant);
            for(int i = variant.Count; i < 0; i++)
            {
                dataBlock.Add(0x00);
            }
            return dataBlock;
        }
    }
}
