using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /*****************************************************************************************
     *
     * BlpcRdCharRsp
     *
     ****************************************************************************************/

    /// <summary>
    ///  Response to a BLP client characteristic request
    /// </summary>
    public class BlpcRdCharRsp : IEncodable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="resultLength">Length of Attribute value read in Data</param>
        /// <param name="dataLength">Length of Attribute data</param>
        /// <param name="data">Value of requested Characteristic / Descriptor</param>
        public BlpcRdCharRsp(byte resultLength, byte dataLength, BlpcRdCharArray data)
        {
            this.ResultLength   = resultLength;
            this.DataLength     = dataLength;
            this.Data           = data;
        }

        /// <summary>
        /// Get the Length of Attribute value read in Data
        /// </summary>
        public byte ResultLength { get; private set; }

        /// <summary>
        /// Get the Length of Attribute data
        /// </summary>
        public byte DataLength { get; private set; }

        /// <summary>
        /// Value of requested Characteristic / Descriptor
        /// Get the Value of requested Characteristic / Descriptor
        /// </summary>
        public BlpcRdCharArray Data { get; private set; }

        /// <summary>
        /// Layout is ResultLength, DataLength, then Data as 24 bytes. All three have alignment 1,
        /// so no pad loop adds a byte and the block is 1 + 1 + 24 = 26 bytes.
        /// </summary>
        public DataBlock Encode()
        {
            DataBlock ret = new DataBlock();
         
            while(ret.Count % 1 != 0)
            {
                ret.Add((Byte)0);
            }
            // ResultLength and DataLength are written as given; nothing here checks them against
            // the bytes actually held in Data.
            ret.Add(this.ResultLength);
            while(ret.Count % 1 != 0)
            {
                ret.Add((Byte)0);
            }
            ret.Add(this.DataLength);
            while(ret.Count % BlpcRdCharArray.Alignment != 0)
            {
                ret.Add((Byte)0);
            }
            // Data.Encode throws for an array longer than 24 bytes, so an oversized value fails
            // here.
            ret.Add(this.Data.Encode());
            return ret;
        }
    }
}
