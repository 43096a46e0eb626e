/*
 * Link settings: sequence-number modulus, window of unacknowledged frames, acknowledge timeout in
 * milliseconds, retry limit and payload cap.
 */
namespace BriraVo.RSL10.Fota.Protocol
{
    public class HdlcConfiguration
    {
        public byte SequenceNumberCount { get; set; } = 8;
        public byte TransmitWindowSize { get; set; } = 4;
        public int TransmitAcknowledgeTimeout { get; set; } = 500;
        public int TransmitMaxRetryCount { get; set; } = 2;
        public int MaxDataLength { get; set; } = 250;
    }
}
