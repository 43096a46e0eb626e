namespace BriraVo.RSL10.Driver.Ceva
{
    public class WptcWptContent : IEncodable
    {
        /// <summary>
        /// Equals PrfSvc.Alignment unless that is below 1.
        /// </summary>
        public static int Alignment { get; } = System.Math.Max(1 /* WptType */,
                                               PrfSvc.Alignment /* Value */);

        public PrfSvc Svc { get; private set; }

        public WptcWptContent(PrfSvc svc)
        {
            Svc = svc;
        }
        
        public WptcWptContent(byte[] data, ref int offset)
        {
            // Align to PrfSvc
            offset = ((offset + PrfSvc.Alignment - 1) / PrfSvc.Alignment) * PrfSvc.Alignment;
            // Offset rounds up to a multiple of PrfSvc.Alignment before Svc is read.
            Svc = new PrfSvc(data, ref offset);
        }

        /// <summary>
        /// The block starts empty, so the first pad loop adds nothing. Only the end padding can add
        /// bytes.
        /// </summary>
        public DataBlock Encode()
        {
            // Byte align initial offset to current data block
            DataBlock lData = new DataBlock();

            // Align to PrfSvc
            while (lData.Count % PrfSvc.Alignment != 0)
            {
                lData.Add(0);
            }
            lData.Add(Svc.Encode());

            // Align end offset to type alignment size
            while (lData.Count % Alignment != 0)
            {
                lData.Add(0);
            }

            return lData;
        }
    }
}
