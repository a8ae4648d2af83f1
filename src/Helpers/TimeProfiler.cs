using System.Collections.Generic;
using System.Diagnostics;
using GALRAVIO.Log;

namespace GALRAVIO.Helpers
{
    /// <summary>
    /// Times named stretches of code and logs how long they took.
    /// </summary>
    public static class TimeProfiler
    {
        private static readonly Dictionary<string, Stopwatch> mWatches = new Dictionary<string, Stopwatch>();

        public static void StartTimeProfiler(string name, string info)
        {
            lock (mWatches)
            {
                mWatches[name] = Stopwatch.StartNew();
            }
            if (Logging.IfLogging())
                Logging.Info(string.Format("TimeProfiler {0} start {1}", name, info));
        }

        /// <summary>
        /// Stops the named timer; log writes its elapsed time to the log.
        /// </summary>
        public static void StopTimeProfiler(string name, bool log)
        {
            Stopwatch watch;
            lock (mWatches)
            {
                if (!mWatches.TryGetValue(name, out watch))
                    return;
                mWatches.Remove(name);
            }
            watch.Stop();
            if (log && Logging.IfLogging())
                Logging.Info(string.Format("TimeProfiler {0} took {1} ms", name, watch.ElapsedMilliseconds));
        }
    }
}
