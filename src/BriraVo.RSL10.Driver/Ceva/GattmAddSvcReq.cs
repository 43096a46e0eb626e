namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Request to add a service in the database.
    /// </summary>
    public class GattmAddSvcReq : IEncodable
    {
        /// <summary>
        /// Service description to add in DB.
        /// </summary>
        public GattmSvcDesc SvcDesc
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="svcDesc">Service description to add in DB.</param>
        public GattmAddSvcReq(GattmSvcDesc svcDesc)
        {
            SvcDesc = svcDesc;
        }

        /// <summary>
        /// Encodes into a data block.
        /// </summary>
        /// <returns>Data block.</returns>
        public DataBlock Encode()
        {
            // The whole payload is the service description, which starts at byte 0; the
            // description pads itself up to its own alignment.
            var ret = new DataBlock();

            /* Pad previous content to apply GattmSvcDesc alignment.*/
            while ((ret.Count % GattmSvcDesc.Alignment) != 0)
            {
                ret.Add((byte)0);
            }

            /* svcDesc */
            ret.Add(SvcDesc.Encode());

            return ret;
        }
    }
}
