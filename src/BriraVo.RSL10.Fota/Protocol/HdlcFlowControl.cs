/*
 * Adds an acknowledged, sliding-window link on top of a lower exchange. Each outgoing block gets a
 * one-byte control header with 3-bit send and receive sequence numbers, unacknowledged frames are
 * resent after a timeout, and data frames are delivered only in sequence. Transmit hands one block
 * at a time to the single toSend slot, guarded by a one-count semaphore; a long-running control
 * task moves it into acknowledgeQueue when the window allows. The same task processes received
 * blocks queued by the lower layer's event and wakes at acknowledgement deadlines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Arendi.DotNETLibrary.Log;

namespace BriraVo.RSL10.Fota.Protocol
{
    public enum HdlcFrameId
    {
        Data = 32
    }

    /// <summary>
    /// One outgoing block with its assigned sequence number; SendCount and SendTime drive resending
    /// and the retry limit.
    /// </summary>
    public class HdlcTransmitEntry
    {
        public int SendCount { get; set; }
        public DateTime SendTime { get; set; }
        public byte[] Data { get; }
        public byte SequenceNumber { get; }

        public HdlcTransmitEntry(byte[] data, byte sequenceNumber)
        {
            SendCount = 0;
            Data = data;
            SequenceNumber = sequenceNumber;
        }
    }

    public class HdlcFlowControl : IDataExchange
    {
        /// <summary>
        /// Encodes to the control byte 0x2F in SendUFrame.
        /// </summary>
        private static byte HdlcUFrameTypeSABM = 7;
        private readonly HdlcConfiguration config;

        private readonly Queue<byte[]> receiveQueue;

        /// <summary>
        /// Next send sequence number accepted from the peer; it is also sent back as N(R) in every
        /// I-frame and S-frame.
        /// </summary>
        private byte expectedSequenceNumber;
        private readonly Queue<HdlcTransmitEntry> sendQueue;
        /// <summary>
        /// Single-slot handoff between Transmit and the control task; guarded by locking
        /// dataPendingResetEvent.
        /// </summary>
        private HdlcTransmitEntry toSend;
        /// <summary>
        /// Frames sent but not yet acknowledged, in sending order; its count is bounded by
        /// TransmitWindowSize.
        /// </summary>
        private readonly Queue<HdlcTransmitEntry> acknowledgeQueue;

        private byte transmitSequenceNumber;
        private readonly AutoResetEvent uFrameReceivedEvent;

        private readonly Task hdlcControlTask;
        private bool exit;
        private readonly AutoResetEvent checkQueuesAutoResetEvent;
        private readonly SemaphoreSlim dataPendingResetEvent;

        private readonly IDataExchange lowerDataExchange;

        public int MaxDataLength => config.MaxDataLength;

        public ILog Log { get; private set; }

        /// <summary>
        /// Clears counters and queues, sends the set-mode U-frame, and waits up to one second for
        /// any U-frame reply; it returns after the timeout whether or not a reply arrived.
        /// </summary>
        public void InitializeDataExchange()
        {
            Reset();
            SendUFrame(HdlcUFrameTypeSABM);
            try
            {
                uFrameReceivedEvent.WaitOne(1000);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
        }

        public void Transmit(byte[] data)
        {
            // Blocks over MaxDataLength (250 by default) are rejected, because this layer does not
            // split data.
            if (data.Length > MaxDataLength)
            {
                throw new ArgumentException("Too many data bytes for sending over HDLC");
            }

            //wait until pending data have been taken over
            dataPendingResetEvent.Wait();
            lock (dataPendingResetEvent)
            {
                toSend = new HdlcTransmitEntry(data, transmitSequenceNumber);
                // Numbers wrap modulo SequenceNumberCount: with 8, the number after 7 is 0.
                transmitSequenceNumber = (byte)((transmitSequenceNumber + 1) % config.SequenceNumberCount);
            }

            //check queues for new data to send
            checkQueuesAutoResetEvent.Set();
        }

        public event EventHandler<DataReceivedEventArgs> DataReceived = delegate { };
        public event EventHandler<EventArgs> ConnectionError = delegate { };

        internal HdlcFlowControl(IDataExchange dataExchange, HdlcConfiguration configuration)
        {
            Log = LogManager.GetLogger("HdlcFlowControl");
            Log.Level = LogLevel.Info;

            lowerDataExchange = dataExchange;
            lowerDataExchange.DataReceived += LowerDataExchangeOnDataReceived;

            config = configuration;

            expectedSequenceNumber = 0;
            transmitSequenceNumber = 0;

            uFrameReceivedEvent = new AutoResetEvent(false);


            sendQueue = new Queue<HdlcTransmitEntry>();
            acknowledgeQueue = new Queue<HdlcTransmitEntry>();
            receiveQueue = new Queue<byte[]>();

            checkQueuesAutoResetEvent = new AutoResetEvent(false);
            dataPendingResetEvent = new SemaphoreSlim(1);

            hdlcControlTask = Task.Factory.StartNew(HdlcControlTask, CancellationToken.None, TaskCreationOptions.LongRunning,
                    TaskScheduler.Default);
        }

        /// <summary>
        ///     Clears all internal states
        /// </summary>
        private void Reset()
        {
            // Clears both transmit-side queues and restarts both counters at zero; receiveQueue
            // and the toSend slot are left as they are.
            lock (sendQueue)
            {
                sendQueue.Clear();
            }

            lock (acknowledgeQueue)
            {
                acknowledgeQueue.Clear();
            }
            expectedSequenceNumber = 0;
            transmitSequenceNumber = 0;
        }

        private void LowerDataExchangeOnDataReceived(object sender, DataReceivedEventArgs args)
        {
            lock (receiveQueue)
            {
                receiveQueue.Enqueue(args.Data);
            }

            //check queues for new data to send
            checkQueuesAutoResetEvent.Set();
        }

        /// <summary>
        /// Each pass waits only if no received block is pending, then handles at most one received
        /// block, tries to send, and checks for an acknowledge timeout. Exceptions are logged and
        /// the loop continues.
        /// </summary>
        private void HdlcControlTask()
        {
            while (!exit)
            {
                // if there is no item in the receive queue
                if (!ReceiveQueueHasItem())
                {
                    var ackDelay = GetNextFrameTimeout();

                    // wait for the signal that there is another
                    // item enqueued into the receive queue to process,
                    // or the acknowledge delay has passed
                    checkQueuesAutoResetEvent.WaitOne(ackDelay);
                }

                try
                {
                    if (exit)
                    {
                        break;
                    }

                    //process received data
                    ProcessReceivedData();

                    //process send queue
                    ProcessSendQueue();

                    //check acknowledge timeout
                    CheckFrameTimeout();
                }
                catch (Exception e)
                {
                    Log.Error($"Exception while processing: {e.Message}");
                }
            }
        }

        private bool ReceiveQueueHasItem()
        {
            lock (receiveQueue)
            {
                if (receiveQueue.Count > 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// After dispatching by frame type, the N(R) field acknowledges the frames before it:
        /// entries are dropped from the head until one carries N(R). With 2, 3 and 4 pending, N(R)
        /// = 4 removes 2 and 3; an N(R) matching no entry empties the queue.
        /// </summary>
        private void ProcessReceivedData()
        {
            byte[] data;
            lock (receiveQueue)
            {
                if (receiveQueue.Count == 0)
                {
                    return;
                }

                data = receiveQueue.Dequeue();
            }

            var isIFrame = IsIFrame(data);
            var receiveSequenceNumber = GetReceiveSequenceNumber(data);

            if (isIFrame)
            {
                HandleIFrame(data);
            }
            else if (IsSFrame(data))
            {
                HandleSFrame(data);
            }
            else
            {
                HandleUFrame(data);
            }

            lock (acknowledgeQueue)
            {
                //remove from other transmit queue
                while (acknowledgeQueue.Count > 0 && acknowledgeQueue.Peek().SequenceNumber != receiveSequenceNumber)
                {
                    var entry = acknowledgeQueue.Dequeue();
                }
            }

            // if the current frame is an I-frame process the send
            // queue will send a confirmation packet if there is no
            // I-frame to send
            if (!ProcessSendQueue() && isIFrame)
            {
                SendSFrame();
            }
        }

        /// <summary>
        ///     checks if send window is full and send data from send queue if necessary
        /// </summary>
        private bool ProcessSendQueue()
        {
            lock (acknowledgeQueue)
            {
                // Lock order is acknowledgeQueue, then dataPendingResetEvent; Transmit takes only
                // the latter.
                if (acknowledgeQueue.Count >= config.TransmitWindowSize)
                {
                    //wait until enough frames got acknowledged
                    return false;
                }

                HdlcTransmitEntry entry;
                lock (dataPendingResetEvent)
                {
                    if (toSend == null)
                    {
                        return false;
                    }
                    //get next item
                    entry = toSend;
                    toSend = null;
                    // Releasing the semaphore here lets the blocked Transmit call hand over its
                    // next block.
                    dataPendingResetEvent.Release();
                }

                SendIFrame(entry);
                entry.SendCount = 1;
                entry.SendTime = DateTime.UtcNow;
                acknowledgeQueue.Enqueue(entry);
            }
            return true;
        }

        /// <summary>
        /// Returns how long the control task may sleep: 1000 ms when nothing is pending, otherwise
        /// the time left until the oldest frame's deadline. For example, a 500 ms timeout and a
        /// frame sent 120 ms ago give 380, and an expired deadline gives 0.
        /// </summary>
        private int GetNextFrameTimeout()
        {
            lock (acknowledgeQueue)
            {
                if (acknowledgeQueue.Count == 0)
                {
                    // there is nothing to acknowledge so wait for the default timeout (1000ms)
                    return 1000;
                }

                var entry = acknowledgeQueue.Peek();
                var diff = (int)DateTime.UtcNow.Subtract(entry.SendTime).TotalMilliseconds;

                if (diff < config.TransmitAcknowledgeTimeout)
                {
                    // wait for the timeout to expire
                    return config.TransmitAcknowledgeTimeout - diff;
                }

                // acknowledge delay has expired so
                // send out any unacknowledged packets
                return 0;
            }
        }

        /// <summary>
        /// Only the oldest frame's deadline is checked; on expiry, every pending frame is resent
        /// and its time restarted. SendCount starts at 1, so with TransmitMaxRetryCount 2 a frame
        /// is sent at most three times, and the third timeout resets the link and raises
        /// ConnectionError.
        /// </summary>
        private void CheckFrameTimeout()
        {
            lock (acknowledgeQueue)
            {
                if (acknowledgeQueue.Count == 0)
                {
                    return;
                }

                if (acknowledgeQueue.Peek().SendTime.AddMilliseconds(config.TransmitAcknowledgeTimeout) < DateTime.UtcNow)
                {
                    //acknowledge timeout
                    if (acknowledgeQueue.Peek().SendCount > config.TransmitMaxRetryCount)
                    {
                        Log.Info("Acknowledge timeout -> terminate session");
                        Reset();
                        ConnectionError(this, EventArgs.Empty);
                    }
                    else
                    {
                        Log.Info("Acknowledge timeout -> resend not acknowledged frames");
                        foreach (var entry in acknowledgeQueue)
                        {
                            SendIFrame(entry);
                            entry.SendTime = DateTime.UtcNow;
                            entry.SendCount++;
                        }
                    }
                }
            }
        }

        private void SendIFrame(HdlcTransmitEntry data)
        {
            Log.Info($"<-- I-frame - N(R):{expectedSequenceNumber} N(S):{data.SequenceNumber}");
            var dataBlock = new byte[1 + data.Data.Length];
            // Control byte: N(R) in bits 7 to 5, N(S) in bits 3 to 1 and bit 0 clear; for example,
            // N(R) 2 and N(S) 5 give 0x4A. Only three bits fit per number, so SequenceNumberCount
            // must stay at 8 or below for encoded and stored numbers to agree.
            dataBlock[0] = (byte)((expectedSequenceNumber << 5 & 0xE0) | (data.SequenceNumber << 1 & 0x0E));
            Array.Copy(data.Data, 0, dataBlock, 1, data.Data.Length);
            try
            {
                lowerDataExchange.Transmit(dataBlock);
            }
            catch (Exception e)
            {
                Log.Error("Failed to transmit I-frame", e);
            }
        }

        private void SendUFrame(byte uFrameType)
        {
            Log.Info($"<-- U-frame - Type: {uFrameType}");
            var dataBlock = new byte[1];
            // Type bit 2 goes to bit 5, type bits 1 and 0 go to bits 3 and 2, and the low bits are
            // 11; type 7 gives 0x20 | 0x0C | 0x03 = 0x2F.
            dataBlock[0] = (byte)((uFrameType << 3 & 0xE0) | (uFrameType << 2 & 0x0C) | 0x03);
            try
            {
                lowerDataExchange.Transmit(dataBlock);
            }
            catch (Exception e)
            {
                Log.Error("Failed to transmit U-frame", e);
            }
        }

        private void SendSFrame()
        {
            Log.Info($"<-- S-frame - N(R):{expectedSequenceNumber}");
            var dataBlock = new byte[1];
            // Supervisory byte: N(R) in bits 7 to 5 and low bits 01; for example, N(R) 3 gives
            // 0x61.
            dataBlock[0] = (byte)((expectedSequenceNumber << 5 & 0xE0) | 0x01);
            try
            {
                lowerDataExchange.Transmit(dataBlock);
            }
            catch (Exception e)
            {
                Log.Error("Failed to transmit S-frame", e);
            }
        }

        /// <summary>
        /// Only the frame whose N(S) equals the expected number is delivered, with the header byte
        /// stripped; others are dropped, so delivery stays in order.
        /// </summary>
        private void HandleIFrame(byte[] data)
        {
            var sendSeq = GetSentSequenceNumber(data);
            var recSeq = GetReceiveSequenceNumber(data);

            Log.Info($"--> I-frame - N(R):{recSeq} N(S):{sendSeq}");

            //frame accepted
            if (sendSeq == expectedSequenceNumber)
            {
                //update next received sequence number
                expectedSequenceNumber = (byte)((expectedSequenceNumber + 1) % config.SequenceNumberCount);

                //copy buffer
                var dataBlock = new byte[data.Length - 1];
                Array.Copy(data, 1, dataBlock, 0, dataBlock.Length);

                DataReceived(this, new DataReceivedEventArgs(dataBlock));
            }
            else
            {
                Log.Warn($"I-frame with invalid sent sequence number ignored (Received:{sendSeq} Expected:{expectedSequenceNumber}");
            }
        }

        private void HandleSFrame(byte[] data)
        {
            var recSeq = GetReceiveSequenceNumber(data);
            Log.Info($"--> S-frame - N(R):{recSeq}");
        }

        private void HandleUFrame(byte[] data)
        {
            var recSeq = GetReceiveSequenceNumber(data);
            Log.Info($"--> U-frame - N(R):{recSeq}");
            // Any U-frame releases the wait in InitializeDataExchange.
            uFrameReceivedEvent.Set();
        }

        private bool IsIFrame(byte[] data)
        {
            return (data[0] & 0x01) == 0;
        }

        /// <summary>
        /// Valid only after IsIFrame returned false: bit 0 set and bit 1 clear mean S-frame, and
        /// both set mean U-frame.
        /// </summary>
        private bool IsSFrame(byte[] data)
        {
            return (data[0] & 0x02) == 0;
        }

        private byte GetSentSequenceNumber(byte[] data)
        {
            return (byte)((data[0] >> 1) & 0x07);
        }

        private byte GetReceiveSequenceNumber(byte[] data)
        {
            return (byte)((data[0] >> 5) & 0x07);
        }

        public void Dispose()
        {
            exit = true;
            checkQueuesAutoResetEvent?.Dispose();
        }

        private string ByteArrayToString(byte[] data)
        {
            // Formats bytes as hex; for example, 01 AB becomes "[ 01 AB  ]".
            return "[ " + string.Concat(data.Select(d => $"{d:X2} ")) + " ]";
        }
    }
}
