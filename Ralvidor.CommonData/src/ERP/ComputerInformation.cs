/*
 * Builds a one-line bracketed summary of the process's memory use and, when the counters exist,
 * processor load and free physical memory, for logged errors. InitPerformanceCounters must run
 * first with Enabled true for the counter figures to appear. Otherwise both static counters stay
 * null and only the memory figures are written.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace Ralvidor.CommonData.ERP
{
    /// <summary>
    /// Memory and processor state of the computer, appended to logged errors. The processor and
    /// memory counters are made once at start when the feature needs them.
    /// </summary>
    public static class ComputerInformation
    {
        private static PerformanceCounter cpuCounter;
        private static PerformanceCounter memoryCounter;

        public static void InitPerformanceCounters(bool Enabled)
        {
            if (!Enabled) return;
            try
            {
                cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
                // A processor-time counter's first NextValue reads 0, so it is sampled once here
                // to make the next reading meaningful.
                cpuCounter.NextValue();
                memoryCounter = new PerformanceCounter("Memory", "Available MBytes");
            }
            catch (Exception)
            {
                // On any failure both counters are left null, so GetPerformanceInfo skips them.
                cpuCounter = null;
                memoryCounter = null;
            }
        }

        public static string GetPerformanceInfo()
        {
            StringBuilder sb = new StringBuilder();
            using (Process process = Process.GetCurrentProcess())
            {
                // Shifting right by 20 turns bytes into whole megabytes: 157,286,400 bytes gives
                // 150. GetTotalMemory(false) does not force a collection.
                sb.AppendFormat("[Working set: {0} MB, private: {1} MB, managed: {2} MB",
                    process.WorkingSet64 >> 20, process.PrivateMemorySize64 >> 20, GC.GetTotalMemory(false) >> 20);
            }
            // Counter read errors are swallowed so the summary still closes with "]".
            try
            {
                if (cpuCounter != null) sb.AppendFormat(", CPU: {0:F0}%", cpuCounter.NextValue());
                if (memoryCounter != null) sb.AppendFormat(", available: {0} MB", memoryCounter.NextValue());
            }
            catch (Exception)
            {
            }
            sb.Append("]");
            return sb.ToString();
        }
    }
}
