using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogprhData</c> class represents HID Reports.
    /// They will represent values read from peer device Attribute database
    /// </summary>
    public class HogprhData : IEncodable
    {
        #region Static Properties

        /// <summary>
        /// Minimum alignment of <c>HogprhData</c> structure.
        /// </summary>
        public static int Alignment
        {
            get { return Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(sizeof(byte), sizeof(byte)), HidsHidInfo.Alignment), sizeof(byte)), HogprhReport.Alignment), sizeof(ushort)), HogprhReportRef.Alignment), HogprhReportMap.Alignment), HogprhReportMapRef.Alignment); }
        }
        #endregion

        #region Instance Properties

        /// <summary>
        /// HID Protocol mode.
        /// BOOT mode used if hidden service supports only the boot report protocol.
        /// Report mode used by default (if the opposite is not marked by the device)
        /// </summary>
        public byte ProtoMode { get; private set; }

        /// <summary>
        /// HID information.
        /// </summary>
        public HidsHidInfo HidInfo { get; private set; }

        /// <summary>
        /// Control point.
        /// </summary>
        public byte HidCtnlPt { get; private set; }

        /// <summary>
        /// Report array presentation.
        /// </summary>
        public HogprhReport Report { get; private set; }

        /// <summary>
        /// Report client characteristic configuration descriptor.
        /// </summary>
        public ushort ReportCfg { get; private set; }

        /// <summary>
        /// Report Reference.
        /// </summary>
        public HogprhReportRef ReportRef { get; private set; }

        /// <summary>
        /// Report map presentation.
        /// </summary>
        public HogprhReportMap ReportMap { get; private set; }

        /// <summary>
        /// Report map Reference
        /// </summary>
        public HogprhReportMapRef ReportMapRef { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogprhData</c> class. Initializes all fields to default values.
        /// Hogprh Report may holds maximum 2 reports. Svc definatorium holds that information
        /// </summary>
        /// <param name="protoMode">Protocol mode (default value: 0)</param>
        /// <param name="hidInfo">HID information (default value: 0)</param>
        /// <param name="hidCtnlPt">Control point (default value: 0)</param>
        /// <param name="report">Report (default value: empty)</param>
        /// <param name="reportCfg">Report configuration (default value: 0)</param>
        /// <param name="reportRef">Report reference (default value: empty)</param>
        /// <param name="reportMap">Report map (default value: empty)</param>
        /// <param name="reportMapRef">Report map reference (default value: empty)</param>
        public HogprhData(byte protoMode, HidsHidInfo hidInfo, byte hidCtnlPt, HogprhReport report, ushort reportCfg, HogprhReportRef reportRef, HogprhReportMap reportMap, HogprhReportMapRef reportMapRef)
        {
            // Initialize the instance
            ProtoMode = protoMode; HidInfo = hidInfo; HidCtnlPt = hidCtnlPt; Report = report; ReportCfg = reportCfg; ReportRef = reportRef; ReportMap = reportMap; ReportMapRef = reportMapRef;
        }

        /// <summary>
        /// Constructor of the <c>HogprhData</c> class from a byte array.
        /// </summary>
        /// <param name="data">Byte array to read from.</param>
        /// <param name="offset">Byte offset in the byte array of the data to decode.</param>
        public HogprhData(byte[] data, ref int offset)
        {
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve ProtoMode parameter
            ProtoMode = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
            // Align the position in the array
            offset = (offset + HidsHidInfo.Alignment - 1) / HidsHidInfo.Alignment * HidsHidInfo.Alignment;
            // Retrieve HidInfo parameter
            HidInfo = new HidsHidInfo(data, ref offset);
            // Align the position in the array
            offset = (offset + sizeof(byte) - 1) / sizeof(byte) * sizeof(byte);
            // Retrieve HidCtnlPt parameter
            HidCtnlPt = Utility.ReadUInt8(data, offset);
            // Update the offset
            offset += sizeof(byte);
            // Align the position in the array
            offset = (offset + HogprhReport.Alignment - 1) / HogprhReport.Alignment * HogprhReport.Alignment;
            // Retrieve Report parameter
            Report = new HogprhReport(data, ref offset);
            // Align the position in the array
            offset = (offset + sizeof(ushort) - 1) / sizeof(ushort) * sizeof(ushort);
            // Retrieve ReportCfg parameter
            ReportCfg = Utility.ReadUInt16LittleEndian(data, offset);
            // Update the offset
            offset += sizeof(ushort);
            // Align the position in the array
            offset = (offset + HogprhReportRef.Alignment - 1) / HogprhReportRef.Alignment * HogprhReportRef.Alignment;
            // Retrieve ReportRef parameter
            ReportRef = new HogprhReportRef(data, ref offset);
            // Align the position in the array
            offset = (offset + HogprhReportMap.Alignment - 1) / HogprhReportMap.Alignment * HogprhReportMap.Alignment;
            // Retrieve ReportMap parameter
            ReportMap = new HogprhReportMap(data, ref offset);
            // Align the position in the array
            offset = (offset + HogprhReportMapRef.Alignment - 1) / HogprhReportMapRef.Alignment * HogprhReportMapRef.Alignment;
            // Retrieve ReportMapRef parameter
            ReportMapRef = new HogprhReportMapRef(data, ref offset);
        }

        /// <summary>
        /// Encode the <c>HogprhData</c> instance into a byte array.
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

            // Encode ProtoMode parameter
            data.Add(ProtoMode);

            // Align the position in the array
            while (((data.Count % HidsHidInfo.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode HidInfo parameter
            data.Add(HidInfo.Encode());

            // Align the position in the array
            while (((data.Count % sizeof(byte)) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode HidCtnlPt parameter
            data.Add(HidCtnlPt);

            // Align the position in the array
            while (((data.Count % HogprhReport.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode Report parameter
            data.Add(Report.Encode());

            // Align the position in the array
            while (((data.Count % sizeof(ushort)) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode ReportCfg parameter
            data.Add(ReportCfg);

            // Align the position in the array
            while (((data.Count % HogprhReportRef.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode ReportRef parameter
            data.Add(ReportRef.Encode());

            // Align the position in the array
            while (((data.Count % HogprhReportMap.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode ReportMap parameter
            data.Add(ReportMap.Encode());

            // Align the position in the array
            while (((data.Count % HogprhReportMapRef.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode ReportMapRef parameter
            data.Add(ReportMapRef.Encode());

            // Align the position in the array
            while (((data.Count % HogprhData.Alignment) != 0))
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
