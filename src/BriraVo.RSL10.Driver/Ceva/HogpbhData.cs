using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogpbhData</c> class represents data depending on the requested indication value.
    /// ProtoMode will be parsed if INFO_PROTO_MODE is requested.
    /// NtfCfg will be received if INFO_HIDS_NTF_CFG is requested
    /// Report will be received if INFO_REPORT_BOOT is requested
    /// </summary>
    public class HogpbhData : IEncodable
    {
        #region Static Properties

        /// <summary>
        /// Minimum alignment of <c>HogpbhData</c> structure.
        /// </summary>
        public static int Alignment
        {
            // Two bytes, the width of NtfCfg, the widest scalar member; the byte-array constructor
            // rounds the offset up to this before reading NtfCfg, so an offset of 3 becomes 4.
            get { return sizeof(ushort); }
        }

        #endregion

        #region Instance Properties

        /// <summary>
        /// Optional field.
        /// </summary>
        public byte ProtoMode { get; private set; }

        /// <summary>
        /// Optional field.
        /// </summary>
        public ushort NtfCfg { get; private set; }

        /// <summary>
        /// Boot report descriptor
        /// </summary>
        public HogpbhBootReport Report { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Variable used by the instance when encoding.
        /// </summary>
        private UsedVariable usedVariable;

        /// <summary>
        /// How the variable is used by an instance.
        /// </summary>
        private enum UsedVariable
        {
            /// <summary>
            /// ProtoMode must stay 0 because the byte-array constructor never sets usedVariable.
            /// Such an instance keeps the default 0, and Encode then writes only ProtoMode.
            /// </summary>
            ProtoMode = 0,
            NtfCfg,
            Report
        }

        /// <summary>
        /// Constructor of the <c>HogpbhData</c> class. Initializes all fields to default values.
        /// The HOGPBH only supports one report descriptor in boot mode
        /// It is not currently used and will always be NULL
        /// </summary>
        /// <param name="protoMode">Optional protocol mode</param>
        public HogpbhData(byte protoMode)
        {
            // ProtoMode variable is used
            usedVariable = UsedVariable.ProtoMode;
            // Initialize the instance
            ProtoMode = protoMode; NtfCfg = 0; Report = null;
        }

        /// <summary>
        /// Constructor of the <c>HogpbhData</c> class. Initializes all fields to default values.
        /// The HOGPBH only supports one report descriptor in boot mode
        /// It is not currently used and will always be NULL
        /// </summary>
        /// <param name="ntfCfg">Optional notification configuration</param>
        public HogpbhData(ushort ntfCfg)
        {
            // NtfCfg variable is used
            usedVariable = UsedVariable.NtfCfg;
            // Initialize the instance
            NtfCfg = ntfCfg; ProtoMode = 0; Report = null;
        }

        /// <summary>
        /// Constructor of the <c>HogpbhData</c> class. Initializes all fields to default values.
        /// </summary>
        /// <param name="report">Report descriptor</param>
        public HogpbhData(HogpbhBootReport report)
        {
            // Report variable is used
            usedVariable = UsedVariable.Report;
            // Initialize the instance
            Report = report; ProtoMode = 0; NtfCfg = 0;
        }

        /// <summary>
        /// Constructor of the <c>HogpbhData</c> class from a byte array.
        /// </summary>
        /// <param name="data">Byte array to read from.</param>
        /// <param name="offset">Byte offset in the byte array of the data to decode.</param>
        public HogpbhData(byte[] data, ref int offset)
        {
            // Retrieve ProtoMode parameter
            try { ProtoMode = Utility.ReadUInt8(data, offset); } catch { }
            // Align the position in the array
            int tempOffset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            // Retrieve NtfCfg parameter
            try { NtfCfg = Utility.ReadUInt16LittleEndian(data, tempOffset); } catch { }
            // Retrieve Report parameter
            try { int tempOffset2 = offset; Report = new HogpbhBootReport(data, ref tempOffset2); } catch { }
        }

        /// <summary>
        /// Encode the <c>HogpbhData</c> instance into a byte array.
        /// </summary>
        /// <returns>Byte array corresponding to the encoded value.</returns>
        public DataBlock Encode()
        {
            // Initialize the encoding data area
            DataBlock data = new DataBlock();
            DataBlock dataToEncode = new DataBlock();

            // Exactly one member is written, chosen by the constructor that built the instance.
            // The encoding is therefore a single byte, a 16-bit value or the report's own bytes,
            // never a combination.
            switch (usedVariable)
            {
                case UsedVariable.ProtoMode:
                    {
                        dataToEncode.Add(ProtoMode);
                        break;
                    }

                case UsedVariable.NtfCfg:
                    {
                        // The ushort overload of Add is chosen by the property's static type,
                        // unlike the byte overload used for ProtoMode above.
                        dataToEncode.Add(NtfCfg);
                        break;
                    }

                case UsedVariable.Report:
                    {
                        // Report.Encode() replaces the empty block instead of adding to it. A null
                        // report passed to the constructor makes this line throw
                        // NullReferenceException.
                        dataToEncode = Report.Encode();
                        break;
                    }
            }

            // Add the encoded data
            data.Add(dataToEncode);

            // Return data array
            return (data);
        }

        #endregion
    }
}
