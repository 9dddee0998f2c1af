using System.Collections.Generic;
using System.Diagnostics;

namespace TaldaNor.Common {
    /// <summary>
    /// Traces how long named steps of the start take: In starts a step, Out writes its time.
    /// </summary>
    public static class Tick {
        private static readonly Dictionary<string, Stopwatch> running = new Dictionary<string, Stopwatch>();

        public static void In(string name) {
            lock (running) {
                running[name] = Stopwatch.StartNew();
            }
            Trace.WriteLine("> " + name);
        }

        /// <summary>
        /// Writes the time since the In of the same name; a name that was never started is
        /// written alone.
        /// </summary>
        public static void Out(string name) {
            Stopwatch watch;
            lock (running) {
                if (running.TryGetValue(name, out watch)) {
                    running.Remove(name);
                }
            }
            Trace.WriteLine("< " + name + (watch == null ? string.Empty : " " + watch.ElapsedMilliseconds + " ms"));
        }
    }
}
