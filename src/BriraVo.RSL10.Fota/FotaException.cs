/*
 * Exception that carries a FotaStatus, which the controller reports through Completed before
 * rethrowing.
 */
using System;

namespace BriraVo.RSL10.Fota
{
    public class FotaException : Exception
    {
        #region Properties

        public FotaStatus Status { get; }

        #endregion

        #region Constructor

        public FotaException(string message, FotaStatus status) : base(message)
        {
            Status = status;
        }

        #endregion
    }
}
