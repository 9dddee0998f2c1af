using System;
using System.Diagnostics;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// A clock for the times data arrive at: the wall time at start advanced by a high-resolution
    /// stopwatch, so that it never steps back when the system time is set.
    /// </summary>
    public static class MyStopWatch
    {
        private static readonly long startTicks = DateTime.Now.Ticks;
        private static readonly Stopwatch watch = Stopwatch.StartNew();

        /// <summary>The current time in DateTime ticks.</summary>
        public static long GetTimestamp()
        {
            return startTicks + watch.Elapsed.Ticks;
        }
    }
}
