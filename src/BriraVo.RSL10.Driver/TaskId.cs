namespace BriraVo.RSL10.Driver
{
    /// <summary>
    /// Identifies a kernel task: its type and instance (the connection index for connection-scoped tasks).
    /// </summary>
    /// <remarks>On the wire a task id is 16 bits: <c>(instance &lt;&lt; 8) | type</c>.</remarks>
    public class TaskId
    {
        public TaskId(TaskType type, byte instance = 0)
        {
            Type = type;
            Instance = instance;
        }

        /// <summary>
        /// The low byte is the type and the high byte the instance: 0x0105 gives type 0x05,
        /// instance 1.
        /// </summary>
        public TaskId(ushort value) : this((TaskType)(value & 0xFF), (byte)(value >> 8))
        {
        }

        public TaskType Type { get; private set; }

        public byte Instance { get; private set; }

        public ushort Value
        {
            // Only the low 8 bits of Type are kept.
            get { return (ushort)((Instance << 8) | (byte)Type); }
        }
    }
}
