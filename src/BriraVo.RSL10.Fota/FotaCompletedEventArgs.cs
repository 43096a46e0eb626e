/*
 * Carries the final FotaStatus of an update to Completed handlers: Success, or the status of the
 * failure.
 */
using System;

namespace BriraVo.RSL10.Fota
{
    public class FotaCompletedEventArgs : EventArgs
    {
        #region Properties

        public FotaStatus Status { get; }

        #endregion

        #region Constructor

        public FotaCompletedEventArgs(FotaStatus status)
        {
            Status = status;
        }

        #endregion
    }
}
