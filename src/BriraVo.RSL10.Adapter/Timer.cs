namespace BriraVo.RSL10.Adapter
{
    using global::Arendi.BleLibrary.Adapter;

    class Timer : ITimer
    {
        private System.Threading.Timer timer;

        public Timer(TimerCallback timerCallback, object state, int dueTime, int period)
        {
            this.timer = new System.Threading.Timer(o => timerCallback(state), state, dueTime, period);
        }

        public void Dispose()
        {
            if (this.timer != null)
            {
                this.timer.Dispose();
                this.timer = null;
            }
        }
    }
}
