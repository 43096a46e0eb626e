namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Attribute information.
    /// </summary>
    public class GattcSdpAttInfo : IEncodable
    {
        /// <summary>
        /// Indicates which variable is used.
        /// </summary>
        private enum UsedVariable
        {
            /// <summary>
            /// Attribute type
            /// </summary>
            AttType,
            /// <summary>
            /// Attribute characteristic
            /// </summary>
            AttChar,
            /// <summary>
            /// Attribute include
            /// </summary>
            IncSvc,
            /// <summary>
            /// Attribute basic
            /// </summary>
            Att,
        }

        /// <summary>
        /// Current used variable.
        /// </summary>
        private UsedVariable usedVariable;

        /// <summary>
        /// The alignment of this structure
        /// </summary>
        public static int Alignment
        {
            get
            {
                // Fixed at 2; it does not depend on the alignment of the variant types.
                return /*no variable*/ 2;
            }
        }

        /// <summary>
        /// Attribute variable.
        /// </summary>
        public byte AttType
        {
            get;
            private set;
        }

        /// <summary>
        /// Attribute variable.
        /// </summary>
        public GattcSdpAttChar AttChar
        {
            get;
            private set;
        }

        /// <summary>
        /// Attribute variable.
        /// </summary>
        public GattcSdpIncludeSvc IncSvc
        {
            get;
            private set;
        }

        /// <summary>
        /// Attribute variable.
        /// </summary>
        public GattcSdpAtt Att
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="attType">Attribute variable.</param>
        public GattcSdpAttInfo(byte attType)
        {
            // Each constructor records which variant is set; Encode writes only that one and
            // ignores the others.
            usedVariable = UsedVariable.AttType;
            AttType = attType;
            AttChar = null;
            IncSvc = null;
            Att = null;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="attChar">Attribute variable.</param>
        public GattcSdpAttInfo(GattcSdpAttChar attChar)
        {
            usedVariable = UsedVariable.AttChar;
            AttChar = attChar;
            AttType = 0;
            IncSvc = null;
            Att = null;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="incSvc">Attribute variable.</param>
        public GattcSdpAttInfo(GattcSdpIncludeSvc incSvc)
        {
            usedVariable = UsedVariable.IncSvc;
            IncSvc = incSvc;
            AttType = 0;
            AttChar = null;
            Att = null;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="att">Attribute variable.</param>
        public GattcSdpAttInfo(GattcSdpAtt att)
        {
            usedVariable = UsedVariable.Att;
            Att = att;
            AttType = 0;
            AttChar = null;
            IncSvc = null;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="data">The aligned data stream to parse.</param>
        /// <param name="offset">One element shall be Alignment aligned.</param>
        /// <returns>Parsed object.</returns>
        public GattcSdpAttInfo(byte[] data, ref int offset)
        {
            // Parsing does not know which variant is present, so it tries all four from the same
            // start offset. A variant whose parse throws is left at null or 0. This constructor
            // never advances the caller's offset.
            try
            {
                // AttType is read at offset without consuming the byte.
                AttType = Utility.ReadUInt8(data, offset);
            }
            catch
            {
                /* Not functional. */
            }

            try
            {
                // Each attempt works on its own copy, so an attempt that moves its copy does not
                // shift where the next one starts.
                var tmpOffset = offset;
                AttChar = new GattcSdpAttChar(data, ref tmpOffset);
            }
            catch
            {
                /* Not functional. */
            }

            try
            {
                var tmpOffset = offset;
                IncSvc = new GattcSdpIncludeSvc(data, ref tmpOffset);
            }
            catch
            {
                /* Not functional. */
            }

            try
            {
                var tmpOffset = offset;
                Att = new GattcSdpAtt(data, ref tmpOffset);
            }
            catch
            {
                /* Not functional. */
            }
        }

        /// <summary>
        /// Encodes into a data block.
        /// </summary>
        /// <returns>Data block.</returns>
        public DataBlock Encode()
        {
            // No padding is added before or after the variant; any alignment comes from the
            // variant's own Encode.
            var ret = new DataBlock();

            var encodedVariable = new DataBlock();
            // For an instance built by the byte-array constructor, usedVariable keeps its default,
            // AttType, so only that single byte is written.
            switch (usedVariable)
            {
                case UsedVariable.AttType:
                    encodedVariable.Add(AttType);
                    break;
                case UsedVariable.AttChar:
                    encodedVariable = AttChar.Encode();
                    break;
                case UsedVariable.IncSvc:
                    encodedVariable = IncSvc.Encode();
                    break;
                case UsedVariable.Att:
                    encodedVariable = Att.Encode();
                    break;
            }

            ret.Add(encodedVariable);

            return ret;
        }
    }
}
