// Stand-in for the unavailable Arendi .NET Library: logging (handed on to log4net), buffer access, CRC and COBS.
using System;
using System.Collections.Generic;

namespace Arendi.DotNETLibrary.Log
{
    public interface ILog
    {
        LogLevel Level { get; set; }

        void Debug(string message);

        void DebugFormat(string format, params object[] args);

        void Info(string message);

        void InfoFormat(string format, params object[] args);

        void Warn(string message);

        void Warn(string message, Exception exception);

        void Error(string message);

        void Error(string message, Exception exception);

        void Fatal(string message);
    }

    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal,
    }

    public static class LogManager
    {
        public static ILog GetLogger(string name) => new log4net.LogProvider(name);

        public static ILog GetLogger(Type type) => GetLogger(type.FullName);
    }
}

namespace Arendi.DotNETLibrary.Log.log4net
{
    /// <summary>
    /// A logger that hands on to log4net.
    /// </summary>
    public class LogProvider : ILog
    {
        private readonly global::log4net.ILog log;

        internal LogProvider(string name)
        {
            log = global::log4net.LogManager.GetLogger(typeof(LogProvider).Assembly, name);
        }

        private LogLevel level = LogLevel.Info;

        public LogLevel Level
        {
            get => level;
            set
            {
                var levels = new[] { global::log4net.Core.Level.Trace, global::log4net.Core.Level.Debug, global::log4net.Core.Level.Info,
                    global::log4net.Core.Level.Warn, global::log4net.Core.Level.Error, global::log4net.Core.Level.Fatal };
                ((global::log4net.Repository.Hierarchy.Logger)log.Logger).Level = levels[(int)value];
                level = value;
            }
        }

        public void Debug(string message) => log.Debug(message);

        public void DebugFormat(string format, params object[] args) => log.DebugFormat(format, args);

        public void Info(string message) => log.Info(message);

        public void InfoFormat(string format, params object[] args) => log.InfoFormat(format, args);

        public void Warn(string message) => log.Warn(message);

        public void Warn(string message, Exception exception) => log.Warn(message, exception);

        public void Error(string message) => log.Error(message);

        public void Error(string message, Exception exception) => log.Error(message, exception);

        public void Fatal(string message) => log.Fatal(message);
    }
}

namespace Arendi.DotNETLibrary.Utility
{
    public static class BinaryString
    {
        /// <summary>
        /// Gives the bytes as contiguous hex digits.
        /// </summary>
        public static string ToString(byte[] data) => data == null ? string.Empty : Convert.ToHexString(data);
    }

    public static class BufferAccess
    {
        public static uint ReadUInt32LittleEndian(byte[] buffer, int offset) => (uint)(ReadUInt16LittleEndian(buffer, offset) | (ReadUInt16LittleEndian(buffer, offset + 2) << 16));

        public static ushort ReadUInt16LittleEndian(byte[] buffer, int offset) => (ushort)(buffer[offset] | (buffer[offset + 1] << 8));

        public static void WriteUInt32LittleEndian(uint value, byte[] buffer, int offset)
        {
            WriteUInt16LittleEndian((ushort)value, buffer, offset);
            WriteUInt16LittleEndian((ushort)(value >> 16), buffer, offset + 2);
        }

        public static void WriteUInt32BigEndian(uint value, byte[] buffer, int offset)
        {
            WriteUInt16BigEndian((ushort)(value >> 16), buffer, offset);
            WriteUInt16BigEndian((ushort)value, buffer, offset + 2);
        }

        public static void WriteUInt16LittleEndian(ushort value, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)value;
            buffer[offset + 1] = (byte)(value >> 8);
        }

        public static void WriteUInt16BigEndian(ushort value, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)(value >> 8);
            buffer[offset + 1] = (byte)value;
        }
    }
}

namespace Arendi.DotNETLibrary.Crc.Legacy
{
    public enum Crc16
    {
        /// <summary>
        /// CRC-16/KERMIT: polynomial 0x1021, reflected.
        /// </summary>
        Kermit,
    }

    public static class Crc
    {
        public static ushort Calculate(Crc16 type, byte[] data, int offset, int length) => Calculate(type, data, offset, length, 0);

        /// <param name="initialValue">The initial register value.</param>
        public static ushort Calculate(Crc16 type, byte[] data, int offset, int length, ushort initialValue)
        {
            ushort crc = initialValue;
            for (int index = offset; index < offset + length; index++)
            {
                crc ^= data[index];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0x8408) : (ushort)(crc >> 1);
            }
            return crc;
        }
    }
}

namespace Arendi.DotNETLibrary.Communication.Serial.Protocol.CFC
{
    /// <summary>
    /// Consistent Overhead Byte Stuffing: the encoded data holds no zero byte.
    /// </summary>
    public static class Cobs
    {
        public static byte[] Encode(byte[] data)
        {
            var output = new List<byte> { 0 };
            int codeIndex = 0;
            byte code = 1;
            for (int index = 0; index < data.Length; index++)
            {
                if (data[index] != 0)
                {
                    output.Add(data[index]);
                    code++;
                }
                if (data[index] == 0 || (code == 0xFF && index < data.Length - 1))
                {
                    output[codeIndex] = code;
                    codeIndex = output.Count;
                    output.Add(0);
                    code = 1;
                }
            }
            output[codeIndex] = code;
            return output.ToArray();
        }

        /// <exception cref="FormatException">The data is no valid COBS frame.</exception>
        public static byte[] Decode(byte[] data)
        {
            var output = new List<byte>();
            int index = 0;
            while (index < data.Length)
            {
                int code = data[index++];
                if (code == 0 || index + code - 1 > data.Length)
                    throw new FormatException("Invalid COBS frame");
                for (int count = 1; count < code; count++)
                {
                    if (data[index] == 0)
                        throw new FormatException("Invalid COBS frame");
                    output.Add(data[index++]);
                }
                if (code != 0xFF && index < data.Length)
                    output.Add(0);
            }
            return output.ToArray();
        }
    }
}
