/*
 * Encodes an operation byte followed by a NotificationType byte, two bytes in all.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcKeyPressNotifCmd: IEncodable
    {
        public GapcOperation Operation {
            get;
            private set;
        }

        public byte NotificationType {
            get;
            private set;
        }

        public GapcKeyPressNotifCmd(GapcOperation operation, byte notificationType)
        {

            this.Operation = operation;
            this.NotificationType = notificationType;
        }


        public DataBlock Encode()
        {

            DataBlock output = new DataBlock();
            output.Add((byte)this.Operation);
            // With an alignment of 1, every count is already a multiple of 1, so this loop never
            // adds a byte.
            while (output.Count % 1 != 0)
            {

                output.Add((byte)0);
            }
            output.Add(this.NotificationType);
            return output;
        }


    }
}
