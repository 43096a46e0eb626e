namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Discover a peer service.
    /// </summary>
    public class GattcSdpSvcDiscCmd : IEncodable
    {
        /// <summary>
        /// Operation code (shall be GATTC_SDP_SVC_DISC_CMD).
        /// </summary>
        public GattcOperation Operation
        {
            get;
            private set;
        }

        /// <summary>
        /// UUID length (0 (16-bits), 2(32-bits) or 16(128-bits)).
        /// </summary>
        public byte UuidLen
        {
            get;
            private set;
        }

        /// <summary>
        /// Sequence number (for the indications).
        /// </summary>
        public ushort SeqNum
        {
            get;
            private set;
        }

        /// <summary>
        /// Service start handle (can be equal to 0)
        /// </summary>
        public ushort StartHdl
        {
            get;
            private set;
        }

        /// <summary>
        /// Service end handle (can be equal to 0)
        /// </summary>
        public ushort EndHdl
        {
            get;
            private set;
        }

        /// <summary>
        /// Service UUID.
        /// </summary>
        public VariableLengthUuid Uuid
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="operation">Operation code (shall be GATTC_SDP_SVC_DISC_CMD).</param>
        /// <param name="uuidLen">UUID length (0 (16-bits), 2(32-bits) or 16(128-bits)).</param>
        /// <param name="seqNum">Sequence number (for the indications).</param>
        /// <param name="startHdl">Service start handle (can be equal to 0)</param>
        /// <param name="endHdl">Service end handle (can be equal to 0)</param>
        /// <param name="uuid">Service UUID.</param>
        public GattcSdpSvcDiscCmd(GattcOperation operation, byte uuidLen, ushort seqNum, ushort startHdl, ushort endHdl, VariableLengthUuid uuid)
        {
            // UuidLen is stored separately from Uuid; the constructor does not compare it with the
            // UUID's actual size.
            Operation = operation;
            UuidLen = uuidLen;
            SeqNum = seqNum;
            StartHdl = startHdl;
            EndHdl = endHdl;
            Uuid = uuid;
        }

        /// <summary>
        /// Encodes into a data block.
        /// </summary>
        /// <returns>Data block.</returns>
        public DataBlock Encode()
        {
            // Layout: Operation at byte 0, UuidLen at byte 1, then SeqNum, StartHdl and EndHdl on
            // even offsets, followed by the UUID at the next multiple of its alignment. No
            // trailing padding follows the UUID.
            var ret = new DataBlock();

            /* operation */
            ret.Add((byte)Operation);

            /* Pad previous content to apply byte alignment.*/
            while ((ret.Count % 1) != 0)
            {
                ret.Add((byte)0);
            }

            /* uuidLen */
            ret.Add(UuidLen);

            /* Pad previous content to apply word alignment.*/
            while ((ret.Count % 2) != 0)
            {
                // After the two leading bytes the count is even, so SeqNum follows UuidLen with no
                // pad byte.
                ret.Add((byte)0);
            }

            /* seqNum */
            ret.Add(SeqNum);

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

            /* endHdl */
            ret.Add(EndHdl);

            /* Pad previous content to apply VariableLengthUuid alignment.*/
            while ((ret.Count % VariableLengthUuid.Alignment) != 0)
            {
                // Pads before the UUID so it begins at a multiple of VariableLengthUuid.Alignment,
                // for example at 8 when that alignment is 2 or 4.
                ret.Add((byte)0);
            }

            /* uuid */
            ret.Add(Uuid.Encode());

            return ret;
        }
    }
}
