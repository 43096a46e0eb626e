/*
 * Builds a small firmware-update file in memory: a 0xFF-filled buffer holding two images laid out
 * by WriteImage. The first image also carries a service UUID and a name between its header and its
 * descriptor. Create returns the bytes, and Write saves them and returns the path.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace BriraVo.RSL10.Tests
{
    /// <summary>
    /// Writes a small .fota file: a FOTA image at 0x000 and an application image at 0x800.
    /// </summary>
    public static class FotaFileWriter
    {
        public const string ServiceUuid = "b2152466-d600-11e8-9f8b-f2801f1b9fd1";

        public static byte[] Create(byte[] deviceId, byte[] buildId, ushort fotaVersion, ushort appVersion)
        {
            // 0x8A4 is 0x800 plus 164, so the buffer ends exactly where the application image's
            // data is expected to end.
            var file = Enumerable.Repeat((byte)0xFF, 0x8A4).ToArray();
            WriteImage(file, 0x000, "FOTA  ", fotaVersion, deviceId, 0x0B4, 216, buildId);
            // Zeroes 0x40 through 0xB3, the span up to the first image's descriptor, before the
            // UUID and name are written into it.
            Array.Clear(file, 0x040, 0x74);
            WriteUInt32(file, 0x040, 115);
            // ToByteArray(true) gives the UUID in big-endian order, and reversing it stores the
            // least significant byte first.
            Guid.Parse(ServiceUuid).ToByteArray(true).Reverse().ToArray().CopyTo(file, 0x084);
            file[0x094] = 9;
            file[0x095] = 0;
            Encoding.ASCII.GetBytes("FOTA TEST").CopyTo(file, 0x096);
            WriteImage(file, 0x800, "APPTST", appVersion, deviceId, 0x040, 100, buildId);
            return file;
        }

        public static string Write(string path, byte[] deviceId, byte[] buildId, ushort fotaVersion, ushort appVersion)
        {
            File.WriteAllBytes(path, Create(deviceId, buildId, fotaVersion, appVersion));
            return path;
        }

        private static void WriteImage(byte[] file, int start, string id, ushort version, byte[] deviceId, int descriptor, uint size, byte[] buildId)
        {
            uint relativeBase = 0x00102000 + (uint)start;
            WriteUInt32(file, start + 4, relativeBase + 0x21);
            // The words at +28 and +32 hold absolute addresses of the id field written at +0x28
            // and of the descriptor.
            WriteUInt32(file, start + 28, relativeBase + 0x28);
            WriteUInt32(file, start + 32, relativeBase + (uint)descriptor);
            WriteUInt32(file, 36, 0);
            Encoding.ASCII.GetBytes(id).CopyTo(file, start + 0x28);
            // The version is stored low byte first, so 0x2401 becomes 01 24.
            file[start + 0x2E] = (byte)version;
            file[start + 0x2F] = (byte)(version >> 8);
            deviceId.CopyTo(file, start + 0x30);
            WriteUInt32(file, start + descriptor, size);
            buildId.CopyTo(file, start + descriptor + 4);
        }

        private static void WriteUInt32(byte[] file, int offset, uint value)
        {
            BitConverter.GetBytes(value).CopyTo(file, offset);
        }
    }
}
