/**
 ****************************************************************************************
 *
 * @file RscpcValueTag.cs
 *
 * @brief RSCP client value tag structure
 *
 ****************************************************************************************
 */
using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*
     * To be used in RSC measurement, RSC feature, SC control point, client configuration update indications and
     * sensor location responses.
     */
    public class RscpcValueTag : IEncodable
    {
        // The struct can contain one of these values at a time.
        private enum UsedVariable
        {
            RscMeas,
            SensorFeatOrNtfCfg,
            SensorLoc
        }

        // The struct can contain one of the values at any one time; this indicates which.
        private UsedVariable usedVariable;

        /// <summary>
        /// Fixed at 4 for the union as a whole, whichever member is active.
        /// </summary>
        public static int Alignment { get { return 4; } }

        // The RSC measurement be notified or indicated. 
        public RscpRscMeas RscMeas { get; private set; }

        // The RSC feature characteristic supported by the RSC server, or the client configuration update.
        public UInt16 SensorFeatOrNtfCfg { get; private set; }

        // The sensor location of the RSC server.
        public byte SensorLoc { get; private set; }

        /// <summary>
        /// Each constructor marks one member active and zeroes the others. Encode writes only the
        /// active one.
        /// </summary>
        public RscpcValueTag(RscpRscMeas rscMeas)
        {
            this.usedVariable = UsedVariable.RscMeas;
            this.RscMeas = rscMeas;
            this.SensorFeatOrNtfCfg = 0;
            this.SensorLoc = 0;
        }

        public RscpcValueTag(UInt16 sensorFeatOrNtfCfg)
        {
            this.usedVariable = UsedVariable.SensorFeatOrNtfCfg;
            this.SensorFeatOrNtfCfg = sensorFeatOrNtfCfg;
            this.RscMeas = null;
            this.SensorLoc = 0;
        }

        public RscpcValueTag(byte sensorLoc)
        {
            this.usedVariable = UsedVariable.SensorLoc;
            this.SensorLoc = sensorLoc;
            this.RscMeas = null;
            this.SensorFeatOrNtfCfg = 0;
        }

        /// <summary>
        /// Reads every member from the same start, since which one is present is not known here. A
        /// read that throws leaves its member at its default. usedVariable keeps its default,
        /// RscMeas, and the reads use copies, so the caller's offset stays where the union starts.
        /// </summary>
        public RscpcValueTag(byte[] data, ref int offset)
        {
            try
            {
                int offsetBuf = offset;
                this.RscMeas = new RscpRscMeas(data, ref offsetBuf);
            }
            catch { }
            try
            {
                // The 16-bit member is read at the next even offset, e.g. 5 becomes 6.
                int offsetBuf = (offset + 1) / 2 * 2;
                this.SensorFeatOrNtfCfg = Utility.ReadUInt16LittleEndian(data, offsetBuf);
            }
            catch { }
            try
            {
                this.SensorLoc = Utility.ReadUInt8(data, offset);
            }
            catch { }
        }

        public DataBlock Encode()
        {
            DataBlock pcvt = new DataBlock();
            DataBlock tempUnion = new DataBlock();

            // Encoded length follows the active member: 2 bytes for SensorFeatOrNtfCfg, 1 for
            // SensorLoc, and whatever RscpRscMeas yields for RscMeas.
            switch (this.usedVariable)
            {
                case UsedVariable.RscMeas:
                    {
                        // RscMeas must not be null when it is the active member.
                        tempUnion = this.RscMeas.Encode();
                        break;
                    }
                case UsedVariable.SensorFeatOrNtfCfg:
                    {
                        tempUnion.Add(this.SensorFeatOrNtfCfg);
                        break;
                    }
                case UsedVariable.SensorLoc:
                    {
                        tempUnion.Add(this.SensorLoc);
                        break;
                    }
            }

            pcvt.Add(tempUnion);
            for (int i = tempUnion.Count; i < 0; i++) pcvt.Add((byte)0);

            return pcvt;
        }
    }
}
