using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * CppCpMeas
     *
     ****************************************************************************************/

    /// <summary>
    ///  CppCpMeas
    /// </summary>
    public class CppCpMeas : IEncodable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="flags">Flags</param>
        /// <param name="instPower">Instantaneous Power</param>
        /// <param name="pedalPowerBalance">Pedal Power Balance</param>
        /// <param name="accumTorque">Accumulated Torque</param>
        /// <param name="cumulWheelRev">Cumulative Wheel Revolution</param>
        /// <param name="lastWheelEvtTime">Last Wheel Event Time</param>
        /// <param name="cumulCrankRev">Cumulative Crank Revolution</param>
        /// <param name="lastCrankEvtTime">Last Crank Event Time</param>
        /// <param name="maxForceMagnitude">Maximum Force Magnitude</param>
        /// <param name="minForceMagnitude">Minimum Force Magnitude</param>
        /// <param name="maxTorqueMagnitude">Maximum Torque Magnitude</param>   
        /// <param name="minTorqueMagnitude">Minimum Torque Magnitude</param>       
        /// <param name="maxAngle">Maximum Angle</param>       
        /// <param name="minAngle">Minimum Angle</param>       
        /// <param name="topDeadSpotAngle">Top Dead Spot Angle</param>     
        /// <param name="botDeadSpotAngle">Bottom Dead Spot Angle</param>     
        /// <param name="accumEnergy">Accumulated Energy</param> 
        public CppCpMeas(UInt16 flags, Int16 instPower, byte pedalPowerBalance, UInt16 accumTorque, Int16 cumulWheelRev, UInt16 lastWheelEvtTime, UInt16 cumulCrankRev, UInt16 lastCrankEvtTime,
            Int16 maxForceMagnitude, Int16 minForceMagnitude, Int16 maxTorqueMagnitude,  Int16 minTorqueMagnitude, UInt16 maxAngle, UInt16 minAngle, UInt16 topDeadSpotAngle, UInt16 botDeadSpotAngle, UInt16 accumEnergy) 
        {
            // Values are stored as given. Flags does not decide which fields exist: Encode always
            // writes all seventeen fields.
            this.Flags              = flags;
            this.InstPower          = instPower;
            this.PedalPowerBalance  = pedalPowerBalance;
            this.AccumTorque        = accumTorque;
            this.CumulWheelRev      = cumulWheelRev;
            this.LastWheelEvtTime   = lastWheelEvtTime;
            this.CumulCrankRev      = cumulCrankRev;
            this.LastCrankEvtTime   = lastCrankEvtTime;

            this.MaxForceMagnitude  = maxForceMagnitude;
            this.MinForceMagnitude  = minForceMagnitude;
            this.MaxTorqueMagnitude = maxTorqueMagnitude;
            this.MinTorqueMagnitude = minTorqueMagnitude;

            this.MaxAngle        = maxAngle;
            this.MinAngle        = minAngle;
            this.TopDeadSpotAngle = topDeadSpotAngle;
            this.BotDeadSpotAngle = botDeadSpotAngle;
            this.AccumEnergy = accumEnergy;
        }

        /// <summary>
        /// Reads all seventeen fields in the order Encode writes them, whatever Flags says. From an
        /// even start the layout is Flags 0, InstPower 2, PedalPowerBalance 4, a pad byte at 5,
        /// AccumTorque 6, CumulWheelRev 8, LastWheelEvtTime 10, CumulCrankRev 12, LastCrankEvtTime
        /// 14, the four magnitudes 16 to 22, the four angles 24 to 30, and AccumEnergy 32, ending
        /// at 34.
        /// </summary>
        public CppCpMeas(byte[] data, ref int offset)
        {
            // ((offset + 1) / 2) * 2 rounds up to even, e.g. 5 becomes 6 and 6 stays 6.
            offset = ((offset + 2 - 1) / 2) * 2;
            // Flags is not consulted while parsing; every later field is read whether or not Flags
            // marks it present.
            this.Flags   = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            // After a 16-bit read from an even offset, offset is still even, so this rounding and
            // most later ones change nothing. They keep each read aligned if a field before it
            // changes size.
            offset = ((offset + 2 - 1) / 2) * 2;
            this.InstPower   = Utility.ReadInt16LittleEndian(data, offset);
            offset += 2;
            // This is the only single-byte field, so from an even start it leaves offset odd.
            this.PedalPowerBalance   = Utility.ReadUInt8(data, offset++);
            // Skips the pad byte after PedalPowerBalance, e.g. offset 5 becomes 6.
            offset = ((offset + 2 - 1) / 2) * 2;
            this.AccumTorque   = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = ((offset + 2 - 1) / 2) * 2;
            this.CumulWheelRev   = Utility.ReadInt16LittleEndian(data, offset);
            offset += 2;
            offset = ((offset + 2 - 1) / 2) * 2;
            this.LastWheelEvtTime   = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = ((offset + 2 - 1) / 2) * 2;
            this.CumulCrankRev   = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = ((offset + 2 - 1) / 2) * 2;
            this.LastCrankEvtTime   = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;

            offset = ((offset + 2 - 1) / 2) * 2;
            this.MaxForceMagnitude   = Utility.ReadInt16LittleEndian(data, offset);
            offset += 2;
            offset = ((offset + 2 - 1) / 2) * 2;
            this.MinForceMagnitude   = Utility.ReadInt16LittleEndian(data, offset);
            offset += 2;
            offset = ((offset + 2 - 1) / 2) * 2;
            this.MaxTorqueMagnitude   = Utility.ReadInt16LittleEndian(data, offset);
            offset += 2;
            offset = ((offset + 2 - 1) / 2) * 2;
            this.MinTorqueMagnitude   = Utility.ReadInt16LittleEndian(data, offset);
            offset += 2;

            offset = ((offset + 2 - 1) / 2) * 2;
            this.MaxAngle   = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = ((offset + 2 - 1) / 2) * 2;
            this.MinAngle   = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = ((offset + 2 - 1) / 2) * 2;
            this.TopDeadSpotAngle   = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = ((offset + 2 - 1) / 2) * 2;
            this.BotDeadSpotAngle   = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
            offset = ((offset + 2 - 1) / 2) * 2;
            this.AccumEnergy   = Utility.ReadUInt16LittleEndian(data, offset);
            offset += 2;
        }

        public static int Alignment
        {
            get
            {
                // Largest field alignment, which works out to 2. There is one Math.Max term per
                // field after the seed 1, so a new field needs a new term here.
                return Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(1, 2), 2), 1), 2), 2), 2), 2), 2), 2), 2), 2), 2), 2), 2), 2), 2), 2);
            }
        }

        /// <summary>
        /// Get the Flags
        /// Set the Flags
        /// </summary>
        public UInt16 Flags { get; private set; }

        /// <summary>
        /// Get the Instantaneous Power
        /// Set the Instantaneous Power
        /// </summary>
        public Int16 InstPower { get; private set; }

        /// <summary>
        /// Get the Pedal Power Balance
        /// Set the Pedal Power Balance
        /// </summary>
        public byte PedalPowerBalance { get; private set; }

        /// <summary>
        /// Get the Accumulated Torque
        /// Set the Accumulated Torque
        /// </summary>
        public UInt16 AccumTorque { get; private set; }

        /// <summary>
        /// Get the Cumulative Wheel Revolution
        /// Set the Cumulative Wheel Revolution
        /// </summary>
        public Int16 CumulWheelRev { get; private set; }

        /// <summary>
        /// Get the Last Wheel Event Time
        /// Set the Last Wheel Event Time
        /// </summary>
        public UInt16 LastWheelEvtTime { get; private set; }

        /// <summary>
        /// Get the Cumulative Crank Revolution
        /// Set the Cumulative Crank Revolution
        /// </summary>
        public UInt16 CumulCrankRev { get; private set; }

        /// <summary>
        /// Get the Last Crank Event Time
        /// Set the Last Crank Event Time
        /// </summary>
        public UInt16 LastCrankEvtTime { get; private set; }

        /// <summary>
        /// Get the Maximum Force Magnitude
        /// Set the Maximum Force Magnitude
        /// </summary>
        public Int16 MaxForceMagnitude { get; private set; }

        /// <summary>
        /// Get the Minimum Force Magnitude
        /// Set the Minimum Force Magnitude
        /// </summary>
        public Int16 MinForceMagnitude { get; private set; }


        /// <summary>
        /// Get the Maximum Torque Magnitude
        /// Set the Maximum Torque Magnitude
        /// </summary>
        public Int16 MaxTorqueMagnitude { get; private set; }

        /// <summary>
        /// Get the Minimum Torque Magnitude
        /// Set the Minimum Torque Magnitude
        /// </summary>
        public Int16 MinTorqueMagnitude { get; private set; }

        /// <summary>
        /// Get the Maximum Angle
        /// Set the Maximum Angle
        /// </summary>
        public UInt16 MaxAngle { get; private set; }

        /// <summary>
        /// Get the Minimum Angle
        /// Set the Minimum Angle
        /// </summary>
        public UInt16 MinAngle { get; private set; }

        /// <summary>
        /// Get the Top Dead Spot Angle
        /// Set the Top Dead Spot Angle
        /// </summary> 
        public UInt16 TopDeadSpotAngle { get; private set; }

        /// <summary>
        /// Get the Bottom Dead Spot Angle
        /// Set the Bottom Dead Spot Angle
        /// </summary> 
        public UInt16 BotDeadSpotAngle { get; private set; }

        /// <summary>
        /// Get the Accumulated Energy
        /// Set the Accumulated Energy
        /// </summary>
        public UInt16 AccumEnergy { get; private set; }

         /// <summary>
         /// Writes the 34-byte layout described for the parsing constructor. Each field is first
         /// padded to its own size, counted from the start of this block.
         /// </summary>
         public DataBlock Encode()
        {
            DataBlock ret = new DataBlock();
         
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.Flags);
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.InstPower);
            // Modulo 1 never pads, so PedalPowerBalance goes straight after InstPower at offset 4.
            while(ret.Count % 1 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.PedalPowerBalance);
            // Count is 5 after PedalPowerBalance, so one zero byte is inserted and AccumTorque
            // starts at 6.
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.AccumTorque);
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.CumulWheelRev);
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.LastWheelEvtTime);
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.CumulCrankRev);
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.LastCrankEvtTime);
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.MaxForceMagnitude);
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.MinForceMagnitude);
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.MaxTorqueMagnitude);
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.MinTorqueMagnitude);
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.MaxAngle);
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.MinAngle);
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.TopDeadSpotAngle);
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.BotDeadSpotAngle);
            while(ret.Count % 2 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.AccumEnergy);
            // Pads the total to the structure alignment of 2. At 34 bytes this adds nothing, but
            // it would add a byte if an odd-sized field were appended last.
            while(ret.Count % CppCpMeas.Alignment != 0)
            {
                ret.Add((Byte)0);
            }
            return ret;
        }

    }
}
