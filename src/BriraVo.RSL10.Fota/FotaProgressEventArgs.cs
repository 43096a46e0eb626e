/*
 * Progress report of an update, with the step and either current and total transfer counts or 0
 * and 0 when the step changes.
 */
using System;

namespace BriraVo.RSL10.Fota
{
    public class FotaProgressEventArgs : EventArgs
    {
        #region Properties

        public int Currrent { get; }

        public int Total { get; }

        public FotaUpdateStep Step { get; }

        #endregion

        #region Constructor

        public FotaProgressEventArgs(int current, int total, FotaUpdateStep step)
        {
            Currrent = current;
            Total = total;
            Step = step;
        }

        #endregion
    }
}
