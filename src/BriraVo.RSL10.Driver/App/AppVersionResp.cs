using System;
using System.Text;

namespace BriraVo.RSL10.Driver.App
{
    /// <summary>
    /// Class that holds the version command response message
    /// that the application returns the versioning information
    /// of the application in RSL10 sensor tag.
    /// </summary>
    public class AppVersionResp
    {
        /// <summary>
        /// Gets the App Id in ascii encoding
        /// </summary>
        /// <value>The App Id.</value>
        public string AppId { get; private set; }

        /// <summary>
        /// Gets the App version
        /// </summary>
        /// <value>The app version.</value>
        public string AppVersion { get; private set; }

        /// <summary>
        /// Gets the Firmware Version on the RSL10 chip
        /// </summary>
        /// <value>The firmware version.</value>
        public string RwipFirmwareVersion { get; private set; }

        /// <summary>
        /// Gets the hardware version of the RSL10 chip
        /// </summary>
        /// <value>The hardware version.</value>
        public string RwipHardwareVersion { get; private set; }

        /// <summary>
        /// Gets the system library version
        /// </summary>
        /// <value>The system library Version.</value>
        public string SystemLibraryVersion { get; private set; }

        /// <summary>
        /// Gets the RSL10 chip ID
        /// </summary>
        /// <value>The 16 bit chip Id.</value>
        public string RSL10ChipId { get; private set; }

        /// <summary>
        /// Gets the version of the ROM bootloader on the chip
        /// </summary>
        /// <value>ROM Version.</value>
        public string RSL10RomVersion { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppVersionResp"/> class.
        /// </summary>
        /// <param name="data">The raw data from which this response should be built.</param>
        /// <param name="offset">The offset in the data array where this response will begin.</param>
        public AppVersionResp(byte[] data, ref int offset)
        {
            // The response takes 24 bytes, read in this order: 6 for the ID, then 2, 4, 4, 2, 2
            // and 4 for the version fields. If an exception occurs part way, offset has already
            // moved past the fields read so far.
            byte[] lAppIdBuff = new byte[6];
            Array.Copy(data, offset, lAppIdBuff, 0, 6);
            // Any trailing NUL bytes in the six-byte ID are kept in the string.
            AppId = Encoding.ASCII.GetString(lAppIdBuff);
            offset += 6;

            ushort lAppVersionNumber = Utility.ReadUInt16LittleEndian(data, offset);
            // The top 4 bits are the major number, the next 4 the minor and the low 8 the build.
            // For example, 0x1203 gives "1.2.3".
            AppVersion = $"{(lAppVersionNumber >> 12) & 0x000F}.{(lAppVersionNumber >> 8) & 0x000F}.{(lAppVersionNumber) & 0x00FF}";
            offset += 2;

            RwipFirmwareVersion = $"{data[offset + 3]}.{data[offset + 2]}.{data[offset + 1]}.{data[offset + 0]}";
            offset += 4;

            RwipHardwareVersion = $"{data[offset + 3]}.{data[offset + 2]}.{data[offset + 1]}.{data[offset + 0]}";
            offset += 4;

            ushort lLibVersionNumber = Utility.ReadUInt16LittleEndian(data, offset);
            // Uses the same packing as the app version.
            SystemLibraryVersion = $"{(lLibVersionNumber >> 12) & 0x000F}.{(lLibVersionNumber >> 8) & 0x000F}.{(lLibVersionNumber) & 0x00FF}";
            offset += 2;

            RSL10ChipId = $"0x{Utility.ReadUInt16LittleEndian(data, offset):X4}";
            offset += 2;

            RSL10RomVersion = $"0x{Utility.ReadUInt32LittleEndian(data, offset):X8}";
            offset += 4;
        }
    }
}
