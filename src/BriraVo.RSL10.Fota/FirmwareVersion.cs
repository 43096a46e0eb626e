/*
 * Holds a six-character image id and a decoded version string read from an 8-byte version record.
 * Both read "N/A" until a record is applied.
 */
using System;
using System.Text;
using Arendi.DotNETLibrary.Utility;

namespace BriraVo.RSL10.Fota
{
    public class FirmwareVersion
    {
        #region Properties

        public string ImageId { get; set; }
        public string ImageVersion { get; set; }

        #endregion

        #region Public methods

        public void SetVersion(byte[] data)
        {
            SetVersion(data, 0, data.Length);
        }

        public void SetVersion(byte[] data, uint offset, int length)
        {
            // Only an 8-byte record is accepted, so the byte-array constructor needs an array of
            // exactly 8 bytes.
            if (length != 8)
            {
                throw new ArgumentException(string.Format("Expected 8 byte version data but received only {0}", data.Length));
            } 
            // A zero first byte marks an empty record.
            if (data[offset] == 0)
            {
                ImageVersion = "N/A";
                ImageId = "";
                return;
            }
            ImageId = Encoding.UTF8.GetString(data, (int) offset, 6);
            offset += 6;
            var version16Bit = BufferAccess.ReadUInt16LittleEndian(data, (int) offset);
            ImageVersion = DecodeVersion16Bit(version16Bit);
        }

        private string DecodeVersion16Bit(int code)
        {
            // The top 4 bits are the major part, the next 4 bits the minor part and the low 8 bits
            // the last part; for example, 0x1203 gives "1.2.3".
            return string.Format("{0}.{1}.{2}", (code >> 12) & 0xF, (code >> 8) & 0xF, (code & 0xFF));
        }
        
        public FirmwareVersion()
        {
            ImageVersion = "N/A";
            ImageId = "N/A";
        }

        public FirmwareVersion(byte[] data)
        {
            SetVersion(data);
        }

        public override string ToString()
        {
            return ImageId + " " + ImageVersion;
        }

        #endregion
    }
}
