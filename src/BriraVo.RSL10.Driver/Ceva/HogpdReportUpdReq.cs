using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// The <c>HogpdReportUpdReq</c> class represents Update report value request value.
    /// </summary>
    public class HogpdReportUpdReq : IEncodable
    {
        #region Instance Properties

        /// <summary>
        /// Connection index.
        /// </summary>
        public byte Conidx { get; private set; }

        /// <summary>
        /// Report information.
        /// </summary>
        public HogpdReportInfo Report { get; private set; }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Constructor of the <c>HogpdReportUpdReq</c> class. Initializes all fields to default values.
        /// </summary>
        /// <param name="conidx">Connection index (default value: 0)</param>
        /// <param name="report">Report information (default value: empty report & Alignment size)</param>
        public HogpdReportUpdReq(byte conidx, HogpdReportInfo report)
        {
            // Initialize the instance
            Conidx = conidx; Report = report;
        }

        /// <summary>
        /// Encode the <c>HogpdReportUpdReq</c> instance into a byte array.
        /// </summary>
        /// <returns>Byte array corresponding to the encoded value.</returns>
        public DataBlock Encode()
        {
            // Initialize the encoding data area
            DataBlock data = new DataBlock();

            // Encode Conidx parameter
            data.Add(Conidx);

            // Align the position in the array
            while (((data.Count % HogpdReportInfo.Alignment) != 0))
            {
                // Add padding
                data.Add((byte)0);
            }

            // Encode Report parameter
            data.Add(Report.Encode());

            // Return data array
            return (data);
        }

        #endregion
    }
}
