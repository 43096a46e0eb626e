namespace BriraVo.RSL10.Adapter
{
    using System;
    using System.Linq;
    using System.Linq.Expressions;

    using global::Arendi.BleLibrary.Local;
    using global::Arendi.BleLibrary.Remote;

    using global::Arendi.DotNETLibrary.Log;
    using global::Arendi.DotNETLibrary.Utility;

    using global::BriraVo.RSL10.Driver;
    using global::BriraVo.RSL10.Driver.Ceva;

    static class Converter
    {
        static readonly ILog Log = LogManager.GetLogger(typeof(Converter));

        /// <summary>
        /// Builds the 16-byte TK. The number goes big-endian into bytes 12..15, and then the whole
        /// buffer is reversed, which leaves it little-endian in bytes 0..3. Example: "123456"
        /// (0x0001E240) gives 40 E2 01 00 followed by twelve zero bytes. Any text that parses as a
        /// uint is accepted.
        /// </summary>
        internal static byte[] BuildTkFromPasskey(string passkey)
        {
            uint passkeyValue;
            if (uint.TryParse(passkey, out passkeyValue))
            {
                var buffer = new byte[16];
                BufferAccess.WriteUInt32BigEndian(passkeyValue, buffer, 12);
                return buffer.Reverse().ToArray();
            }
            else
            {
                Log.Warn("Invalid passkey");
                throw new Exception("Invalid passkey");
            }
        }

        internal static GapIoCap ConvertIoCapabilities(IoCapabilities ioCapabilities)
        {
            switch (ioCapabilities)
            {
                case IoCapabilities.DisplayOnly:
                    return GapIoCap.GAP_IO_CAP_DISPLAY_ONLY;
                case IoCapabilities.DisplayYesNo:
                    return GapIoCap.GAP_IO_CAP_DISPLAY_YES_NO;
                case IoCapabilities.KeyboardOnly:
                    return GapIoCap.GAP_IO_CAP_KB_ONLY;
                case IoCapabilities.NoInputNoOutput:
                    return GapIoCap.GAP_IO_CAP_NO_INPUT_NO_OUTPUT;
                case IoCapabilities.KeyboardDisplay:
                    return GapIoCap.GAP_IO_CAP_KB_DISPLAY;
                default:
                    throw new ArgumentOutOfRangeException(nameof(ioCapabilities), ioCapabilities, null);
            }
        }

        internal static SecuritySet ConnectionSecurityFromAuth(bool encrypted, GapAuth auth)
        {
            // Both flags need every bit of their mask set, unlike Bond.Mitm and Bond.Lesc, which
            // accept any bit.
            var mitm = (auth & GapAuth.GAP_AUTH_REQ_MITM_NO_BOND) == GapAuth.GAP_AUTH_REQ_MITM_NO_BOND;
            var sc = (auth & GapAuth.GAP_AUTH_REQ_SEC_CON_NO_MITM_NO_BOND) == GapAuth.GAP_AUTH_REQ_SEC_CON_NO_MITM_NO_BOND;

            SecurityLevel securityLevel;
            if (encrypted)
            {
                if (mitm)
                {
                    // LE Secure Connections only raises the level when MITM is also set. An
                    // encrypted link without MITM stays Encrypted.
                    securityLevel = sc ? SecurityLevel.AuthenticatedLeSc : SecurityLevel.Authenticated;
                }
                else
                {
                    securityLevel = SecurityLevel.Encrypted;
                }
            }
            else
            {
                securityLevel = SecurityLevel.Unauthenticated;
            }

            return new SecuritySet(SecurityMode.Mode1, (int)securityLevel);
        }

        public static GapBdaddr ConvertAddressToBriraVo(BluetoothAddress address)
        {
            // Byte order is reversed between BluetoothAddress and BdAddr. Type 1 marks a random
            // address and 0 a public one.
            return new GapBdaddr(new BdAddr(address.Address.Reverse().ToArray()), address.IsRandom ? (byte)1 : (byte)0);
        }
    }
}
