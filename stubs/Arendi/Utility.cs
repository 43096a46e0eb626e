// Stand-in for the unavailable Arendi BLE Library: the task runner of namespace Arendi.BleLibrary.Utility.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Arendi.BleLibrary.Adapter;
using Arendi.DotNETLibrary.Log;

namespace Arendi.BleLibrary.Utility
{
    public interface ITask
    {
    }

    /// <summary>
    /// A task that a <see cref="TaskControllerParallel"/> starts and that ends with <see cref="Completed"/>, its timeout or its cancellation.
    /// </summary>
    public abstract class TaskBase : ITask
    {
        private readonly object sync = new object();
        private readonly int timeout;
        private readonly CancellationToken cancellationToken;
        private Action<TaskBase, BleResult> onFinished;
        private Timer timer;
        private CancellationTokenRegistration cancellationRegistration;
        private bool finished;

        /// <param name="timeout">The timeout in ms, -1 for none.</param>
        protected TaskBase(int timeout) : this(timeout, CancellationToken.None)
        {
        }

        protected TaskBase(int timeout, CancellationToken cancellationToken)
        {
            this.timeout = timeout;
            this.cancellationToken = cancellationToken;
        }

        protected static ILog Log { get; } = LogManager.GetLogger(typeof(TaskBase));

        protected abstract void Start();

        protected virtual void Cleanup()
        {
        }

        protected virtual void OnCompleted(BleResult result)
        {
        }

        public virtual bool IsParallelExecutionProhibited(ITask task)
        {
            return true;
        }

        /// <summary>
        /// Ends the task; only the first call counts.
        /// </summary>
        protected void Completed(BleResult result, Exception exception = null)
        {
            Action<TaskBase, BleResult> finish;
            lock (sync)
            {
                if (finished)
                    return;
                finished = true;
                finish = onFinished;
            }
            timer?.Dispose();
            cancellationRegistration.Dispose();
            try
            {
                OnCompleted(result);
            }
            finally
            {
                Cleanup();
                finish?.Invoke(this, result);
            }
        }

        internal void Cancel()
        {
            Completed(BleResult.Cancelled);
        }

        internal void Execute(Action<TaskBase, BleResult> onFinished)
        {
            this.onFinished = onFinished;
            if (timeout >= 0)
                timer = new Timer(_ => Completed(BleResult.ConnectionTimeout), null, timeout, Timeout.Infinite);
            cancellationRegistration = cancellationToken.Register(Cancel);
            lock (sync)
            {
                if (finished)
                    return;
            }
            try
            {
                Start();
            }
            catch (Exception exception)
            {
                Log.Error("Task " + this + " failed to start", exception);
                Completed(exception is BleException bleException ? bleException.Result : BleResult.Failed);
            }
        }
    }

    /// <summary>
    /// Starts the queued tasks in FIFO order; a task starts beside the running ones only where neither forbids it.
    /// </summary>
    public class TaskControllerParallel : IDisposable
    {
        private readonly IAdapter adapter;
        private readonly object sync = new object();
        private readonly List<TaskBase> pending = new List<TaskBase>();
        private readonly List<TaskBase> running = new List<TaskBase>();
        private readonly Dictionary<TaskBase, Action<BleResult>> waiting = new Dictionary<TaskBase, Action<BleResult>>();
        private bool disposed;

        public TaskControllerParallel(IAdapter adapter)
        {
            this.adapter = adapter;
        }

        public event EventHandler<TaskStartedEventArgs> TaskStarted;

        public event EventHandler<TaskCompletedEventArgs> TaskCompleted;

        /// <summary>
        /// Queues a task and returns at once.
        /// </summary>
        public void Enqueue(ITask task)
        {
            Enqueue(task, null);
        }

        /// <summary>
        /// Queues a task and waits until it has completed.
        /// </summary>
        /// <exception cref="OperationCanceledException">The token was cancelled.</exception>
        /// <exception cref="BleException">The task ended with another result than success.</exception>
        public void Run(ITask task, CancellationToken cancellationToken)
        {
            var done = new ManualResetEventSlim();
            BleResult result = BleResult.Success;
            Enqueue(task, r => { result = r; done.Set(); });
            using (cancellationToken.Register(() => Cancel((TaskBase)task)))
                done.Wait();
            cancellationToken.ThrowIfCancellationRequested();
            if (result != BleResult.Success)
                throw new BleException(result, task + " failed: " + result);
        }

        private void Enqueue(ITask task, Action<BleResult> onDone)
        {
            var taskBase = (TaskBase)task;
            lock (sync)
            {
                if (disposed)
                    throw new ObjectDisposedException(nameof(TaskControllerParallel));
                pending.Add(taskBase);
                if (onDone != null)
                    waiting[taskBase] = onDone;
            }
            StartPending();
        }

        private void Cancel(TaskBase task)
        {
            bool wasPending;
            lock (sync)
                wasPending = pending.Remove(task);
            if (wasPending)
                Finished(task, BleResult.Cancelled);
            else
                task.Cancel();
        }

        private void StartPending()
        {
            while (true)
            {
                TaskBase next;
                lock (sync)
                {
                    next = pending.FirstOrDefault();
                    if (disposed || next == null || running.Any(task => task.IsParallelExecutionProhibited(next) || next.IsParallelExecutionProhibited(task)))
                        return;
                    pending.RemoveAt(0);
                    running.Add(next);
                }
                adapter.TriggerEvent(TaskStarted, this, new TaskStartedEventArgs(next));
                next.Execute(Finished);
            }
        }

        private void Finished(TaskBase task, BleResult result)
        {
            Action<BleResult> onDone;
            lock (sync)
            {
                running.Remove(task);
                waiting.Remove(task, out onDone);
            }
            adapter.TriggerEvent(TaskCompleted, this, new TaskCompletedEventArgs(task, result));
            onDone?.Invoke(result);
            StartPending();
        }

        /// <summary>
        /// Cancels the pending and running tasks.
        /// </summary>
        public void Dispose()
        {
            TaskBase[] tasks;
            lock (sync)
            {
                disposed = true;
                tasks = pending.Concat(running).ToArray();
            }
            foreach (var task in tasks)
                Cancel(task);
        }
    }

    public class TaskStartedEventArgs : EventArgs
    {
        public TaskStartedEventArgs(ITask task)
        {
            Task = task;
        }

        public ITask Task { get; }
    }

    public class TaskCompletedEventArgs : EventArgs
    {
        public TaskCompletedEventArgs(ITask task, BleResult result)
        {
            Task = task;
            Result = result;
        }

        public ITask Task { get; }

        public BleResult Result { get; }
    }
}
