namespace BriraVo.RSL10.Driver.Ceva
{
    using System;

    /// <summary>
    /// Service description
    /// </summary>
    public class GattmSvcDesc : IEncodable
    {
        /// <summary>
        /// The alignment of this structure
        /// </summary>
        public static int Alignment
        {
            get
            {
                // The structure takes the largest alignment of its members: 2 from the 16-bit
                // fields, or the alignment of FixLengthUuid or GattmAttDescArray when either is
                // larger.
                return Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(/*struct*/ 1, /*startHdl*/ 2), /*taskId*/ 2), /*perm*/ 1), /*nbAtt*/ 1), /*uuid*/FixLengthUuid.Alignment), /*pAtt*/GattmAttDescArray.Alignment);
            }
        }

        /// <summary>
        /// Service start handle (0 if end user issued, dynamically allocated else).
        /// </summary>
        public ushort StartHdl
        {
            get;
            private set;
        }

        /// <summary>
        /// Task id used by profile.
        /// </summary>
        public ushort TaskId
        {
            get;
            private set;
        }

        /// <summary>
        /// Service permissions (@see gatt_perm_flag).
        /// </summary>
        public byte Perm
        {
            get;
            private set;
        }

        /// <summary>
        /// Number of attributes of the service.
        /// </summary>
        public byte NbAtt
        {
            get;
            private set;
        }

        /// <summary>
        /// Service 16-bit UUID.
        /// </summary>
        public FixLengthUuid Uuid
        {
            get;
            private set;
        }

        /// <summary>
        /// Attribute codes.
        /// </summary>
        public GattmAttDescArray Atts
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="startHdl">Service start handle (0 if end user issued, dynamically allocated else).</param>
        /// <param name="taskId">Task id used by profile.</param>
        /// <param name="perm">Service permissions (@see gatt_perm_flag).</param>
        /// <param name="nbAtt">Number of attributes of the service.</param>
        /// <param name="uuid">Service 16-bit UUID.</param>
        /// <param name="atts">Attribute codes.</param>
        public GattmSvcDesc(ushort startHdl, ushort taskId, byte perm, byte nbAtt, FixLengthUuid uuid, GattmAttDescArray atts)
        {
            StartHdl = startHdl;
            TaskId = taskId;
            Perm = perm;
            // NbAtt and Atts are set independently; the constructor does not compare the count
            // with the array.
            NbAtt = nbAtt;
            Uuid = uuid;
            Atts = atts;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="data">The aligned data stream to parse.</param>
        /// <param name="offset">One element shall be Alignment aligned.</param>
        /// <returns>Parsed object.</returns>
        public GattmSvcDesc(byte[] data, ref int offset)
        {
            // Parse order mirrors Encode: StartHdl at 0, TaskId at 2, Perm at 4 and NbAtt at 5 as
            // plain bytes. Then comes the UUID from 6, rounded up to its alignment, and the
            // attribute array, rounded up to its own.
            offset = ((offset + /*startHdl*/ 2 - 1) / /*startHdl*/ 2) * /*startHdl*/ 2; /* Align start position to next alignment.*/
            StartHdl = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*startHdl*/ 2;

            offset = ((offset + /*taskId*/ 2 - 1) / /*taskId*/ 2) * /*taskId*/ 2; /* Align start position to next alignment.*/
            TaskId = Utility.ReadUInt16LittleEndian(data, offset);
            offset += /*taskId*/ 2;
            // Perm and NbAtt are read back to back with no alignment between them.
            Perm = Utility.ReadUInt8(data, offset++);
            NbAtt = Utility.ReadUInt8(data, offset++);
            offset = ((offset + FixLengthUuid.Alignment - 1) / FixLengthUuid.Alignment) * FixLengthUuid.Alignment; /* Align start position to next alignment.*/
            Uuid = new FixLengthUuid(data, ref offset);
            // NbAtt is stored as read and is not passed to the array parser; the array decides its
            // own extent.
            offset = ((offset + GattmAttDescArray.Alignment - 1) / GattmAttDescArray.Alignment) * GattmAttDescArray.Alignment; /* Align start position to next alignment.*/
            Atts = new GattmAttDescArray(data, ref offset);
        }

        /// <summary>
        /// Encodes into a data block.
        /// </summary>
        /// <returns>Data block.</returns>
        public DataBlock Encode()
        {
            var ret = new DataBlock();

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* startHdl */
            ret.Add(StartHdl);

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                ret.Add((byte)0);
            }

            /* taskId */
            ret.Add(TaskId);

            /* Pad previous content to apply byte alignment.*/
            while ((ret.Count % 1) != 0)
            {
                ret.Add((byte)0);
            }

            /* perm */
            ret.Add(Perm);

            /* Pad previous content to apply byte alignment.*/
            while ((ret.Count % 1) != 0)
            {
                ret.Add((byte)0);
            }

            /* nbAtt */
            ret.Add(NbAtt);

            /* Pad previous content to apply FixLengthUuid alignment.*/
            while ((ret.Count % FixLengthUuid.Alignment) != 0)
            {
                // Pads from 6 up to the UUID's alignment, for example to 8 when that alignment is
                // 4. With an alignment of 2 nothing is added.
                ret.Add((byte)0);
            }

            /* uuid */
            ret.Add(Uuid.Encode());

            /* Pad previous content to apply GattmAttDescArray alignment.*/
            while ((ret.Count % GattmAttDescArray.Alignment) != 0)
            {
                ret.Add((byte)0);
            }

            /* atts */
            ret.Add(Atts.Encode());

            /* Pad with zeroes up to expected alignment. */
            while ((ret.Count % Alignment) != 0)
            {
                // Trailing zeros make the length a multiple of Alignment, so an element that
                // follows starts aligned.
                ret.Add((byte)0);
            }

            return ret;
        }
    }
}
