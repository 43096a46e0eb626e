/*
 * Wraps a lower data exchange so that each outgoing block is sent as a CRC-protected, COBS-encoded
 * frame between 0x00 delimiters, and incoming bytes are reassembled, checked and raised as
 * DataReceived. Transmit only queues bytes; a long-running task drains the queue and batches them
 * into blocks of up to the lower layer's MaxDataLength. Receiving is driven by the lower layer's
 * DataReceived event, which feeds ProcessData, while frameRxBuffer and frameRxCount carry a
 * partial frame between calls. Dispose stops the send loop and unsubscribes from the lower layer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Arendi.DotNETLibrary.Communication.Serial.Protocol.CFC;
using Arendi.DotNETLibrary.Log;

namespace BriraVo.RSL10.Fota.Protocol
{
    internal class CobsFraming : IDataExchange
    {
        private readonly IDataExchange lowerDataExchange;
        /// <summary>
        /// Filled by Transmit under a lock and drained by the single send task, so one frame's
        /// bytes stay contiguous even with concurrent callers.
        /// </summary>
        private readonly BlockingCollection<byte> sendBuffer;

        private readonly Task sendTask;
        /// <summary>
        /// Set by Dispose; the send loop checks it between takes, each of which waits up to 1000
        /// ms.
        /// </summary>
        private bool exit;

        /// <summary>
        /// Null means no frame has started: bytes are only collected after a 0x00 has been seen,
        /// which allocates a fresh buffer.
        /// </summary>
        private byte[] frameRxBuffer;
        private int frameRxCount;
        private readonly ICrcProvider crcProvider;

        /// <summary>
        /// Receive buffer size: payload limit plus two plus the CRC length, so the defaults give
        /// 250 + 2 + 2 = 254 bytes of encoded frame.
        /// </summary>
        private int maxDataLength => MaxDataLength + 2 + crcProvider.CrcLength;

        private static readonly ILog Log = LogManager.GetLogger(typeof(CobsFraming));

        public event EventHandler<DataReceivedEventArgs> DataReceived = delegate { };
        public int MaxDataLength { get; set; } = 250;

        public CobsFraming(IDataExchange dataExchange, ICrcProvider crcProvider)
        {
            frameRxCount = 0;
            // Starting with no buffer makes the receiver ignore bytes until the first 0x00
            // delimiter.
            frameRxBuffer = null;

            sendBuffer = new BlockingCollection<byte>();

            lowerDataExchange = dataExchange;
            lowerDataExchange.DataReceived += LowerDataExchangeOnDataReceived;

            this.crcProvider = crcProvider;

            // Runs for the whole lifetime of the object, until Dispose sets exit.
            sendTask = Task.Factory.StartNew(ExecuteSend, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        private void LowerDataExchangeOnDataReceived(object sender, DataReceivedEventArgs args)
        {
            ProcessData(args.Data);
        }

        /// <summary>
        /// Drops any partly received frame; the next 0x00 starts a new one.
        /// </summary>
        public void InitializeDataExchange()
        {
            frameRxCount = 0;
            frameRxBuffer = null;
        }

        public void Transmit(byte[] buffer)
        {
            // The lock keeps one frame's start delimiter, encoded bytes and end delimiter together
            // in sendBuffer.
            lock (this)
            {
                //frame data
                var frameData = new byte[buffer.Length + crcProvider.CrcLength];
                Array.Copy(buffer, 0, frameData, 0, buffer.Length);

                //append CRC
                Array.Copy(crcProvider.Calculate(buffer, 0, buffer.Length), 0, frameData, buffer.Length, crcProvider.CrcLength);

                //encode via COBS
                var encodedFrame = Cobs.Encode(frameData);

                //write 0x00 into send buffer (start of COBS frame)
                sendBuffer.Add(0x00);

                //transfer encoded data to send buffer
                foreach (byte b in encodedFrame)
                {
                    sendBuffer.Add(b);
                }

                //write 0x00 into send buffer (end of COBS frame)
                sendBuffer.Add(0x00);
            }
        }

        /// <summary>
        /// Processes the chunk byte by byte with its state kept in fields, so a frame may span
        /// several chunks and one chunk may hold several frames. Each 0x00 closes the current frame
        /// and opens an empty buffer. The end 0x00 of one frame followed by the start 0x00 of the
        /// next, as Transmit produces them, therefore yields an empty frame, which is skipped.
        /// </summary>
        private void ProcessData(byte[] buffer)
        {
            for (var i = 0; i < buffer.Length; i++)
            {
                var currentByte = buffer[i];

                //byte 0x00 indicates the end of the COBS frame
                if (currentByte == 0x00)
                {
                    // Skips the gap between adjacent delimiters and any delimiter seen before a
                    // frame started.
                    if (frameRxBuffer != null && frameRxCount > 0)
                    {
                        var sb = new List<byte>();
                        for (int j = 0; j < frameRxCount; j++)
                        {
                            sb.Add(frameRxBuffer[j]);
                        }

                        try
                        {
                            //decode via COBS
                            var decodedData = Cobs.Decode(sb.ToArray());

                            // At least one payload byte must follow the CRC; with a two-byte CRC,
                            // a decoded length of 2 or less is rejected.
                            if (decodedData.Count() <= crcProvider.CrcLength)
                            {
                                Log.Warn("Received frame is too short");
                            }
                            else
                            {
                                //extract CRC bytes
                                var calcCrc = crcProvider.Calculate(decodedData, 0, decodedData.Length - crcProvider.CrcLength);
                                // The CRC over the payload is compared with the last CrcLength
                                // bytes; for example, 7 decoded bytes give 5 payload bytes, with
                                // the CRC at offsets 5 and 6.
                                if (!Compare(calcCrc, 0, decodedData, decodedData.Length - crcProvider.CrcLength, crcProvider.CrcLength))
                                {
                                    Log.Warn("Received frame with invalid CRC");
                                }
                                else
                                {
                                    try
                                    {
                                        //remove CRC from data
                                        var data = new byte[decodedData.Length - crcProvider.CrcLength];
                                        Array.Copy(decodedData, 0, data, 0, data.Length);

                                        DataReceived(this, new DataReceivedEventArgs(data));
                                        frameRxBuffer = new byte[maxDataLength];
                                        frameRxCount = 0;
                                    }
                                    catch (Exception e)
                                    {
                                        // An exception from a subscriber is logged here, so
                                        // processing of the rest of the chunk continues.
                                        Log.Warn("Exception in FrameReceived handler", e);
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Decode failures drop only this frame; the receiver still re-arms at
                            // the delimiter below.
                            Log.Warn("Invalid COBS frame received: " + e.Message);
                        }
                    }
                    // Every 0x00 starts a new frame, whether the previous one was valid, invalid
                    // or absent.
                    frameRxBuffer = new byte[maxDataLength];
                    frameRxCount = 0;
                }
                else
                {
                    //while no encoded frame received, buffer should be null
                    if (frameRxBuffer != null)
                    {
                        // Overflowing maxDataLength discards the frame; with the buffer null, the
                        // remaining bytes are logged as out-of-frame until the next 0x00.
                        if (frameRxCount < frameRxBuffer.Length)
                        {
                            frameRxBuffer[frameRxCount++] = currentByte;
                        }
                        else
                        {
                            Log.Warn($"RX buffer overrun: buffer size {frameRxBuffer.Length}");
                            //discard frame
                            frameRxBuffer = null;
                            frameRxCount = 0;
                        }
                    }
                    else
                    {
                        Log.Warn("Received data while not in a frame");
                    }
                }
            }
        }

        /// <summary>
        /// Blocks up to 1000 ms for a first byte, then keeps taking bytes that arrive within 20 ms
        /// of each other until the block reaches the lower layer's MaxDataLength, and sends that
        /// block. A block may therefore hold part of a frame or several frames; the 0x00 delimiters
        /// restore frame boundaries at the receiver.
        /// </summary>
        private void ExecuteSend()
        {
            var buffer = new List<byte>();

            while (!exit)
            {
                buffer.Clear();

                byte b;
                if (sendBuffer.TryTake(out b, 1000))
                {
                    buffer.Add(b);

                    do
                    {
                        //aggregate further bytes and send as block
                        if (!sendBuffer.TryTake(out b, 20))
                        {
                            break;
                        }

                        buffer.Add(b);
                    } while (buffer.Count < lowerDataExchange.MaxDataLength);

                    try
                    {
                        lowerDataExchange.Transmit(buffer.ToArray());
                    }
                    catch (Exception e)
                    {
                        // A failed send loses that block; the loop goes on with the next queued
                        // bytes.
                        Log.Error($"Error while sending cobs frame: {e.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for a null array or a range running past either array's end; otherwise
        /// returns true only if all length bytes match.
        /// </summary>
        private bool Compare(byte[] a1, int offset1, byte[] a2, int offset2, int length)
        {
            if (a1 == null || a2 == null)
            {
                return false;
            }

            if (a1.Length - offset1 < length)
            {
                return false;
            }

            if (a2.Length - offset2 < length)
            {
                return false;
            }

            for (var i = 0; i < length; i++)
            {
                if (a1[i + offset1] != a2[i + offset2])
                {
                    return false;
                }
            }
            return true;
        }

        public void Dispose()
        {
            // The send loop ends after its current pass, and bytes still queued after that pass
            // are not sent.
            exit = true;
            lowerDataExchange.DataReceived -= LowerDataExchangeOnDataReceived;
        }
    }
}
