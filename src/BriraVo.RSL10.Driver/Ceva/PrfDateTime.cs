/**
 ****************************************************************************************
 *
 * @file PrfDateTime.cs
 *
 * @brief Date Time structure
 *
 ****************************************************************************************
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * PRF_DATE_TIME
     *
     * @brief Structure containing the date and time information
     *       This structure corresponds to Year Month Day Hours Minutes Seconds
     *       If this structure is modified the same modification MUST be done on the
     *       prf_utils_buf.c file.
     */
    public class PrfDateTime : IEncodable
    {
        /// <summary>
        /// Evaluates to 2, set by the ushort Year.
        /// </summary>
        public static int Alignment { get { return Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(1, 2), 1), 1), 1), 1), 1); } }

        // Years since 1900
        public ushort Year { get; private set; }

        // Months since January: 0-11
        public byte Month { get; private set; }

        // Day of the month: 1-31
        public byte Day { get; private set; }

        // Hours since midnight: 0-23
        public byte Hour { get; private set; }

        // Minutes after the hour: 0-59
        public byte Min { get; private set; }

        // Seconds after the minute: 0-60
        public byte Sec { get; private set; }

        /// <summary>
        /// Values are stored as given; the ranges in the field comments are not checked here.
        /// </summary>
        public PrfDateTime(ushort year, byte month, byte day, byte hour, byte min, byte sec)
        {
            this.Year = year;
            this.Month = month;
            this.Day = day;
            this.Hour = hour;
            this.Min = min;
            this.Sec = sec;
        }

        /// <summary>
        /// Only Year needs alignment. For example, offset 1 becomes 2, Year fills bytes 2–3, the
        /// five byte fields fill 4–8, and offset ends at 9.
        /// </summary>
        public PrfDateTime(byte[] data, ref int offset)
        {
            offset = (offset + 1) / 2 * 2;
            this.Year = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            this.Month = Utility.ReadUInt8(data, offset++);
            this.Day = Utility.ReadUInt8(data, offset++);
            this.Hour = Utility.ReadUInt8(data, offset++);
            this.Min = Utility.ReadUInt8(data, offset++);
            this.Sec = Utility.ReadUInt8(data, offset++);
        }

        /// <summary>
        /// Layout is Year at bytes 0–1, then Month, Day, Hour, Min and Sec at 2–6. One trailing
        /// zero byte makes 8 bytes.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock pdt = new DataBlock();
            while (pdt.Count % 2 != 0) pdt.Add((byte)0);
            pdt.Add(this.Year);
            while (pdt.Count % 1 != 0) pdt.Add((byte)0);
            pdt.Add(this.Month);
            while (pdt.Count % 1 != 0) pdt.Add((byte)0);
            pdt.Add(this.Day);
            while (pdt.Count % 1 != 0) pdt.Add((byte)0);
            pdt.Add(this.Hour);
            while (pdt.Count % 1 != 0) pdt.Add((byte)0);
            pdt.Add(this.Min);
            while (pdt.Count % 1 != 0) pdt.Add((byte)0);
            pdt.Add(this.Sec);
            while (pdt.Count % Alignment != 0) pdt.Add((byte)0);

            return pdt;
        }
    }
}
