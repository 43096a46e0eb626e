// Stand-in for the RSL10 dongle: the receiving side of a firmware update on the simulated peripheral's FOTA
// data characteristic (COBS frames with the X-25 FCS, HDLC flow control, the download command and the image).
using System;
using System.Collections.Generic;
using System.Linq;
using Arendi.DotNETLibrary.Communication.Serial.Protocol.CFC;
using Arendi.DotNETLibrary.Crc.Legacy;

namespace Rsl10Dongle
{
    public class FotaTarget
    {
        private const byte Sabm = 0x2F;
        private const byte Ua = 0x63;
        private const byte DownloadImage = 1;
        private const byte StatusSuccess = 0, StatusIncompatibleDeviceId = 1, StatusWrongImageSize = 3;

        private readonly List<byte> stream = new List<byte>();
        private readonly Action<byte[]> notify;
        private readonly byte[] deviceId;
        private int sendSequence;
        private int receiveSequence;
        private int? imageLength;
        private List<byte> image = new List<byte>();

        /// <param name="notify">Sends bytes to the host as a notification of the data characteristic.</param>
        public FotaTarget(byte[] deviceId, Action<byte[]> notify)
        {
            this.deviceId = deviceId;
            this.notify = notify;
        }

        /// <summary>
        /// The image received in full and accepted, to be applied at the next reboot; null if none.
        /// </summary>
        public byte[] ReceivedImage { get; private set; }

        /// <summary>
        /// The frames received with a valid FCS.
        /// </summary>
        public int FramesReceived { get; private set; }

        /// <summary>
        /// Takes bytes written to the data characteristic: a stream of frames, each between two zero bytes.
        /// </summary>
        public void Write(byte[] data)
        {
            foreach (byte value in data)
            {
                if (value != 0)
                {
                    stream.Add(value);
                    continue;
                }
                if (stream.Count > 0)
                    Receive(stream.ToArray());
                stream.Clear();
            }
        }

        private void Receive(byte[] encoded)
        {
            byte[] frame;
            try
            {
                frame = Cobs.Decode(encoded);
            }
            catch (FormatException)
            {
                return;
            }
            if (frame.Length < 3 || !Fcs(frame, frame.Length - 2).SequenceEqual(frame.Skip(frame.Length - 2)))
                return;
            FramesReceived++;
            byte control = frame[0];
            if (control == Sabm)
            {
                sendSequence = receiveSequence = 0;
                imageLength = null;
                image.Clear();
                Send(new[] { Ua });
            }
            else if ((control & 0x01) == 0)
            {
                // I-frame: take it when it is the next in sequence, acknowledge it in any case
                bool next = ((control >> 1) & 0x07) == receiveSequence;
                if (next)
                    receiveSequence = (receiveSequence + 1) & 0x07;
                Send(new[] { (byte)((receiveSequence << 5) | 0x01) });
                if (next)
                    Download(frame.Skip(1).Take(frame.Length - 3).ToArray());
            }
        }

        private void Download(byte[] payload)
        {
            if (imageLength == null)
            {
                if (payload.Length == 8 && payload[0] == DownloadImage)
                    imageLength = BitConverter.ToInt32(payload, 4);
                return;
            }
            image.AddRange(payload);
            if (image.Count < imageLength)
                return;

            byte[] received = image.ToArray();
            byte status = Check(received);
            ReceivedImage = status == StatusSuccess ? received : null;
            imageLength = null;
            image = new List<byte>();
            Send(new byte[] { (byte)((receiveSequence << 5) | (sendSequence << 1)), DownloadImage, status, 0, 0, 0, 0, 0, 0 });
            sendSequence = (sendSequence + 1) & 0x07;
        }

        /// <summary>
        /// Checks a received image: its length against the size in its descriptor, its device id against the peripheral's.
        /// </summary>
        private byte Check(byte[] received)
        {
            if (received.Length != imageLength || received.Length < 36)
                return StatusWrongImageSize;
            var info = new ImageInfo(received);
            if (info.Size + 64 != received.Length)
                return StatusWrongImageSize;
            if (deviceId.Any(value => value != 0) && !info.DeviceId.SequenceEqual(deviceId))
                return StatusIncompatibleDeviceId;
            return StatusSuccess;
        }

        private void Send(byte[] frame)
        {
            byte[] encoded = Cobs.Encode(frame.Concat(Fcs(frame, frame.Length)).ToArray());
            notify(new byte[] { 0 }.Concat(encoded).Append((byte)0).ToArray());
        }

        private static byte[] Fcs(byte[] data, int length)
        {
            return BitConverter.GetBytes((ushort)~Crc.Calculate(Crc16.Kermit, data, 0, length, 0xFFFF));
        }
    }

    /// <summary>
    /// What a firmware image tells about itself: version, device id, size and build id.
    /// </summary>
    public class ImageInfo
    {
        public ImageInfo(byte[] image)
        {
            uint relativeBase = BitConverter.ToUInt32(image, 4) & ~0x7FFu;
            int version = (int)(BitConverter.ToUInt32(image, 28) - relativeBase);
            int descriptor = (int)(BitConverter.ToUInt32(image, 32) - relativeBase);
            Version = image.Skip(version).Take(8).ToArray();
            DeviceId = image.Skip(version + 8).Take(16).ToArray();
            Size = BitConverter.ToInt32(image, descriptor);
            BuildId = image.Skip(descriptor + 4).Take(32).ToArray();
        }

        public byte[] Version { get; }

        public byte[] DeviceId { get; }

        public int Size { get; }

        public byte[] BuildId { get; }
    }
}
