/*
 * Top layer of the exchange stack: splits buffers of any size into chunks no larger than the lower
 * layer's MaxDataLength, sends them in order and reports progress, and forwards received blocks
 * unchanged to its own subscribers. ImageDownload sends an 8-byte header with the download command
 * and the image length, followed by the image itself.
 */
using System;
using System.Threading;
using Arendi.DotNETLibrary.Utility;

namespace BriraVo.RSL10.Fota.Protocol
{
    public class FotaFrameHandler : IDataExchange
    {
        private const byte DownloadImageCmd = 1;
        private readonly IDataExchange lowerDataExchange;
        public event EventHandler<DataReceivedEventArgs> DataReceived = delegate { };

        public event Action<int, int> ProgressChanged = delegate { };
        /// <summary>
        /// Advertised limit only; Transmit splits by the lower layer's limit, not by this value.
        /// </summary>
        public int MaxDataLength { get; } = 10485760; // 10 MB

        internal FotaFrameHandler(IDataExchange dataExchange)
        {
            lowerDataExchange = dataExchange;

            lowerDataExchange.DataReceived += (sender, args) => { DataReceived(this, args); };
        }

        public void InitializeDataExchange()
        {
        }

        public void Transmit(byte[] data)
        {
            Transmit(data, 0, data.Length, CancellationToken.None);
        }
        /// <summary>
        /// Header bytes: byte 0 is the command 1, bytes 1 to 3 stay zero, and bytes 4 to 7 hold the
        /// image length little-endian, so a 1000-byte image gives 01 00 00 00 E8 03 00 00. Progress
        /// reports the header first, then restarts from zero for the image.
        /// </summary>
        public void ImageDownload(byte[] imageData, CancellationToken token)
        {
            byte[] headerData = new byte[8];
            headerData[0] = DownloadImageCmd;
            BufferAccess.WriteUInt32LittleEndian((uint)imageData.Length, headerData, 4);

            Transmit(headerData, 0, headerData.Length , token);
            Transmit(imageData, 0, imageData.Length, token);
        }

        /// <summary>
        /// Checks cancellation before each chunk, so chunks already handed down are not recalled.
        /// Each pass sends the smaller of the lower limit and the remaining bytes: 600 bytes with a
        /// limit of 250 go as 250, 250 and 100, with progress 250, 500 and 600 of 600. Because the
        /// loop is a do-while, an empty buffer still sends one empty block.
        /// </summary>
        public void Transmit(byte[] data, int offset, int length, CancellationToken token)
        {
            do
            {
                if (token.IsCancellationRequested)
                {
                    throw new OperationCanceledException();
                }

                int transferSize = lowerDataExchange.MaxDataLength < length - offset ? lowerDataExchange.MaxDataLength : length - offset;
                var dataBlock = new byte[transferSize];
                Array.Copy(data, offset, dataBlock, 0, transferSize);
                lowerDataExchange.Transmit(dataBlock);
                offset += transferSize;
                ProgressChanged(offset, length);
            } while (offset < length);
        }

        public void Dispose()
        {
        }
    }
}
