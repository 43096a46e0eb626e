using System;

using Arendi.DotNETLibrary.Log;

namespace BriraVo.RSL10.Adapter.Utility
{
    abstract class EventHelper
    {
        public static readonly ILog Log = LogManager.GetLogger(typeof(EventHelper));

        const int DefaultDurationWarningThreshold = 50;

        internal static void TriggerEvent<T>(EventHandler<T> eventHandler, object source, T args, int durationWarningThreshold = DefaultDurationWarningThreshold)
        {
            if (eventHandler == null)
                return;

            try
            {
                var started = DateTime.UtcNow;
                eventHandler(source, args);
                var duration = (int)(DateTime.UtcNow - started).TotalMilliseconds;

                if (duration > durationWarningThreshold)
                    Log.Warn(string.Format("Event handler '{0}' in '{1}' takes more than {2}ms", GetMethodName(eventHandler), GetTarget(eventHandler), durationWarningThreshold));
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Exception in event handler '{0}' in '{1}'", GetMethodName(eventHandler), GetTarget(eventHandler)), ex);
            }
        }

        internal static void TriggerEvent(EventHandler eventHandler, object source, int durationWarningThreshold = DefaultDurationWarningThreshold)
        {
            if (eventHandler == null)
                return;

            try
            {
                var started = DateTime.UtcNow;
                eventHandler(source, new EventArgs());
                var duration = (int)(DateTime.UtcNow - started).TotalMilliseconds;

                if (duration > durationWarningThreshold)
                    Log.Warn(string.Format("Event handler '{0}' in '{1}' takes more than {2}ms", GetMethodName(eventHandler), GetTarget(eventHandler), durationWarningThreshold));
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Exception in event handler '{0}' in '{1}'", GetMethodName(eventHandler), GetTarget(eventHandler)), ex);
            }
        }


        static string GetMethodName(EventHandler eventHandler)
        {
            return (eventHandler.Method != null && eventHandler.Method.Name != null) ? eventHandler.Method.Name : "unknown";
        }

        static object GetTarget(EventHandler eventHandler)
        {
            return (eventHandler.Target != null) ? eventHandler.Target : "unknown";
        }


        static string GetMethodName<T>(EventHandler<T> eventHandler)
        {
            return (eventHandler.Method != null && eventHandler.Method.Name != null) ? eventHandler.Method.Name : "unknown";
        }

        static object GetTarget<T>(EventHandler<T> eventHandler)
        {
            return (eventHandler.Target != null) ? eventHandler.Target : "unknown";
        }
    }
}
