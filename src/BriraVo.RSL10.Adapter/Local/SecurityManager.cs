/*
 * Holds the pairing settings a central exposes through ISecurityManager: bonding support,
 * man-in-the-middle protection, LE Secure Connections, the encryption key size range and the IO
 * capabilities. Each property simply reads or writes its backing field, and the instance keeps the
 * Central that created it.
 */
using System;
using System.Reflection;
using Arendi.BleLibrary.Local;
using Arendi.DotNETLibrary.Log;
using BriraVo.RSL10.Adapter.Utility;
using BriraVo.RSL10.Driver;
using BriraVo.RSL10.Driver.Ceva;

namespace BriraVo.RSL10.Adapter.Local
{
    internal class SecurityManager : ISecurityManager, IDisposable
    {
        /// <summary>
        /// Starts false, as do mitm and lesc, since bool fields default to false.
        /// </summary>
        private bool bondingSupported;

        public bool BondingSupported
        {
            get { return bondingSupported; }
            set { bondingSupported = value; }
        }

        private bool mitm;

        public bool Mitm
        {
            get { return mitm; }
            set { mitm = value; }
        }

        private bool lesc;

        public bool Lesc
        {
            get { return lesc; }
            set { lesc = value; }
        }

        /// <summary>
        /// With maxKeySize the default range is 7 to 16; the setters store any value given.
        /// </summary>
        private int minKeySize = 7;
        /// <summary>
        /// Minimum encryption key size.
        /// </summary>
        public int MinKeySize
        {
            get { return minKeySize; }
            set { minKeySize = value; }
        }

        private int maxKeySize = 16;
        /// <summary>
        /// Maximum encryption key size.
        /// </summary>
        public int MaxKeySize
        {
            get { return maxKeySize; }
            set { maxKeySize = value; }
        }

        private IoCapabilities ioCapabilities = IoCapabilities.NoInputNoOutput;

        /// <summary>
        /// IO capabilities are used in pairing request.
        /// </summary>
        public IoCapabilities IoCapabilities
        {
            get { return ioCapabilities; }
            set { ioCapabilities = value; }
        }

        /// <summary>
        /// One logger named after the declaring type serves every instance.
        /// </summary>
        private readonly static ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private Central Central { get; set; }

        public SecurityManager(Central central)
        {
            Central = central;
        }

        /// <summary>
        /// Nothing is released here, because the class holds no disposable resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
