using System.Linq;

namespace BriraVo.RSL10.Driver
{
    /// <summary>
    /// A CEVA kernel message exchanged with the dongle.
    /// </summary>
    public class Frame
    {
        /// <summary>
        /// The parameter is encoded once here, so later changes to the object do not reach
        /// ParameterData.
        /// </summary>
        public Frame(MessageId id, TaskId source, TaskId destination, IEncodable parameter)
            : this(id, source, destination, parameter.Encode().ToArray())
        {
        }

        public Frame(MessageId id, TaskId source, TaskId destination, byte[] parameter)
        {
            Id = id;
            SourceTask = source;
            DestinationTask = destination;
            // The array is stored, not copied, so the caller must not change it afterwards.
            ParameterData = parameter;
        }

        public MessageId Id { get; private set; }

        public TaskId SourceTask { get; private set; }

        public TaskId DestinationTask { get; private set; }

        /// <summary>
        /// Gets the raw parameter bytes.
        /// </summary>
        public byte[] ParameterData { get; private set; }

        /// <summary>
        /// Gets the message object: the decoded message of a received frame, or null where the id has no decoder.
        /// </summary>
        public object ParameterObject { get; internal set; }
    }
}
