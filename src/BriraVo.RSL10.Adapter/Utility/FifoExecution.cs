namespace BriraVo.RSL10.Adapter.Utility
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    using global::Arendi.DotNETLibrary.Log;


    class FifoExecution : IDisposable
    {
        private Queue<WorkItem> workItems;
        private Thread fifoThread;
        private AutoResetEvent fifoThreadWakeupEvent;
        private bool fifoThreadAbort;

        public ILog Log { get; }

        public FifoExecution()
        {
            Log = LogManager.GetLogger("BriraVo.RSL10.Adapter.Utility.FifoExecution");
            this.fifoThreadAbort = false;
        }

        private void TransmitThread()
        {
            do
            {
                this.fifoThreadWakeupEvent.WaitOne();
                WorkItem workItem;
                do
                {
                    lock (this.workItems)
                    {
                        if (this.workItems.Count > 0)
                        {
                            workItem = this.workItems.Dequeue();
                        }
                        else
                        {
                            workItem = null;
                        }
                    }

                    if (workItem != null)
                    {
                        try
                        {
                            workItem.Execute();
                        }
                        catch (Exception)
                        {
                        }
                    }
                } while (workItem != null);
            } while (!this.fifoThreadAbort);
        }

        public void QueueUserWorkItem(WaitCallback callback, object state = null)
        {
            if (this.fifoThread == null)
            {
                this.workItems = new Queue<WorkItem>();
                this.fifoThreadWakeupEvent = new AutoResetEvent(false);
                this.fifoThread = new Thread(this.TransmitThread) { Priority = ThreadPriority.BelowNormal, IsBackground = true };
                this.fifoThread.Start();
            }

            var workItem = new WorkItem()
            {
                Callback = callback,
                State = state,
                Context = ExecutionContext.Capture(),
            };

            lock (this.workItems)
            {
                this.workItems.Enqueue(workItem);
                this.fifoThreadWakeupEvent.Set();
            }
        }

        public void Dispose()
        {
            this.fifoThreadAbort = true;
            this.fifoThreadWakeupEvent?.Set();
        }

        private class WorkItem
        {
            public WaitCallback Callback;
            public object State;
            public ExecutionContext Context;

            private static readonly ContextCallback ContextCallback = s =>
            {
                var item = (WorkItem) s;
                item.Callback(item.State);
            };

            public void Execute()
            {
                if (this.Context != null)
                {
                    ExecutionContext.Run(this.Context, ContextCallback, this);
                }
                else
                {
                    this.Callback(this.State);
                }
            }
        }
    }
}
