/*
 * Per-update settings: whether to force sending the FOTA image, an optional reboot-to-bootloader
 * callback, and a delay in ms after the disconnect.
 */
using System;
using Arendi.BleLibrary.Remote;

namespace BriraVo.RSL10.Fota
{
    public class FotaOptions
    {
        #region Properties

        /// <summary>
        /// Returns the peripheral in bootloader mode, or null to make the controller scan for it;
        /// when unset, the controller writes to the enter-FOTA characteristic instead.
        /// </summary>
        public Func<IPeripheral, IPeripheral> RebootToBootloaderFunc { get; set; }
        public bool ForceUpdate { get; set; }
        public int DelayAfterDisconnect { get; set; }

        #endregion
    }
}
