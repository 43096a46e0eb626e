/*
 * Encodes an operation byte, a PktId byte and six 16-bit values: IntvMin, IntvMax, Latency,
 * TimeOut, CeLenMin and CeLenMax. Each 16-bit value starts at an even count. Instances are built
 * only from constructor arguments; there is no parsing constructor.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcParamUpdateCmd: IEncodable
    {
        public GapcOperation Operation {
            get;
            private set;
        }

        public byte PktId {
            get;
            private set;
        }

        public ushort IntvMin {
            get;
            private set;
        }

        public ushort IntvMax {
            get;
            private set;
        }

        public ushort Latency {
            get;
            private set;
        }

        public ushort TimeOut {
            get;
            private set;
        }

        public ushort CeLenMin {
            get;
            private set;
        }

        public ushort CeLenMax {
            get;
            private set;
        }

        public GapcParamUpdateCmd(GapcOperation operation, byte pktId, ushort intvMin, ushort intvMax, ushort latency, ushort timeOut, ushort ceLenMin, ushort ceLenMax)
        {

            // Stores the values as given. The code imposes no relation between IntvMin and
            // IntvMax, or between CeLenMin and CeLenMax.
            this.Operation = operation;
            this.PktId = pktId;
            this.IntvMin = intvMin;
            this.IntvMax = intvMax;
            this.Latency = latency;
            this.TimeOut = timeOut;
            this.CeLenMin = ceLenMin;
            this.CeLenMax = ceLenMax;
        }


        public DataBlock Encode()
        {

            DataBlock output = new DataBlock();
            output.Add((byte)this.Operation);
            // PktId has alignment 1, so this loop never adds a byte.
            while (output.Count % 1 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.PktId);
            // Operation and PktId fill bytes 0 and 1, so the count is already 2 and IntvMin starts
            // at index 2 with no padding.
            while (output.Count % 2 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.IntvMin);
            // This and the later even-alignment loops add a zero byte only if the preceding Add
            // left an odd count.
            while (output.Count % 2 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.IntvMax);
            while (output.Count % 2 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.Latency);
            while (output.Count % 2 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.TimeOut);
            while (output.Count % 2 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.CeLenMin);
            while (output.Count % 2 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.CeLenMax);
            return output;
        }


    }
}
