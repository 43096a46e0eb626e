using System;
using log4net;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Structure for message HOGPRH_ENABLE_REQ
    /// </summary>
    public class HogprhEnableReq : IEncodable
    {
        #region Properties
        /// <summary>
        /// CONTYPE - Type of connection
        /// </summary>
        public byte ConType { get; private set; }
        
        /// <summary>
        /// NB_HIDS - Number of HIDS
        /// </summary>
        public byte HidsNb { get; private set; }
        
        /// <summary>
        /// HIDS - Initial Service values
        /// </summary>
        public HogprhContentArray Hids { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HogprhEnableReq(byte conType, byte hidsNb, HogprhContentArray hids)
        {
            ConType = conType;
            HidsNb = hidsNb;
            Hids = hids;
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            // Padding is computed from data.Count of this fresh block, so alignment is relative to
            // the start of the message. ConType sits at 0 and HidsNb at 1.
            var data = new DataBlock();
            // ConType has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(ConType);
            // HidsNb has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(HidsNb);
            // Hids starts at the next multiple of HogprhContentArray.Alignment. The count is 2
            // after the two one-byte fields, so an alignment of 2 adds nothing and an alignment of
            // 4 adds two zero bytes.
            while ((data.Count % HogprhContentArray.Alignment) != 0)
            {
                data.Add(0);
            }
            // Encode calls Hids.Encode() without a null check, so a null hids passed to the
            // constructor fails here rather than at construction.
            data.Add(Hids.Encode());
            return data;
        }

    }

    /// <summary>
    /// Structure for message HOGPRH_ENABLE_RSP
    /// </summary>
    public class HogprhEnableRsp
    {
        #region Properties
        /// <summary>
        /// STATUS - Status of the procedure execution
        /// </summary>
        public byte Status { get; private set; }
        
        /// <summary>
        /// NB_HIDS - Number of HIDS instances
        /// </summary>
        public byte HidsNb { get; private set; }
        
        /// <summary>
        /// HIDS - Handles of the Service and Characteristics
        /// </summary>
        public HogprhContentArray Hids { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HogprhEnableRsp(byte[] data, ref int offset)
        {
            // Status has byte alignement and occupy 1 byte(s)
            Status = Utility.ReadUInt8(data, offset++);
            // HidsNb has byte alignement and occupy 1 byte(s)
            HidsNb = Utility.ReadUInt8(data, offset++);
            // Rounds the offset up to the next multiple of the array's alignment, skipping the
            // sender's padding. For example, with an alignment of 4 and the offset at 2 after
            // Status and HidsNb, it becomes 4. The rounding uses the absolute index in data, so
            // the message must start at an index that is a multiple of that alignment.
            offset = (offset + HogprhContentArray.Alignment - 1) / HogprhContentArray.Alignment * HogprhContentArray.Alignment;
            Hids = new HogprhContentArray(data, ref offset);
        }
    }

    /// <summary>
    /// Structure for message HOGPRH_READ_INFO_REQ
    /// </summary>
    public class HogprhReadInfoReq : IEncodable
    {
        #region Properties
        /// <summary>
        /// INFO - Info type
        /// </summary>
        public byte Info { get; private set; }
        
        /// <summary>
        /// HID_IDX - HID index to read informations from
        /// </summary>
        public byte HidIdx { get; private set; }
        
        /// <summary>
        /// REPORT_IDX - HID index to read informations from
        /// </summary>
        public byte ReportIdx { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HogprhReadInfoReq(byte info, byte hidIdx, byte reportIdx)
        {
            Info = info;
            HidIdx = hidIdx;
            ReportIdx = reportIdx;
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            // Three one-byte fields at offsets 0, 1 and 2 with no padding between or after them,
            // so the message is always three bytes.
            var data = new DataBlock();
            // Info has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(Info);
            // HidIdx has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(HidIdx);
            // ReportIdx has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(ReportIdx);
            return data;
        }

    }

    /// <summary>
    /// Structure for message HOGPRH_READ_INFO_RSP
    /// </summary>
    public class HogprhReadInfoRsp
    {
        #region Properties
        /// <summary>
        /// STATUS - Status of the procedure execution
        /// </summary>
        public byte Status { get; private set; }
        
        /// <summary>
        /// INFO - Read information code
        /// </summary>
        public byte Info { get; private set; }
        
        /// <summary>
        /// HID_IDX - HID index
        /// </summary>
        public byte HidIdx { get; private set; }
        
        /// <summary>
        /// REPORT_IDX - Report index
        /// </summary>
        public byte ReportIdx { get; private set; }
        
        /// <summary>
        /// DATA - Read Information
        /// </summary>
        public HogprhData Data { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HogprhReadInfoRsp(byte[] data, ref int offset)
        {
            // Status has byte alignement and occupy 1 byte(s)
            Status = Utility.ReadUInt8(data, offset++);
            // Info has byte alignement and occupy 1 byte(s)
            Info = Utility.ReadUInt8(data, offset++);
            // HidIdx has byte alignement and occupy 1 byte(s)
            HidIdx = Utility.ReadUInt8(data, offset++);
            // ReportIdx has byte alignement and occupy 1 byte(s)
            ReportIdx = Utility.ReadUInt8(data, offset++);
            // Four one-byte fields leave the offset 4 past the message start. With
            // HogprhData.Alignment of 1, 2 or 4 and an aligned start, no bytes are skipped here.
            offset = (offset + HogprhData.Alignment - 1) / HogprhData.Alignment * HogprhData.Alignment;
            Data = new HogprhData(data, ref offset);
        }
    }

    /// <summary>
    /// Structure for message HOGPRH_REPORT
    /// </summary>
    public class HogprhReport : IEncodable
    {
        #region Properties
        /// <summary>
        /// Sub structure alignment
        /// </summary>
        public static int Alignment => Math.Max(Math.Max(Math.Max(1, 1), 1), ByteArray.Alignment);

        /// <summary>
        /// LENGTH - Report length.
        /// </summary>
        public byte Length { get; private set; }
        
        /// <summary>
        /// VALUE - Report value
        /// </summary>
        public ByteArray Value { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HogprhReport(byte length, ByteArray value)
        {
            // Length is stored as given and encoded separately from Value; neither is derived from
            // the other here.
            Length = length;
            Value = value;
        }
        
        /// <summary>
        /// Decode the structure from encoded datablock
        /// </summary>
        public HogprhReport(byte[] data, ref int offset)
        {
            // Length has byte alignement and occupy 1 byte(s)
            Length = Utility.ReadUInt8(data, offset++);
            // Skips padding between the one-byte Length and Value. With ByteArray.Alignment of 2
            // and Length read at 0, the offset goes from 1 to 2.
            offset = (offset + ByteArray.Alignment - 1) / ByteArray.Alignment * ByteArray.Alignment;
            Value = new ByteArray(data, ref offset);
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            var data = new DataBlock();
            // Length has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(Length);
            // After Length the count is 1, so Value starts at the next multiple of
            // ByteArray.Alignment. That means one zero byte for an alignment of 2 and none for 1.
            while ((data.Count % ByteArray.Alignment) != 0)
            {
                data.Add(0);
            }
            data.Add(Value.Encode());
            // Pads the tail so the block length is a multiple of Alignment, letting a parent place
            // whatever follows at an aligned position. For example, with an alignment of 2, a
            // 5-byte block grows to 6.
            while ((data.Count % Alignment) != 0)
            {
                data.Add(0);
            }
            return data;
        }
    }

    /// <summary>
    /// Structure for message HOGPRH_REPORT_IND
    /// </summary>
    public class HogprhReportInd
    {
        #region Properties
        /// <summary>
        /// HID_IDX - HID index
        /// </summary>
        public byte HidIdx { get; private set; }
        
        /// <summary>
        /// REPORT_IDX - Report index
        /// </summary>
        public byte ReportIdx { get; private set; }
        
        /// <summary>
        /// REPORT - Report value
        /// </summary>
        public HogprhReport Report { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HogprhReportInd(byte[] data, ref int offset)
        {
            // HidIdx has byte alignement and occupy 1 byte(s)
            HidIdx = Utility.ReadUInt8(data, offset++);
            // ReportIdx has byte alignement and occupy 1 byte(s)
            ReportIdx = Utility.ReadUInt8(data, offset++);
            // After HidIdx and ReportIdx the offset is 2 past the message start. Report begins at
            // the next multiple of HogprhReport.Alignment.
            offset = (offset + HogprhReport.Alignment - 1) / HogprhReport.Alignment * HogprhReport.Alignment;
            Report = new HogprhReport(data, ref offset);
        }
    }

    /// <summary>
    /// Structure for message HOGPRH_REPORT_MAP
    /// </summary>
    public class HogprhReportMap : IEncodable
    {
        #region Properties
        /// <summary>
        /// Sub structure alignment
        /// </summary>
        public static int Alignment => Math.Max(Math.Max(Math.Max(1, 2), 2), ByteArray.Alignment);

        /// <summary>
        /// LENGTH - length of the report map
        /// </summary>
        public ushort Length { get; private set; }
        
        /// <summary>
        /// VALUE - Report Map Value
        /// </summary>
        public ByteArray Value { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HogprhReportMap(ushort length, ByteArray value)
        {
            Length = length;
            Value = value;
        }
        
        /// <summary>
        /// Decode the structure from encoded datablock
        /// </summary>
        public HogprhReportMap(byte[] data, ref int offset)
        {
            // Length is 16-bit and must start on an even index; (offset + 1) / 2 * 2 rounds up, so
            // 3 becomes 4 and 4 stays 4.
            offset = (offset + 1) / 2 * 2;
            Length = Utility.ReadUInt16LittleEndian(data, offset);
            // Moves past the two bytes just read before aligning for Value, otherwise Value would
            // overlap Length.
            offset += 2;
            offset = (offset + ByteArray.Alignment - 1) / ByteArray.Alignment * ByteArray.Alignment;
            Value = new ByteArray(data, ref offset);
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            var data = new DataBlock();
            // Length has 2 bytes alignement and occupy 2 byte(s)
            while ((data.Count % 2) != 0)
            {
                data.Add(0);
            }
            data.Add(Length);
            while ((data.Count % ByteArray.Alignment) != 0)
            {
                data.Add(0);
            }
            data.Add(Value.Encode());
            // Alignment is at least 2 because of the 16-bit Length, so the encoded block length is
            // always even.
            while ((data.Count % Alignment) != 0)
            {
                data.Add(0);
            }
            return data;
        }
    }

    /// <summary>
    /// Structure for message HOGPRH_REPORT_MAP_REF
    /// </summary>
    public class HogprhReportMapRef : IEncodable
    {
        #region Properties
        /// <summary>
        /// Sub structure alignment
        /// </summary>
        public static int Alignment => Math.Max(Math.Max(Math.Max(1, 1), 1), ByteArray.Alignment);

        /// <summary>
        /// UUID_LEN - UUID length
        /// </summary>
        public byte UuidLen { get; private set; }
        
        /// <summary>
        /// UUID - UUID content
        /// </summary>
        public ByteArray Uuid { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HogprhReportMapRef(byte uuidLen, ByteArray uuid)
        {
            UuidLen = uuidLen;
            Uuid = uuid;
        }
        
        /// <summary>
        /// Decode the structure from encoded datablock
        /// </summary>
        public HogprhReportMapRef(byte[] data, ref int offset)
        {
            UuidLen = Utility.ReadUInt8(data, offset++);
            // The one-byte UuidLen leaves the offset odd, so Uuid starts at the next multiple of
            // ByteArray.Alignment.
            offset = (offset + ByteArray.Alignment - 1) / ByteArray.Alignment * ByteArray.Alignment;
            Uuid = new ByteArray(data, ref offset);
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            var data = new DataBlock();
            // UuidLen has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(UuidLen);
            while ((data.Count % ByteArray.Alignment) != 0)
            {
                data.Add(0);
            }
            data.Add(Uuid.Encode());
            // Alignment here equals ByteArray.Alignment whenever that is at least 1, so the tail
            // is padded to that array's boundary.
            while ((data.Count % Alignment) != 0)
            {
                data.Add(0);
            }
            return data;
        }
    }

    /// <summary>
    /// Structure for message HOGPRH_REPORT_REF
    /// </summary>
    public class HogprhReportRef : IEncodable
    {
        #region Properties
        /// <summary>
        /// Sub structure alignment
        /// </summary>
        public static int Alignment => Math.Max(Math.Max(Math.Max(1, 1), 1), 1);

        /// <summary>
        /// ID - Report ID
        /// </summary>
        public byte Id { get; private set; }
        
        /// <summary>
        /// TYPE - Report type
        /// </summary>
        public byte Type { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HogprhReportRef(byte id, byte type)
        {
            Id = id;
            Type = type;
        }
        
        /// <summary>
        /// Decode the structure from encoded datablock
        /// </summary>
        public HogprhReportRef(byte[] data, ref int offset)
        {
            // Id has byte alignement and occupy 1 byte(s)
            Id = Utility.ReadUInt8(data, offset++);
            // Type has byte alignement and occupy 1 byte(s)
            Type = Utility.ReadUInt8(data, offset++);
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            // Id goes at 0 and Type at 1. Alignment is 1, so no padding is ever added and the
            // block is always two bytes.
            var data = new DataBlock();
            // Id has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(Id);
            // Type has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(Type);
            while ((data.Count % Alignment) != 0)
            {
                data.Add(0);
            }
            return data;
        }
    }

    /// <summary>
    /// Structure for message HOGPRH_WRITE_REQ
    /// </summary>
    public class HogprhWriteReq : IEncodable
    {
        #region Properties
        /// <summary>
        /// INFO - Info type
        /// </summary>
        public byte Info { get; private set; }
        
        /// <summary>
        /// HID_IDX - HID index
        /// </summary>
        public byte HidIdx { get; private set; }
        
        /// <summary>
        /// REPORT_IDX - Report index
        /// </summary>
        public byte ReportIdx { get; private set; }
        
        /// <summary>
        /// WR_CMD - Write command
        /// </summary>
        public byte WrCmd { get; private set; }
        
        /// <summary>
        /// DATA - Information
        /// </summary>
        public HogprhData Data { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HogprhWriteReq(byte info, byte hidIdx, byte reportIdx, byte wrCmd, HogprhData data)
        {
            Info = info;
            HidIdx = hidIdx;
            ReportIdx = reportIdx;
            WrCmd = wrCmd;
            Data = data;
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            var data = new DataBlock();
            // Info has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(Info);
            // HidIdx has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(HidIdx);
            // ReportIdx has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(ReportIdx);
            // WrCmd has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(WrCmd);
            // Four one-byte fields fill offsets 0 to 3, so Data starts at 4 without padding when
            // HogprhData.Alignment is 1, 2 or 4.
            while ((data.Count % HogprhData.Alignment) != 0)
            {
                data.Add(0);
            }
            // Data must be non-null by this point, since its Encode is called directly.
            data.Add(Data.Encode());
            return data;
        }

    }

    /// <summary>
    /// Structure for message HOGPRH_WRITE_RSP
    /// </summary>
    public class HogprhWriteRsp
    {
        #region Properties
        /// <summary>
        /// STATUS - Status of the write operation
        /// </summary>
        public byte Status { get; private set; }
        
        /// <summary>
        /// INFO - Write operation result code
        /// </summary>
        public byte Info { get; private set; }
        
        /// <summary>
        /// HID_IDX - HID index
        /// </summary>
        public byte HidIdx { get; private set; }
        
        /// <summary>
        /// REPORT_IDX - Report index
        /// </summary>
        public byte ReportIdx { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HogprhWriteRsp(byte[] data, ref int offset)
        {
            // Status has byte alignement and occupy 1 byte(s)
            Status = Utility.ReadUInt8(data, offset++);
            // Info has byte alignement and occupy 1 byte(s)
            Info = Utility.ReadUInt8(data, offset++);
            // HidIdx has byte alignement and occupy 1 byte(s)
            HidIdx = Utility.ReadUInt8(data, offset++);
            // ReportIdx has byte alignement and occupy 1 byte(s)
            ReportIdx = Utility.ReadUInt8(data, offset++);
        }
    }

    /// <summary>
    /// Structure for message HRPC_CFG_INDNTF_REQ
    /// </summary>
    public class HrpcCfgIndntfReq : IEncodable
    {
        #region Properties
        /// <summary>
        /// CFG_VAL - Configuration value used to start/stop notification/indication
        /// </summary>
        public ushort CfgVal { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HrpcCfgIndntfReq(ushort cfgVal)
        {
            CfgVal = cfgVal;
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            var data = new DataBlock();
            // CfgVal has 2 bytes alignement and occupy 2 byte(s)
            while ((data.Count % 2) != 0)
            {
                data.Add(0);
            }
            // CfgVal is the only field and starts at 0, so the message is just its two bytes with
            // no padding.
            data.Add(CfgVal);
            return data;
        }

    }

    /// <summary>
    /// Structure for message HRPC_CFG_INDNTF_RSP
    /// </summary>
    public class HrpcCfgIndntfRsp
    {
        #region Properties
        /// <summary>
        /// STATUS - Status
        /// </summary>
        public byte Status { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HrpcCfgIndntfRsp(byte[] data, ref int offset)
        {
            // Status has byte alignement and occupy 1 byte(s)
            Status = Utility.ReadUInt8(data, offset++);
        }
    }

    /// <summary>
    /// Structure for message HRPC_ENABLE_REQ
    /// </summary>
    public class HrpcEnableReq : IEncodable
    {
        #region Properties
        /// <summary>
        /// CON_TYPE - Connection type to configure (PRF_CON_DISCOVERY or PRF_CON_NORMAL)
        /// </summary>
        public byte ConType { get; private set; }
        
        /// <summary>
        /// HRS - Full HRS information expected
        /// </summary>
        public HrsContent Hrs { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HrpcEnableReq(byte conType, HrsContent hrs)
        {
            ConType = conType;
            Hrs = hrs;
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            var data = new DataBlock();
            // ConType has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(ConType);
            // HrsContent.Alignment is at least 2, so at least one zero byte goes in after the
            // one-byte ConType before Hrs.
            while ((data.Count % HrsContent.Alignment) != 0)
            {
                data.Add(0);
            }
            data.Add(Hrs.Encode());
            return data;
        }

    }

    /// <summary>
    /// Structure for message HRPC_ENABLE_RSP
    /// </summary>
    public class HrpcEnableRsp
    {
        #region Properties
        /// <summary>
        /// STATUS - Status of the discovery
        /// </summary>
        public byte Status { get; private set; }
        
        /// <summary>
        /// HRS - HTS information
        /// </summary>
        public HrsContent Hrs { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HrpcEnableRsp(byte[] data, ref int offset)
        {
            // Status has byte alignement and occupy 1 byte(s)
            Status = Utility.ReadUInt8(data, offset++);
            // Status is at 0, and HrsContent.Alignment is at least 2, so at least one padding byte
            // is skipped before Hrs when the message starts aligned.
            offset = (offset + HrsContent.Alignment - 1) / HrsContent.Alignment * HrsContent.Alignment;
            Hrs = new HrsContent(data, ref offset);
        }
    }

    /// <summary>
    /// Structure for message HRPC_HR_MEAS_IND
    /// </summary>
    public class HrpcHrMeasInd
    {
        #region Properties
        /// <summary>
        /// MEAS_VAL - Measurement value
        /// </summary>
        public HrsHrMeas MeasVal { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HrpcHrMeasInd(byte[] data, ref int offset)
        {
            // MeasVal is the first field, so this only moves the offset when the message does not
            // start at a multiple of HrsHrMeas.Alignment.
            offset = (offset + HrsHrMeas.Alignment - 1) / HrsHrMeas.Alignment * HrsHrMeas.Alignment;
            MeasVal = new HrsHrMeas(data, ref offset);
        }
    }

    /// <summary>
    /// Structure for message HRPC_RD_CHAR_REQ
    /// </summary>
    public class HrpcRdCharReq : IEncodable
    {
        #region Properties
        /// <summary>
        /// CHAR_CODE - Characteristic code
        /// </summary>
        public byte CharCode { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HrpcRdCharReq(byte charCode)
        {
            CharCode = charCode;
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            var data = new DataBlock();
            // CharCode has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(CharCode);
            return data;
        }

    }

    /// <summary>
    /// Structure for message HRPC_RD_CHAR_RSP
    /// </summary>
    public class HrpcRdCharRsp
    {
        #region Properties
        /// <summary>
        /// HANDLE - Handle
        /// </summary>
        public ushort Handle { get; private set; }
        
        /// <summary>
        /// LENGTH - Measurement count value
        /// </summary>
        public ushort Length { get; private set; }
        
        /// <summary>
        /// STATUS - status
        /// </summary>
        public byte Status { get; private set; }
        
        /// <summary>
        /// DATA - Data
        /// </summary>
        public ByteArray Data { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HrpcRdCharRsp(byte[] data, ref int offset)
        {
            // Handle, Length and Status sit at 0, 2 and 4 when the message starts on an even
            // index. An odd start is rounded up first, so 5 becomes 6.
            offset = (offset + 1) / 2 * 2;
            Handle = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = (offset + 1) / 2 * 2;
            Length = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            // Status has byte alignement and occupy 1 byte(s)
            Status = Utility.ReadUInt8(data, offset++);
            // The one-byte Status at 4 leaves the offset at 5. Data then starts at the next
            // multiple of ByteArray.Alignment, for example 6 for an alignment of 2.
            offset = (offset + ByteArray.Alignment - 1) / ByteArray.Alignment * ByteArray.Alignment;
            Data = new ByteArray(data, ref offset);
        }
    }

    /// <summary>
    /// Structure for message HRPC_WR_CNTL_POINT_REQ
    /// </summary>
    public class HrpcWrCntlPointReq : IEncodable
    {
        #region Properties
        /// <summary>
        /// VAL - Byte value to write in ch parameter
        /// </summary>
        public byte Val { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HrpcWrCntlPointReq(byte val)
        {
            Val = val;
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            var data = new DataBlock();
            // Val has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(Val);
            return data;
        }

    }

    /// <summary>
    /// Structure for message HRPC_WR_CNTL_POINT_RSP
    /// </summary>
    public class HrpcWrCntlPointRsp
    {
        #region Properties
        /// <summary>
        /// STATUS - status
        /// </summary>
        public byte Status { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HrpcWrCntlPointRsp(byte[] data, ref int offset)
        {
            // Status has byte alignement and occupy 1 byte(s)
            Status = Utility.ReadUInt8(data, offset++);
        }
    }

    /// <summary>
    /// Structure for message HRPS_CFG_INDNTF_IND
    /// </summary>
    public class HrpsCfgIndntfInd
    {
        #region Properties
        /// <summary>
        /// CONIDX - Connection index
        /// </summary>
        public byte Conidx { get; private set; }
        
        /// <summary>
        /// CFG_VAL - Configuration value used to start/stop notification/indications
        /// </summary>
        public ushort CfgVal { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HrpsCfgIndntfInd(byte[] data, ref int offset)
        {
            // Conidx has byte alignement and occupy 1 byte(s)
            Conidx = Utility.ReadUInt8(data, offset++);
            // Conidx occupies 0 and CfgVal is 16-bit, so the padding byte at 1 is skipped and
            // CfgVal is read from 2. The offset ends 4 past the start.
            offset = (offset + 1) / 2 * 2;
            CfgVal = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }
    }

    /// <summary>
    /// Structure for message HRPS_DB_CFG
    /// </summary>
    public class HrpsDbCfg : IEncodable
    {
        #region Properties
        /// <summary>
        /// FEATURES - Features supported bit field
        /// </summary>
        public byte Features { get; private set; }
        
        /// <summary>
        /// BODY_SENSOR_LOC - Body sensor location
        /// </summary>
        public byte BodySensorLoc { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HrpsDbCfg(byte features, byte bodySensorLoc)
        {
            Features = features;
            BodySensorLoc = bodySensorLoc;
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            // Two one-byte fields with no padding between or after them, so the block is always
            // two bytes.
            var data = new DataBlock();
            // Features has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(Features);
            // BodySensorLoc has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(BodySensorLoc);
            return data;
        }
    }

    /// <summary>
    /// Structure for message HRPS_ENABLE_REQ
    /// </summary>
    public class HrpsEnableReq : IEncodable
    {
        #region Properties
        /// <summary>
        /// CONIDX - Connection index
        /// </summary>
        public byte Conidx { get; private set; }
        
        /// <summary>
        /// HR_MEAS_NTF - HR Measurement characteristic notification configured
        /// </summary>
        public ushort HrMeasNtf { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HrpsEnableReq(byte conidx, ushort hrMeasNtf)
        {
            Conidx = conidx;
            HrMeasNtf = hrMeasNtf;
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            var data = new DataBlock();
            // Conidx has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(Conidx);
            // HrMeasNtf has 2 bytes alignement and occupy 2 byte(s)
            while ((data.Count % 2) != 0)
            {
                // After Conidx the count is 1, so exactly one zero byte goes in and HrMeasNtf
                // lands at 2. This is the same layout HrpsCfgIndntfInd reads.
                data.Add(0);
            }
            data.Add(HrMeasNtf);
            return data;
        }

    }

    /// <summary>
    /// Structure for message HRPS_ENABLE_RSP
    /// </summary>
    public class HrpsEnableRsp
    {
        #region Properties
        /// <summary>
        /// CONIDX - Connection index
        /// </summary>
        public byte Conidx { get; private set; }
        
        /// <summary>
        /// STATUS - Status
        /// </summary>
        public byte Status { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HrpsEnableRsp(byte[] data, ref int offset)
        {
            // Conidx has byte alignement and occupy 1 byte(s)
            Conidx = Utility.ReadUInt8(data, offset++);
            // Status has byte alignement and occupy 1 byte(s)
            Status = Utility.ReadUInt8(data, offset++);
        }
    }

    /// <summary>
    /// Structure for message HRPS_ENERGY_EXP_RESET_IND
    /// </summary>
    public class HrpsEnergyExpResetInd
    {
        #region Properties
        /// <summary>
        /// CONIDX - Connection index
        /// </summary>
        public byte Conidx { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HrpsEnergyExpResetInd(byte[] data, ref int offset)
        {
            // Conidx has byte alignement and occupy 1 byte(s)
            Conidx = Utility.ReadUInt8(data, offset++);
        }
    }

    /// <summary>
    /// Structure for message HRPS_MEAS_SEND_REQ
    /// </summary>
    public class HrpsMeasSendReq : IEncodable
    {
        #region Properties
        /// <summary>
        /// MEAS_VAL - New measurement to be notified
        /// </summary>
        public HrsHrMeas MeasVal { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HrpsMeasSendReq(HrsHrMeas measVal)
        {
            MeasVal = measVal;
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            var data = new DataBlock();
            while ((data.Count % HrsHrMeas.Alignment) != 0)
            {
                data.Add(0);
            }
            // MeasVal pads its own tail, so the message length is a multiple of
            // HrsHrMeas.Alignment.
            data.Add(MeasVal.Encode());
            return data;
        }

    }

    /// <summary>
    /// Structure for message HRPS_MEAS_SEND_RSP
    /// </summary>
    public class HrpsMeasSendRsp
    {
        #region Properties
        /// <summary>
        /// STATUS - Status
        /// </summary>
        public byte Status { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HrpsMeasSendRsp(byte[] data, ref int offset)
        {
            // Status has byte alignement and occupy 1 byte(s)
            Status = Utility.ReadUInt8(data, offset++);
        }
    }

    /// <summary>
    /// Structure for message HRS_CONTENT
    /// </summary>
    public class HrsContent : IEncodable
    {
        #region Properties
        /// <summary>
        /// Sub structure alignment
        /// </summary>
        public static int Alignment => Math.Max(Math.Max(Math.Max(1, PrfSvc.Alignment), Chars3Array.Alignment), 2);

        /// <summary>
        /// SVC - Service start and end handles
        /// </summary>
        public PrfSvc Svc { get; private set; }
        
        /// <summary>
        /// CHARS - Characteristic handles
        /// </summary>
        public Chars3Array Chars { get; private set; }
        
        /// <summary>
        /// DESCS - Characteristic Descriptor handles
        /// </summary>
        public ushort Descs { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HrsContent(PrfSvc svc, Chars3Array chars, ushort descs)
        {
            Svc = svc;
            Chars = chars;
            Descs = descs;
        }
        
        /// <summary>
        /// Decode the structure from encoded datablock
        /// </summary>
        public HrsContent(byte[] data, ref int offset)
        {
            // Each nested member is aligned on the absolute index before its decoder runs,
            // matching the padding Encode inserts before Svc, Chars and Descs.
            offset = (offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment * PrfSvc.Alignment;
            Svc = new PrfSvc(data, ref offset);
            offset = (offset + Chars3Array.Alignment - 1) / Chars3Array.Alignment * Chars3Array.Alignment;
            Chars = new Chars3Array(data, ref offset);
            // Descs is 16-bit, so an odd offset left by Chars is rounded up, for example 7 becomes
            // 8.
            offset = (offset + 1) / 2 * 2;
            Descs = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            var data = new DataBlock();
            while ((data.Count % PrfSvc.Alignment) != 0)
            {
                data.Add(0);
            }
            data.Add(Svc.Encode());
            while ((data.Count % Chars3Array.Alignment) != 0)
            {
                data.Add(0);
            }
            data.Add(Chars.Encode());
            // Descs has 2 bytes alignement and occupy 2 byte(s)
            while ((data.Count % 2) != 0)
            {
                data.Add(0);
            }
            data.Add(Descs);
            // Alignment is at least 2 because of Descs, and larger if PrfSvc or Chars3Array need
            // it. Padding the tail to it keeps the block length a multiple of its strictest
            // member.
            while ((data.Count % Alignment) != 0)
            {
                data.Add(0);
            }
            return data;
        }
    }

    /// <summary>
    /// Structure for message HRS_HR_MEAS
    /// </summary>
    public class HrsHrMeas : IEncodable
    {
        #region Properties
        /// <summary>
        /// Sub structure alignment
        /// </summary>
        public static int Alignment => Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(1, 1), 1), Word4Array.Alignment), 2), 2);

        /// <summary>
        /// FLAGS - Bit field Flag values as following: - Bit 0: Heart Rate Value Format - Bit 1-2: Sensor Contact Status - Bit 3: Energy Expend. Status - Bit 4: RR-Interval
        /// </summary>
        public byte Flags { get; private set; }
        
        /// <summary>
        /// NB_RR_INTERVAL - Number of RR interval values (max: 4)
        /// </summary>
        public byte NbRrInterval { get; private set; }
        
        /// <summary>
        /// RR_INTERVALS - 1/1024 s resolution
        /// </summary>
        public Word4Array RrIntervals { get; private set; }
        
        /// <summary>
        /// HEART_RATE - Heart Rate value, BPM
        /// </summary>
        public ushort HeartRate { get; private set; }
        
        /// <summary>
        /// ENERGY_EXPENDED - Accumulated energy expanded
        /// </summary>
        public ushort EnergyExpended { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HrsHrMeas(byte flags, byte nbRrInterval, Word4Array rrIntervals, ushort heartRate, ushort energyExpended)
        {
            Flags = flags;
            NbRrInterval = nbRrInterval;
            RrIntervals = rrIntervals;
            HeartRate = heartRate;
            EnergyExpended = energyExpended;
        }
        
        /// <summary>
        /// Decode the structure from encoded datablock
        /// </summary>
        public HrsHrMeas(byte[] data, ref int offset)
        {
            // Flags has byte alignement and occupy 1 byte(s)
            Flags = Utility.ReadUInt8(data, offset++);
            // NbRrInterval has byte alignement and occupy 1 byte(s)
            NbRrInterval = Utility.ReadUInt8(data, offset++);
            // Flags and NbRrInterval take 0 and 1. RrIntervals starts at the next multiple of
            // Word4Array.Alignment: 2 for an alignment of 2, 4 for an alignment of 4.
            offset = (offset + Word4Array.Alignment - 1) / Word4Array.Alignment * Word4Array.Alignment;
            RrIntervals = new Word4Array(data, ref offset);
            // HeartRate and EnergyExpended are 16-bit, and each is read from an even index. A
            // padding byte is skipped if RrIntervals ended on an odd one.
            offset = (offset + 1) / 2 * 2;
            HeartRate = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = (offset + 1) / 2 * 2;
            EnergyExpended = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            var data = new DataBlock();
            // Flags has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(Flags);
            // NbRrInterval has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(NbRrInterval);
            while ((data.Count % Word4Array.Alignment) != 0)
            {
                data.Add(0);
            }
            data.Add(RrIntervals.Encode());
            // HeartRate has 2 bytes alignement and occupy 2 byte(s)
            while ((data.Count % 2) != 0)
            {
                data.Add(0);
            }
            data.Add(HeartRate);
            // EnergyExpended has 2 bytes alignement and occupy 2 byte(s)
            while ((data.Count % 2) != 0)
            {
                data.Add(0);
            }
            data.Add(EnergyExpended);
            // Alignment is at least 2, so the tail is padded to an even length, and further if
            // Word4Array needs more.
            while ((data.Count % Alignment) != 0)
            {
                data.Add(0);
            }
            return data;
        }
    }

    /// <summary>
    /// Structure for message HTPC_ENABLE_REQ
    /// </summary>
    public class HtpcEnableReq : IEncodable
    {
        #region Properties
        /// <summary>
        /// CON_TYPE - Connection type to configure (PRF_CON_DISCOVERY or PRF_CON_NORMAL)
        /// </summary>
        public byte ConType { get; private set; }
        
        /// <summary>
        /// HTS - Full HTS information expected
        /// </summary>
        public HtpcHtsContent Hts { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HtpcEnableReq(byte conType, HtpcHtsContent hts)
        {
            ConType = conType;
            Hts = hts;
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            var data = new DataBlock();
            // ConType has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(ConType);
            // ConType is at 0, and Hts starts at the next multiple of HtpcHtsContent.Alignment.
            // For an alignment of 4, three zero bytes go in and Hts starts at 4.
            while ((data.Count % HtpcHtsContent.Alignment) != 0)
            {
                data.Add(0);
            }
            data.Add(Hts.Encode());
            return data;
        }

    }

    /// <summary>
    /// Structure for message HTPC_ENABLE_RSP
    /// </summary>
    public class HtpcEnableRsp
    {
        #region Properties
        /// <summary>
        /// STATUS - Status of the discovery
        /// </summary>
        public byte Status { get; private set; }
        
        /// <summary>
        /// HTS - HTS information
        /// </summary>
        public HtpcHtsContent Hts { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HtpcEnableRsp(byte[] data, ref int offset)
        {
            // Status has byte alignement and occupy 1 byte(s)
            Status = Utility.ReadUInt8(data, offset++);
            // Status is at 0, so the offset is rounded from 1 up to HtpcHtsContent.Alignment when
            // the message starts aligned, matching the padding HtpcEnableReq inserts.
            offset = (offset + HtpcHtsContent.Alignment - 1) / HtpcHtsContent.Alignment * HtpcHtsContent.Alignment;
            Hts = new HtpcHtsContent(data, ref offset);
        }
    }

    /// <summary>
    /// Structure for message HTPC_HEALTH_TEMP_NTF_CFG_REQ
    /// </summary>
    public class HtpcHealthTempNtfCfgReq : IEncodable
    {
        #region Properties
        /// <summary>
        /// CFG_VAL - Configuration value
        /// </summary>
        public ushort CfgVal { get; private set; }
        
        /// <summary>
        /// CHAR_CODE - Characteristics to set indicate or notify configuration
        /// </summary>
        public byte CharCode { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HtpcHealthTempNtfCfgReq(ushort cfgVal, byte charCode)
        {
            CfgVal = cfgVal;
            CharCode = charCode;
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            // CfgVal comes first at 0 and 1 and CharCode at 2, so the message is three bytes with
            // no padding and no tail padding.
            var data = new DataBlock();
            // CfgVal has 2 bytes alignement and occupy 2 byte(s)
            while ((data.Count % 2) != 0)
            {
                data.Add(0);
            }
            data.Add(CfgVal);
            // CharCode has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(CharCode);
            return data;
        }

    }

    /// <summary>
    /// Structure for message HTPC_HEALTH_TEMP_NTF_CFG_RSP
    /// </summary>
    public class HtpcHealthTempNtfCfgRsp
    {
        #region Properties
        /// <summary>
        /// STATUS - Status
        /// </summary>
        public byte Status { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HtpcHealthTempNtfCfgRsp(byte[] data, ref int offset)
        {
            // Status has byte alignement and occupy 1 byte(s)
            Status = Utility.ReadUInt8(data, offset++);
        }
    }

    /// <summary>
    /// Structure for message HTPC_HTS_CONTENT
    /// </summary>
    public class HtpcHtsContent : IEncodable
    {
        #region Properties
        /// <summary>
        /// Sub structure alignment
        /// </summary>
        public static int Alignment => Math.Max(Math.Max(Math.Max(1, PrfSvc.Alignment), Chars4Array.Alignment), Descs4Array.Alignment);

        /// <summary>
        /// SVC - Service start and end handles
        /// </summary>
        public PrfSvc Svc { get; private set; }
        
        /// <summary>
        /// CHARS - Characteristics handles
        /// </summary>
        public Chars4Array Chars { get; private set; }
        
        /// <summary>
        /// DESCS - Characteristics descriptor handles
        /// </summary>
        public Descs4Array Descs { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HtpcHtsContent(PrfSvc svc, Chars4Array chars, Descs4Array descs)
        {
            Svc = svc;
            Chars = chars;
            Descs = descs;
        }
        
        /// <summary>
        /// Decode the structure from encoded datablock
        /// </summary>
        public HtpcHtsContent(byte[] data, ref int offset)
        {
            // Svc, Chars and Descs are each aligned on the absolute index before decoding,
            // matching the padding Encode places before each of them.
            offset = (offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment * PrfSvc.Alignment;
            Svc = new PrfSvc(data, ref offset);
            offset = (offset + Chars4Array.Alignment - 1) / Chars4Array.Alignment * Chars4Array.Alignment;
            Chars = new Chars4Array(data, ref offset);
            offset = (offset + Descs4Array.Alignment - 1) / Descs4Array.Alignment * Descs4Array.Alignment;
            Descs = new Descs4Array(data, ref offset);
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            var data = new DataBlock();
            while ((data.Count % PrfSvc.Alignment) != 0)
            {
                data.Add(0);
            }
            data.Add(Svc.Encode());
            while ((data.Count % Chars4Array.Alignment) != 0)
            {
                data.Add(0);
            }
            data.Add(Chars.Encode());
            while ((data.Count % Descs4Array.Alignment) != 0)
            {
                data.Add(0);
            }
            data.Add(Descs.Encode());
            // Alignment is the largest of the three members' alignments, so the block length is a
            // multiple of each of them.
            while ((data.Count % Alignment) != 0)
            {
                data.Add(0);
            }
            return data;
        }
    }

    /// <summary>
    /// Structure for message HTPC_MEAS_INTV_IND
    /// </summary>
    public class HtpcMeasIntvInd
    {
        #region Properties
        /// <summary>
        /// INTV - Measurement interval value Unit is second. Resolution is 1 byte = 1s.
        /// </summary>
        public ushort Intv { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HtpcMeasIntvInd(byte[] data, ref int offset)
        {
            // Intv is the only field, so rounding to even matters only when the message starts on
            // an odd index.
            offset = (offset + 1) / 2 * 2;
            Intv = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }
    }

    /// <summary>
    /// Structure for message HTPC_RD_CHAR_REQ
    /// </summary>
    public class HtpcRdCharReq : IEncodable
    {
        #region Properties
        /// <summary>
        /// CHAR_CODE - Characteristic code
        /// </summary>
        public byte CharCode { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HtpcRdCharReq(byte charCode)
        {
            CharCode = charCode;
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            var data = new DataBlock();
            // CharCode has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(CharCode);
            return data;
        }

    }

    /// <summary>
    /// Structure for message HTPC_RD_CHAR_RSP
    /// </summary>
    public class HtpcRdCharRsp
    {
        #region Properties
        /// <summary>
        /// HANDLE - Handle
        /// </summary>
        public ushort Handle { get; private set; }
        
        /// <summary>
        /// LENGTH - Data length
        /// </summary>
        public ushort Length { get; private set; }
        
        /// <summary>
        /// STATUS - status
        /// </summary>
        public byte Status { get; private set; }
        
        /// <summary>
        /// DATA - Data
        /// </summary>
        public ByteArray Data { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HtpcRdCharRsp(byte[] data, ref int offset)
        {
            // Same layout as HrpcRdCharRsp: Handle at 0, Length at 2, Status at 4, and Data after
            // rounding to ByteArray.Alignment.
            offset = (offset + 1) / 2 * 2;
            Handle = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = (offset + 1) / 2 * 2;
            Length = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            // Status has byte alignement and occupy 1 byte(s)
            Status = Utility.ReadUInt8(data, offset++);
            offset = (offset + ByteArray.Alignment - 1) / ByteArray.Alignment * ByteArray.Alignment;
            Data = new ByteArray(data, ref offset);
        }
    }

    /// <summary>
    /// Structure for message HTPC_TEMP_IND
    /// </summary>
    public class HtpcTempInd
    {
        #region Properties
        /// <summary>
        /// TEMP_MEAS - Temperature measurement value
        /// </summary>
        public HtpTempMeas TempMeas { get; private set; }
        
        /// <summary>
        /// STABLE_MEAS - Stable Measurement Value (BOOLEAN)
        /// </summary>
        public byte StableMeas { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HtpcTempInd(byte[] data, ref int offset)
        {
            // HtpTempMeas.Alignment is at least 4 because of the 32-bit Temp, so a start that is
            // not a multiple of 4 is rounded up, for example 2 becomes 4.
            offset = (offset + HtpTempMeas.Alignment - 1) / HtpTempMeas.Alignment * HtpTempMeas.Alignment;
            TempMeas = new HtpTempMeas(data, ref offset);
            // StableMeas has byte alignement and occupy 1 byte(s)
            StableMeas = Utility.ReadUInt8(data, offset++);
        }
    }

    /// <summary>
    /// Structure for message HTPC_WR_MEAS_INTV_REQ
    /// </summary>
    public class HtpcWrMeasIntvReq : IEncodable
    {
        #region Properties
        /// <summary>
        /// INTV - Measurement interval value Unit is second. Resolution is 1 byte = 1s.
        /// </summary>
        public ushort Intv { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HtpcWrMeasIntvReq(ushort intv)
        {
            Intv = intv;
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            var data = new DataBlock();
            // Intv has 2 bytes alignement and occupy 2 byte(s)
            while ((data.Count % 2) != 0)
            {
                data.Add(0);
            }
            data.Add(Intv);
            return data;
        }

    }

    /// <summary>
    /// Structure for message HTPC_WR_MEAS_INTV_RSP
    /// </summary>
    public class HtpcWrMeasIntvRsp
    {
        #region Properties
        /// <summary>
        /// STATUS - status
        /// </summary>
        public byte Status { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HtpcWrMeasIntvRsp(byte[] data, ref int offset)
        {
            // Status has byte alignement and occupy 1 byte(s)
            Status = Utility.ReadUInt8(data, offset++);
        }
    }

    /// <summary>
    /// Structure for message HTPT_CFG_INDNTF_IND
    /// </summary>
    public class HtptCfgIndntfInd
    {
        #region Properties
        /// <summary>
        /// CONIDX - Connection index
        /// </summary>
        public byte Conidx { get; private set; }
        
        /// <summary>
        /// NTF_IND_CFG - Indication/Notification configuration value
        /// </summary>
        public byte NtfIndCfg { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HtptCfgIndntfInd(byte[] data, ref int offset)
        {
            // Conidx has byte alignement and occupy 1 byte(s)
            Conidx = Utility.ReadUInt8(data, offset++);
            // NtfIndCfg has byte alignement and occupy 1 byte(s)
            NtfIndCfg = Utility.ReadUInt8(data, offset++);
        }
    }

    /// <summary>
    /// Structure for message HTP_TEMP_MEAS
    /// </summary>
    public class HtpTempMeas : IEncodable
    {
        #region Properties
        /// <summary>
        /// Sub structure alignment
        /// </summary>
        public static int Alignment => Math.Max(Math.Max(Math.Max(Math.Max(1, 4), PrfDateTime.Alignment), 1), 1);

        /// <summary>
        /// TEMP - Temperature Measurement value in C or F
        /// </summary>
        public uint Temp { get; private set; }
        
        /// <summary>
        /// TIME_STAMP - Time Stamp
        /// </summary>
        public PrfDateTime TimeStamp { get; private set; }
        
        /// <summary>
        /// FLAGS - Measurement status flags, bit 0: Temp in C or F, bit 1: time stamp present, bit 2: temperature type present
        /// </summary>
        public byte Flags { get; private set; }
        
        /// <summary>
        /// TYPE - Temperature type
        /// </summary>
        public byte Type { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HtpTempMeas(uint temp, PrfDateTime timeStamp, byte flags, byte type)
        {
            Temp = temp;
            TimeStamp = timeStamp;
            Flags = flags;
            Type = type;
        }
        
        /// <summary>
        /// Decode the structure from encoded datablock
        /// </summary>
        public HtpTempMeas(byte[] data, ref int offset)
        {
            // Temp is 32-bit and is read from a multiple of 4; (offset + 3) / 4 * 4 turns 5 into 8
            // and leaves 8 as it is.
            offset = (offset + 3) / 4 * 4;
            Temp = Utility.ReadUInt32LittleEndian(data, offset);
            offset += 4;
            // The offset is already a multiple of 4 after Temp, so no bytes are skipped when
            // PrfDateTime.Alignment is 1, 2 or 4.
            offset = (offset + PrfDateTime.Alignment - 1) / PrfDateTime.Alignment * PrfDateTime.Alignment;
            TimeStamp = new PrfDateTime(data, ref offset);
            // Flags has byte alignement and occupy 1 byte(s)
            Flags = Utility.ReadUInt8(data, offset++);
            // Type has byte alignement and occupy 1 byte(s)
            Type = Utility.ReadUInt8(data, offset++);
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            var data = new DataBlock();
            while ((data.Count % 4) != 0)
            {
                data.Add(0);
            }
            data.Add(Temp);
            while ((data.Count % PrfDateTime.Alignment) != 0)
            {
                data.Add(0);
            }
            data.Add(TimeStamp.Encode());
            // Flags has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(Flags);
            // Type has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(Type);
            // Alignment is at least 4, so the one-byte Flags and Type are followed by padding to a
            // multiple of 4. If TimeStamp ends at 12, Flags and Type take 12 and 13 and two zero
            // bytes follow.
            while ((data.Count % Alignment) != 0)
            {
                data.Add(0);
            }
            return data;
        }
    }

    /// <summary>
    /// Structure for message HTPT_ENABLE_REQ
    /// </summary>
    public class HtptEnableReq : IEncodable
    {
        #region Properties
        /// <summary>
        /// CONIDX - Connection index
        /// </summary>
        public byte Conidx { get; private set; }
        
        /// <summary>
        /// NTF_IND_CFG - Indication/Notification configuration value
        /// </summary>
        public byte NtfIndCfg { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HtptEnableReq(byte conidx, byte ntfIndCfg)
        {
            Conidx = conidx;
            NtfIndCfg = ntfIndCfg;
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            // Conidx at 0 and NtfIndCfg at 1 with no padding, so the message is always two bytes.
            var data = new DataBlock();
            // Conidx has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(Conidx);
            // NtfIndCfg has byte alignement and occupy 1 byte(s)
            while ((data.Count % 1) != 0)
            {
                data.Add(0);
            }
            data.Add(NtfIndCfg);
            return data;
        }

    }

    /// <summary>
    /// Structure for message HTPT_ENABLE_RSP
    /// </summary>
    public class HtptEnableRsp
    {
        #region Properties
        /// <summary>
        /// CONIDX - Connection index
        /// </summary>
        public byte Conidx { get; private set; }
        
        /// <summary>
        /// STATUS - Status
        /// </summary>
        public byte Status { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HtptEnableRsp(byte[] data, ref int offset)
        {
            // Conidx has byte alignement and occupy 1 byte(s)
            Conidx = Utility.ReadUInt8(data, offset++);
            // Status has byte alignement and occupy 1 byte(s)
            Status = Utility.ReadUInt8(data, offset++);
        }
    }

    /// <summary>
    /// Structure for message HTPT_MEAS_INTV_CHG_CFM
    /// </summary>
    public class HtptMeasIntvChgCfm
    {
        #region Properties
        /// <summary>
        /// CONIDX - Connection index
        /// </summary>
        public byte Conidx { get; private set; }
        
        /// <summary>
        /// STATUS - Status
        /// </summary>
        public byte Status { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HtptMeasIntvChgCfm(byte[] data, ref int offset)
        {
            // Conidx has byte alignement and occupy 1 byte(s)
            Conidx = Utility.ReadUInt8(data, offset++);
            // Status has byte alignement and occupy 1 byte(s)
            Status = Utility.ReadUInt8(data, offset++);
        }
    }

    /// <summary>
    /// Structure for message HTPT_MEAS_INTV_CHG_REQ_IND
    /// </summary>
    public class HtptMeasIntvChgReqInd
    {
        #region Properties
        /// <summary>
        /// CONIDX - Connection index
        /// </summary>
        public byte Conidx { get; private set; }
        
        /// <summary>
        /// INTV - 16 bit computed value where The value 0x0000 represents time interval of 10 seconds; The value of 0x0010 represents 1 second. Every unit represent 1/16 seconds.
        /// </summary>
        public ushort Intv { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HtptMeasIntvChgReqInd(byte[] data, ref int offset)
        {
            // Conidx has byte alignement and occupy 1 byte(s)
            Conidx = Utility.ReadUInt8(data, offset++);
            // Conidx occupies 0 and Intv is 16-bit, so the padding byte at 1 is skipped and Intv
            // is read from 2 and 3.
            offset = (offset + 1) / 2 * 2;
            Intv = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }
    }

    /// <summary>
    /// Structure for message HTPT_MEAS_INTV_UPD_REQ
    /// </summary>
    public class HtptMeasIntvUpdReq : IEncodable
    {
        #region Properties
        /// <summary>
        /// MEAS_INTV - Measurement interval
        /// </summary>
        public ushort MeasIntv { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HtptMeasIntvUpdReq(ushort measIntv)
        {
            MeasIntv = measIntv;
        }
        
        /// <summary>
        /// Encode the structure into a new datablock
        /// </summary>
        /// <return>the encoded Datablock</return>
        public DataBlock Encode()
        {
            var data = new DataBlock();
            // MeasIntv has 2 bytes alignement and occupy 2 byte(s)
            while ((data.Count % 2) != 0)
            {
                data.Add(0);
            }
            // MeasIntv is the only field and starts at 0, so the message is exactly its two bytes.
            data.Add(MeasIntv);
            return data;
        }

    }

    /// <summary>
    /// Structure for message HTPT_MEAS_INTV_UPD_RSP
    /// </summary>
    public class HtptMeasIntvUpdRsp
    {
        #region Properties
        /// <summary>
        /// STATUS - Status
        /// </summary>
        public byte Status { get; private set; }
        #endregion Properties
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HtptMeasIntvUpdRsp(byte[] data, ref int offset)
        {
            // Status has byte alignement and occupy 1 byte(s)
            Status = Utility.ReadUInt8(data, offset++);
        }
    }
}
