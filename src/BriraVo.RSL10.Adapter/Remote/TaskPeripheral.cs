namespace BriraVo.RSL10.Adapter.Remote
{
    using System.Threading;
    using Arendi.BleLibrary.Utility;
    using Local;

    /// <summary>
    /// This class implements an abstract <see cref="TaskBase"/> that performs a task on the remote peripheral device.
    /// </summary>
    internal abstract class TaskPeripheral : TaskBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskPeripheral"/> class.
        /// </summary>
        /// <param name="central">The central object that manages the hardware dongle.</param>
        /// <param name="peripheral">The peripheral object that represents a remote device.</param>
        /// <param name="timeout">The task's timeout in milliseconds where -1 equals no timeout.</param>
        /// <param name="cancellationToken">The task's cancellation token.</param>
        internal TaskPeripheral(Central central, Peripheral peripheral, int timeout, CancellationToken cancellationToken)
            : base(timeout, cancellationToken)
        {
            // Null arguments are not checked here, so a null central or peripheral is stored as
            // given.
            this.Central = central;
            // Both references stay fixed for the task's lifetime: the private setters are assigned
            // only in this constructor, so derived tasks always work with the dongle and remote
            // device they were created with.
            this.Peripheral = peripheral;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the <see cref="Remote.Peripheral"/> of this task.
        /// </summary>
        public Peripheral Peripheral { get; private set; }

        /// <summary>
        /// Gets the hardware dongle.
        /// </summary>
        public Central Central { get; private set; }

        #endregion
    }
}
