namespace BriraVo.RSL10.Adapter
{
    using System;
    using System.Reflection;

    using global::Arendi.BleLibrary.Adapter;

    using global::BriraVo.RSL10.Adapter.Utility;

    public class Adapter : IAdapter
    {
        public ITimer CreateTimer(TimerCallback timerCallback, object state, int dueTime, int period)
        {
            return new Timer(timerCallback, state, dueTime, period);
        }

        public void TriggerEvent<T>(EventHandler<T> eventHandler, object source, T args)
        {
            EventHelper.TriggerEvent(eventHandler, source, args);
        }

        public void TriggerEvent(EventHandler eventHandler, object source)
        {
            EventHelper.TriggerEvent(eventHandler, source);
        }
        public Assembly GetAdapterAssembly()
        {
            return Assembly.GetExecutingAssembly();
        }
    }
}
