using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogpdHidsCfg</c> class represents HIDS Features.
    /// </summary>
    public class HogpdHidsCfg : IEncodable
    {
        #region Static Properties

        /// <summary>
        /// Minimum alignment of <c>HogpdHidsCfg</c> structure.
        /// </summary>
        public static int Alignment
        {
            get { return Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(sizeof(byte), sizeof(byte)), sizeof(byte)), Byte5Array.Alignment), Byte5Array.Alignment), HidsHidInfo.Alignment), HogpdExtRef.Alignment); }
        }

        #endregion

        #region Instance Properties

        /// <summary>
        /// Unique configuration/feature value of one HIDS for a given sensor.
        /// </summary>
        public byte SvcFeatures { get; private set; }

        /// <summary>
        /// Number of HID report characteristic instances.
        /// </summary>
        public byte ReportNb { get; private set; }

        /// <summary>
        /// Report notification configuration.
        /// </summary>
        public Byte5Array ReportCharCfg { get; private set; }

        /// <summary>
        /// Report identifiers: Each entry value equals ’00’ when an Input, an Output, and a Feature report are present,
        /// otherwise it equals the Report ID associated to the current instance of the Report Characteristic type. When
        /// the connection type is Direct (i.e.. ConType = 1), all the entries are set to ’00’.
        /// </summary>
        public Byte5Array ReportId { get; private set; }

        /// <summary>
        /// HID information characteristic.
        /// </summary>
        public HidsHidInfo HidInfo { get; private set; }

        /// <summary>
        /// HID external reference.
        /// </summary>
        public HogpdExtRef ExtRef { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogpdHidsCfg</c> class. Initializes all fields to default values.
        /// </summary>
        /// <param name="svcFeatures">Unique configuration/feature value of one HIDS for a given sensor (default value: 0)</param>
        /// <param name="reportNb">Number of HID report characteristic instances (default value: 0)</param>
        /// <param name="reportCharCfg">Report notification configuration (default value: 0)</param>
        /// <param name="reportId">Report identifiers (default value: 0)</param>
        /// <param name="hidInfo">HID information characteristic (default value: 0)</param>
        /// <param name="extRef">HID external reference (default value: 0)</param>
        public HogpdHidsCfg(byte svcFeatures, byte reportNb, Byte5Array reportCharCfg, Byte5Array reportId, HidsHidInfo hidInfo, HogpdExtRef extRef)
        {
            // Initialize the instance
            SvcFeatures = svcFeatures; ReportNb = reportNb; ReportCharCfg = reportCharCfg; ReportId = reportId; HidInfo = hidInfo; ExtRef = extRef;
        }

        /// <summary>
        /// Constructor of the <c>HogpdHidsCfg</c> class from a byte array.
        /// </summary>
        /// <param name="data">Byte array to read from.</param>
        /// <param name="offset">Byte offset in the byte array of the data to decode.</param>
        public HogpdHidsCfg(byte[] data, ref int offset)
        {
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve SvcFeatures parameter
            SvcFeatures = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve ReportNb parameter
            ReportNb = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
            // Align the position in the array
            offset = (offset + Byte5Array.Alignment - 1) / Byte5Array.Alignment * Byte5Array.Alignment;
            // Retrieve ReportCharCfg parameter
            ReportCharCfg = new Byte5Array(data, ref offset);
            // Align the position in the array
            offset = (offset + Byte5Array.Alignment - 1) / Byte5Array.Alignment * Byte5Array.Alignment;
            // Retrieve ReportId parameter
            ReportId = new Byte5Array(data, ref offset);
            // Align the position in the array
            offset = (offset + HidsHidInfo.Alignment - 1) / HidsHidInfo.Alignment * HidsHidInfo.Alignment;
            // Retrieve HidInfo parameter
            HidInfo = new HidsHidInfo(data, ref offset);
            // Align the position in the array
            offset = (offset + HogpdExtRef.Alignment - 1) / HogpdExtRef.Alignment * HogpdExtRef.Alignment;
            // Retrieve ExtRef parameter
            ExtRef = new HogpdExtRef(data, ref offset);
        }

        /// <summary>
        /// Encode the <c>HogpdHidsCfg</c> instance into a byte array.
        /// </summary>
        /// <returns>Byte array corresponding to the encoded value.</returns>
        public DataBlock Encode()
        {
            // Initialize the encoding data area
            DataBlock data = new DataBlock();

            // Align the position in the array
            while (((data.Count % sizeof(byte)) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode SvcFeatures parameter
            data.Add(SvcFeatures);

            // Align the position in the array
            while (((data.Count % sizeof(byte)) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode ReportNb parameter
            data.Add(ReportNb);

            // Align the position in the array
            while (((data.Count % Byte5Array.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode ReportCharCfg parameter
            data.Add(ReportCharCfg.Encode());

            // Align the position in the array
            while (((data.Count % Byte5Array.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode ReportId parameter
            data.Add(ReportId.Encode());

            // Align the position in the array
            while (((data.Count % HidsHidInfo.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode HidInfo parameter
            data.Add(HidInfo.Encode());

            // Align the position in the array
            while (((data.Count % HogpdExtRef.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode ExtRef parameter
            data.Add(ExtRef.Encode());

            // Align the position in the array
            while (((data.Count % HogpdHidsCfg.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Return data array
            return (data);
        }

        #endregion
    }
}
