namespace BriraVo.RSL10.Adapter.Local
{
    using System.Collections.Generic;
    using Arendi.BleLibrary.Local;
    using Driver.Ceva;
    using Newtonsoft.Json;

    /// <summary>
    /// This class implements a bond.
    /// </summary>
    public class Bond : IBond
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Bond"/> class required for JSON deserialization.
        /// </summary>
        public Bond()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Bond"/> class.
        /// </summary>
        /// <param name="name">The bond's name.</param>
        /// <param name="gapAuth">The bond's authentication.</param>
        /// <param name="irk">The bond's <see cref="GapcIrk"/>.</param>
        /// <param name="ltk">The bond's <see cref="GapcLtk"/>.</param>
        public Bond(string name, GapAuth gapAuth, GapcIrk irk, GapcLtk ltk)
        {
            this.Name = name;
            this.Auth = gapAuth;
            this.Irk = irk;
            this.Ltk = ltk;
        }

        #endregion

        #region Properties

        /// <inheritdoc/>
        [JsonIgnore]
        public bool Mitm
        {
            get
            {
                // True when any bit of the MITM mask is set in Auth.
                return (this.Auth & GapAuth.GAP_AUTH_REQ_MITM_NO_BOND) != 0;
            }
        }

        /// <inheritdoc/>
        [JsonIgnore]
        public bool Lesc
        {
            get
            {
                // True when any bit of the Secure Connections mask is set in Auth.
                return (this.Auth & GapAuth.GAP_AUTH_REQ_SEC_CON_NO_MITM_NO_BOND) != 0;
            }
        }

        /// <inheritdoc/>
        [JsonIgnore]
        public int KeySize
        {
            get
            {
                // The key size comes from the LTK, so it only has meaning once Ltk has been set by
                // the constructor or by JSON.
                return this.Ltk.KeySize;
            }
        }

        /// <summary>
        /// Gets the file name that this bond is stored in.
        /// </summary>
        [JsonIgnore]
        internal string Filename { get; set; }

        /// <inheritdoc/>
        [JsonIgnore]
        public string Title
        {
            get
            {
                return string.IsNullOrEmpty(this.Name) ? "(no name)" : this.Name;
            }
        }

        /// <inheritdoc/>
        [JsonIgnore]
        public string Details
        {
            get
            {
                // Equals compares this string, so changing its format changes which bonds count as
                // equal.
                return string.Format("Mitm:{0} Lesc:{1} Keysize:{2}", this.Mitm ? "Yes" : "No", this.Lesc ? "Yes" : "No", this.KeySize);
            }
        }

        /// <summary>
        /// Gets/sets the bond's authentication.
        /// </summary>
        [JsonIgnore]
        internal GapAuth Auth { get; private set; }

        /// <summary>
        /// Gets the bond's LTK.
        /// </summary>
        [JsonIgnore]
        internal GapcLtk Ltk { get; private set; }

        /// <summary>
        /// Gets the bond's IRK.
        /// </summary>
        [JsonIgnore]
        internal GapcIrk Irk { get; private set; }

        /// <summary>
        /// Gets the bond's name for serialization.
        /// </summary>
        [JsonProperty(PropertyName = "Name")]
        internal string Name { get; set; }

        /// <summary>
        /// Gets the bond's authentication for serialization.
        /// </summary>
        [JsonProperty(PropertyName = "Auth")]
        internal byte JsonAuth
        {
            get
            {
                // Auth is persisted as a single byte, so its flags must fit in 8 bits to survive a
                // save and load.
                return (byte)this.Auth;
            }

            set
            {
                this.Auth = (GapAuth)value;
            }
        }

        /// <summary>
        /// Gets the bond's LTK for serialization.
        /// </summary>
        [JsonProperty(PropertyName = "Ltk")]
        internal byte[] JsonLtk
        {
            get
            {
                // Only Name, Auth, Ltk and Irk reach the JSON file. The keys are stored in their
                // encoded form and decoded again by the setters.
                return new List<byte>(this.Ltk.Encode()).ToArray();
            }

            set
            {
                int decodedLength = 0;
                // The length reported back through decodedLength is not used.
                this.Ltk = new GapcLtk(value, ref decodedLength);
            }
        }

        /// <summary>
        /// Gets the bond's IRK for serialization.
        /// </summary>
        [JsonProperty(PropertyName = "Irk")]
        internal byte[] JsonIrk
        {
            get
            {
                return new List<byte>(this.Irk.Encode()).ToArray();
            }

            set
            {
                int decodedLength = 0;
                this.Irk = new GapcIrk(value, ref decodedLength);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Compares two RSL10 bonds and determines whether they are equal.
        /// </summary>
        /// <param name="obj">The bond to compare with.</param>
        /// <returns><c>true</c> if they are equal otherwise <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // Only an object of exactly the same type can be equal. Bonds count as equal when
            // name, authentication and key size match; the LTK and IRK bytes are not compared.
            if ((obj == null) || (this.GetType() != obj.GetType()))
            {
                return false;
            }

            Bond bond = (Bond)obj;
            if (string.Equals(this.Name, bond.Name) && this.Title.Equals(bond.Title))
            {
                if (this.Auth.Equals(bond.Auth))
                {
                    return this.Details.Equals(bond.Details);
                }
            }

            return false;
        }

        #endregion
    }
}
