using System;
using System.Linq;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Glucose measurement context
    /// </summary>
    public class GlpMeasCtx : IEncodable
    {
        /// <summary>
        /// Alignment of data block
        /// </summary>
        public static int Alignment
        {
            // The thirteen terms are the seed 1, then 4, 2, 4, 4 and eight 1s, so this reduces to
            // 4, set by the three uint fields.
            get { return Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(1, 4), 2), 4), 4), 1), 1), 1), 1), 1), 1), 1), 1); }
        }

        /// <summary>
        /// carbohydrate amount
        /// </summary>
        public uint CarboVal { get; private set; }

        /// <summary>
        /// exercise duration
        /// </summary>
        public ushort ExerciseDur { get; private set; }

        /// <summary>
        /// medication value
        /// </summary>
        public uint MedVal { get; private set; }

        /// <summary>
        /// HbA1c percentage
        /// </summary>
        public uint Hba1cVal { get; private set; }

        /// <summary>
        /// carbohydrate identifier
        /// </summary>
        public byte CarboId { get; private set; }

        /// <summary>
        /// Meal
        /// </summary>
        public byte Meal { get; private set; }

        /// <summary>
        /// Gets or sets the tester
        /// </summary>
        public byte Tester { get; private set; }

        /// <summary>
        /// Health
        /// </summary>
        public byte Health { get; private set; }

        /// <summary>
        /// exercise intensity
        /// </summary>
        public byte ExerciseIntens { get; private set; }

        /// <summary>
        /// medication identifier
        /// </summary>
        public byte MedId { get; private set; }

        /// <summary>
        /// flags
        /// </summary>
        public byte Flag { get; private set; }

        /// <summary>
        /// Extend flags
        /// </summary>
        public byte ExtFlags { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GlpMeasCtx class.
        /// </summary>
        /// <param name="carboVal">carbohydrate amount</param>
        /// <param name="exerciseDur">exercise duration</param>
        /// <param name="medVal">medication value</param>
        /// <param name="hba1cVal">HbA1c percentage</param>
        /// <param name="carboId">carbohydrate identifier</param>
        /// <param name="meal">Meal</param>
        /// <param name="tester">tester</param>
        /// <param name="health">Health</param>
        /// <param name="exerciseIntens">exercise intensity</param>
        /// <param name="medId">medication identifier</param>
        /// <param name="flag">flags</param>
        /// <param name="extFlags">Extend flags</param>
        public GlpMeasCtx(uint carboVal, ushort exerciseDur, uint medVal, uint hba1cVal, byte carboId, byte meal, byte tester, byte health, byte exerciseIntens, byte medId, byte flag, byte extFlags)
        {
            this.CarboVal = carboVal;
            this.ExerciseDur = exerciseDur;
            this.MedVal = medVal;
            this.Hba1cVal = hba1cVal;
            this.CarboId = carboId;
            this.Meal = meal;
            this.Tester = tester;
            this.Health = health;
            this.ExerciseIntens = exerciseIntens;
            this.MedId = medId;
            this.Flag = flag;
            this.ExtFlags = extFlags;
        }

        /// <summary>
        /// Initializes a new instance of the GlpMeasCtx class.
        /// </summary>
        /// <param name="data">data block of bytes</param>
        /// <param name="offset">offset of frame data</param>
        public GlpMeasCtx(byte[] data, ref int offset)
        {
            // variables
            int alignOffset;

            // add right alignment bytes before carboVal
            alignOffset = (offset + 3) / 4 * 4;

            // parse  carboVal value
            this.CarboVal = Utility.ReadUInt32LittleEndian(data, alignOffset);
            // From an aligned start carboVal takes bytes 0 to 3. Offset 4 is already even, so
            // exerciseDur follows in bytes 4 and 5 with no gap. The read order must match Encode,
            // since every later position depends on the field before it.
            offset = alignOffset + 4;

            // add right alignment bytes before exerciseDur
            alignOffset = (offset + 1) / 2 * 2;

            // parse  exerciseDur value
            this.ExerciseDur = Utility.ReadUInt16LittleEndian(data, alignOffset);
            offset = alignOffset + 2;

            // add right alignment bytes before medVal
            alignOffset = (offset + 3) / 4 * 4;

            // parse  medVal value
            this.MedVal = Utility.ReadUInt32LittleEndian(data, alignOffset);
            // Offset 6 rounds up to 8, which skips bytes 6 and 7, so medVal takes bytes 8 to 11.
            offset = alignOffset + 4;

            // add right alignment bytes before hba1cVal
            alignOffset = (offset + 3) / 4 * 4;

            // parse  hba1cVal value
            this.Hba1cVal = Utility.ReadUInt32LittleEndian(data, alignOffset);
            // hba1cVal starts at 12, already a multiple of 4, and ends at 15. The eight
            // single-byte fields that follow need no alignment and fill bytes 16 to 23, so offset
            // ends 24 past an aligned start.
            offset = alignOffset + 4;

            // parse  carboId value
            this.CarboId = Utility.ReadUInt8(data, offset++);

            // parse  meal value
            this.Meal = Utility.ReadUInt8(data, offset++);

            // parse  tester value
            this.Tester = Utility.ReadUInt8(data, offset++);

            // parse  health value
            this.Health = Utility.ReadUInt8(data, offset++);

            // parse  exerciseIntens value
            this.ExerciseIntens = Utility.ReadUInt8(data, offset++);

            // parse  medId value
            this.MedId = Utility.ReadUInt8(data, offset++);

            // parse  flag value
            this.Flag = Utility.ReadUInt8(data, offset++);

            // parse  extFlags value
            this.ExtFlags = Utility.ReadUInt8(data, offset++);
        }

        /// <summary>
        /// Encode an instance to DataBlock
        /// </summary>
        /// <returns> An instance of DataBlock</returns>
        public DataBlock Encode()
        {
            // Padding here is counted from this block's start. The layout below matches the
            // decoder only when the block is placed at a multiple of Alignment in the frame.
            DataBlock dblock = new DataBlock();

            // padding minimal zero to align datablock with 4
            while (dblock.Count % 4 != 0)
            {
                dblock.Add((byte)0);
            }

            // add carboVal value
            dblock.Add(this.CarboVal);

            // padding minimal zero to align datablock with 2
            while (dblock.Count % 2 != 0)
            {
                dblock.Add((byte)0);
            }

            // add exerciseDur value
            dblock.Add(this.ExerciseDur);

            // padding minimal zero to align datablock with 4
            while (dblock.Count % 4 != 0)
            {
                // After exerciseDur the count is 6, so two zero bytes are added to put medVal at
                // 8.
                dblock.Add((byte)0);
            }

            // add medVal value
            dblock.Add(this.MedVal);

            // padding minimal zero to align datablock with 4
            while (dblock.Count % 4 != 0)
            {
                // The count is 12 after medVal, already a multiple of 4, so hba1cVal gets no
                // padding.
                dblock.Add((byte)0);
            }

            // add hba1cVal value
            dblock.Add(this.Hba1cVal);

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add carboId value
            dblock.Add(this.CarboId);

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add meal value
            dblock.Add(this.Meal);

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add tester value
            dblock.Add(this.Tester);

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add health value
            dblock.Add(this.Health);

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add exerciseIntens value
            dblock.Add(this.ExerciseIntens);

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add medId value
            dblock.Add(this.MedId);

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add flag value
            dblock.Add(this.Flag);

            // padding minimal zero to align datablock with 1
            while (dblock.Count % 1 != 0)
            {
                dblock.Add((byte)0);
            }

            // add extFlags value
            dblock.Add(this.ExtFlags);

            // fill minimal bytes to align to Alignment
            while (dblock.Count % Alignment != 0)
            {
                // With 4-, 2- and 1-byte fields the data already ends at 24, a multiple of 4, so
                // this fill adds nothing.
                dblock.Add((byte)0);
            }

            // The encoded context is 24 bytes, the same length the decoder consumes from an
            // aligned start.
            return dblock;
        }
    }
}
