/*
 * Parses one firmware image out of an update file buffer, starting at the caller's offset and
 * leaving that offset at the next 2048-byte page after the image, so a second call reads the
 * following image. Header words hold absolute addresses, which are rebased to file positions. The
 * version info yields Version and DeviceId, and the image format description yields BuildId and
 * the image length. The whole image, plus its 64-byte signature, is copied into ImageData. Only an
 * image starting at offset 0 also has its service UUID read.
 */
using System;
using System.Linq;
using Arendi.BleLibrary;
using Arendi.DotNETLibrary.Utility;

namespace BriraVo.RSL10.Fota
{
    public class FirmwareImage
    {
        #region Properties

        public FirmwareVersion Version { get; private set; }
        public byte[] DeviceId { get; private set; }
        public byte[] ImageData { get; private set; }
        public byte[] BuildId { get; private set; }
        public Uuid FotaServiceUuid { get; private set; }

        #endregion

        private const int SignatureSize = 64;
        private const uint FlashPageSize = 2048;

        #region Public methods

        public void Parse(byte[] fileData, ref uint offset)
        {
            uint startOffset = offset;
            // Only the image at the very start of the file is treated as the FOTA image; for any
            // other image FotaServiceUuid stays null.
            bool isFotaImage = startOffset == 0;

            uint headerMagic = BufferAccess.ReadUInt32LittleEndian(fileData, (int) offset);
            offset += 4;
            uint headerSize = BufferAccess.ReadUInt32LittleEndian(fileData, (int) offset);
            offset += 4;
            // A nonzero word at byte 36 of the buffer moves the two pointer fields 24 bytes,
            // instead of 20, past the size word.
            bool hasHeaderExtension = BufferAccess.ReadUInt32LittleEndian(fileData, 36) != 0;
            if (hasHeaderExtension)
            {
                offset += 24;
            }
            else
            {
                offset += 20;
            }
            uint versionInfoOffsetAbs = BufferAccess.ReadUInt32LittleEndian(fileData, (int) offset);
            offset += 4;
            uint imageFormatDescrOffsetAbs = BufferAccess.ReadUInt32LittleEndian(fileData, (int) offset);
            offset += 4;

            // Rounds the size word down to a page boundary to get the load base. For example,
            // 0x00102345 gives 0x00102000, so an absolute pointer of 0x00102100 maps to file
            // position startOffset + 0x100.
            uint relativeBaseAddress = headerSize & ~(FlashPageSize - 1);

            uint versionInfoOffset = versionInfoOffsetAbs - relativeBaseAddress + startOffset;
            uint imageFormatDescrOffset = imageFormatDescrOffsetAbs - relativeBaseAddress + startOffset;

            // version info
            offset = versionInfoOffset;
            CheckBounds(fileData, offset, 24, "Version info offset");

            Version = new FirmwareVersion();
            Version.SetVersion(fileData, offset, 8);
            offset += 8;

            DeviceId = new byte[16];
            Array.Copy(fileData, (int) versionInfoOffset + 8, DeviceId, 0, 16);
            offset += 16;

            if (isFotaImage)
            {
                uint signatureSize = BufferAccess.ReadUInt32LittleEndian(fileData, (int) offset);
                offset += 4;
                // move past signature
                offset += SignatureSize;

                var serviceUuid = new byte[16];
                Array.Copy(fileData, (int) offset, serviceUuid, 0, 16);
                // The 16 stored bytes are reversed before the Uuid is built from them.
                FotaServiceUuid = new Uuid(serviceUuid.Reverse().ToArray());
                offset += 16;

                ushort btLocalImageNameLength = BufferAccess.ReadUInt16LittleEndian(fileData, (int) offset);
                offset += 2;

                string btLocalImageName = System.Text.Encoding.UTF8.GetString(fileData, (int) offset, btLocalImageNameLength);
            }

            // image format description
            offset = imageFormatDescrOffset;
            CheckBounds(fileData, offset, 100, "Image descriptor offset");

            uint imageSize = BufferAccess.ReadUInt32LittleEndian(fileData, (int) offset);
            imageSize += SignatureSize; // image size includes signature.
            offset += 4;

            BuildId = new byte[32];
            Array.Copy(fileData, (int) offset, BuildId, 0, 32);

            // With a size of 0 this only checks that the image end does not run past the buffer;
            // an image ending exactly at the buffer length passes.
            CheckBounds(fileData, startOffset + imageSize, 0, "Image end");

            ImageData = new byte[imageSize];
            // The copy starts at the image's own start, so ImageData holds the header as well as
            // the payload and signature.
            Array.Copy(fileData, (int) startOffset, ImageData, 0, (int) imageSize);

            offset = startOffset + imageSize;
            // alignment to page
            offset += FlashPageSize - offset % FlashPageSize;
        }

        private void CheckBounds(byte[] data, uint address, int size, string info)
        {
            // The uint and int operands are widened to long, so the sum cannot wrap around.
            if (address + size > data.Length)
            {
                throw new FotaException(string.Format("{0} out of range: 0x{1:X4}", info, address), FotaStatus.GeneralError);
            }
        }

        #endregion
    }
}
