/*
 * Times one named step and logs it through the logger of the given type. Get builds the watch,
 * StartWatch restarts it and returns itself so the calls chain, and StopWatch stops it and both
 * logs and returns the elapsed milliseconds.
 */
using System;
using System.Diagnostics;

namespace GalviDex.Base
{
    /// <summary>
    /// Times a named step of a type and logs it.
    /// </summary>
    public class WTStopWatch
    {
        private readonly Logger log;
        private readonly string name;
        private readonly Stopwatch watch = new Stopwatch();

        private WTStopWatch(Type type, string name)
        {
            log = LogManager.GetLogger(type);
            this.name = name;
        }

        public static WTStopWatch Get(Type type, string name)
        {
            return new WTStopWatch(type, name);
        }

        public WTStopWatch StartWatch(bool logStart)
        {
            if (logStart) log.Debug("{0} started", name);
            // Restart zeroes the time first, so the same watch can time another step after
            // StopWatch.
            watch.Restart();
            return this;
        }

        /// <summary>Stops and returns the elapsed milliseconds.</summary>
        public long StopWatch(string message)
        {
            watch.Stop();
            log.Debug("{0} {1}: {2}ms", name, message, watch.ElapsedMilliseconds);
            return watch.ElapsedMilliseconds;
        }
    }
}
