/*
 * Decodes a single NotificationType byte and advances offset by one.
 */
namespace BriraVo.RSL10.Driver.Ceva
{
    public class GapcKeyPressNotifInd
    {
        public byte NotificationType {
            get;
            private set;
        }

        public GapcKeyPressNotifInd(byte[] data, ref int offset)
        {

            this.NotificationType = Utility.ReadUInt8(data, offset++);
        }


    }
}
