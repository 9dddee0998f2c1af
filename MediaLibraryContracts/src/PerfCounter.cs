/*
 * Measures two call rates and this process's CPU share for a text report. Callers invoke
 * UpdateSignalStats and UpdatePresentStats once per event of each kind, and each keeps a smoothed
 * calls-per-second figure from the gap since its previous call. The constructor starts a thread
 * that samples CPU usage through the nested CPUCounter about once a second and stores it in CPU.
 * GetReport formats CPU together with both rates. Dispose stops that thread by setting closed and
 * waking its wait.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace Ralvidor.Media
{
    public class PerfCounter: IDisposable
    {
        Thread thread = null;
        /// <summary>
        /// Last CPU percentage written by the sampling thread. It reads -1 until CPUCounter has two
        /// samples to compare, because that counter starts at -1.
        /// </summary>
        short CPU = 0;

        /// <summary>
        /// Each new reading weighs 0.05 against 0.95 of the old mean. From 0, a steady 60 calls per
        /// second gives 3, then 5.85, and only approaches 60 after many calls.
        /// </summary>
        Double meanUpdatePerSec = 0;
        Double meanPresentPerSec = 0;
        long lastUpdate = 0;
        /// <summary>
        /// The first call of each kind only records a timestamp, since there is no earlier call to
        /// measure a gap from.
        /// </summary>
        bool isFirstUpdate = true;
        long lastPresent = 0;
        bool isFirstPresent = true;
        volatile bool closed = false;

        /// <summary>
        /// Starts signalled, so the sampling thread's first wait returns at once. Dispose sets it
        /// to cut the one-second wait short.
        /// </summary>
        AutoResetEvent syncEvent = new AutoResetEvent(true);

        public PerfCounter()
        {
            _PerfCounter();
        }

        /// <summary>
        /// Resets the flags and starts the sampling thread. The first-call flags make the next call
        /// of each kind a baseline again.
        /// </summary>
        void _PerfCounter()
        {
            closed = false;
            isFirstUpdate = true;
            isFirstPresent = true;
            thread = new Thread(TimerTick);
            thread.Start();
        }

        public void UpdateSignalStats()
        {
            long temp = Stopwatch.GetTimestamp();
            if (!isFirstUpdate)
            {
                // Converts the Stopwatch tick gap to seconds. A zero gap, from two calls within
                // one tick, is skipped to avoid dividing by zero.
                double dt = (double)(temp - lastUpdate) / Stopwatch.Frequency;
                if (dt > 0.0)
                        meanUpdatePerSec = (1.0 / dt) * 0.05 + 0.95 * meanUpdatePerSec;
            }
            else
            {
                isFirstUpdate = false;
            }
            lastUpdate = temp;
        }

        public void UpdatePresentStats()
        {
            long temp = Stopwatch.GetTimestamp();
            if (!isFirstPresent)
            {
                // Same smoothing as UpdateSignalStats, applied to the gaps between present calls.
                double dt = (double)(temp - lastPresent) / Stopwatch.Frequency;
                if (dt > 0.0)
                    meanPresentPerSec = (1.0 / dt) * 0.05 + 0.95 * meanPresentPerSec;
            }
            else
            {
                isFirstPresent = false;
            }
            lastPresent = temp;
        }

        public string GetReport()
        {
            // Rates are shown with one decimal place and CPU as a whole percentage, e.g. FPS=29.7
            // FPS2=30.0 CPU=12%.
            string s = "FPS=" + meanUpdatePerSec.ToString("0.0") + " FPS2=" + meanPresentPerSec.ToString("0.0") + " CPU=" + CPU + "%";
            return s;
        }

        /// <summary>
        /// Runs on the dedicated thread for the object's life. The CPUCounter is disposed when the
        /// loop returns after closed is set.
        /// </summary>
        void TimerTick(Object state)
        {
            if (!closed)
            {
                using (var cpu = new CPUCounter())
                {
                    while (true)
                    {
                        if (closed)
                            return;

                        // GetUsage returns its cached value when called again within 250 ms, so
                        // CPU only changes once enough time has passed.
                        CPU = (short)cpu.GetUsage();

                        syncEvent.WaitOne(1000);
                    }
                }
            }
        }

        public void Dispose()
        {
            // Sets closed before signalling, so the woken thread sees it at the top of its loop
            // and returns.
            closed = true;
            syncEvent.Set();
        }

        /// <summary>
        /// Computes this process's share of processor time between two samples: the change in the
        /// process's total processor time divided by the change in system kernel plus user time.
        /// </summary>
        private class CPUCounter : IDisposable
        {
            FILETIME prevSysKernel;
            FILETIME prevSysUser;
            TimeSpan prevProcTotal;

            short CPUUsage;
            long lastTimestamp;
            long runCount;
            bool isFirstRun = true;

            Process currentProcess;

            /// <summary>
            /// Once Dispose sets this, GetUsage returns 0 without sampling.
            /// </summary>
            volatile bool disposed = false;

            public CPUCounter()
            {
                CPUUsage = -1;
                lastTimestamp = 0;
                prevSysUser.dwHighDateTime = prevSysUser.dwLowDateTime = 0;
                prevSysKernel.dwHighDateTime = prevSysKernel.dwLowDateTime = 0;
                prevProcTotal = TimeSpan.MinValue;
                runCount = 0;
                currentProcess = Process.GetCurrentProcess();
            }

            public short GetUsage()
            {
                if (disposed)
                    return 0;

                var result = CPUUsage;                
                // Only the caller that raises runCount from 0 to 1 samples. A concurrent caller
                // skips to the decrement and returns the cached value, and every path decrements
                // exactly once.
                if (Interlocked.Increment(ref runCount) == 1)
                {
                    if (!EnoughTimePassed)
                    {
                        Interlocked.Decrement(ref runCount);
                        return result;
                    }

                    FILETIME sysIdle, sysKernel, sysUser;
                    if (!NativeMethods.GetSystemTimes(out sysIdle, out sysKernel, out sysUser))
                    {
                        Interlocked.Decrement(ref runCount);
                        return result;
                    }

                    TimeSpan procTotal = currentProcess.TotalProcessorTime;
                    
                    // FILETIME and TimeSpan both count 100-nanosecond ticks, so the ratio needs no
                    // unit conversion; e.g. 50,000 process ticks over 400,000 system ticks is
                    // 12.5, truncated to 12.
                    if (!isFirstRun)
                    {
                        var systemKernel = SubtractTimes(sysKernel, prevSysKernel);
                        var systemUser = SubtractTimes(sysUser, prevSysUser);
                        var system = systemKernel + systemUser;
                        var procKernel = procTotal.Ticks - prevProcTotal.Ticks;
                        if (system > 0)
                            CPUUsage = (short)(100.0 * procKernel / system);
                    }
                    else
                    {
                        isFirstRun = false;
                    }
                    // Saved as the baseline for the next sample, and lastTimestamp restarts the
                    // 250 ms gate.
                    prevProcTotal = procTotal;
                    prevSysKernel = sysKernel;
                    prevSysUser = sysUser;
                    lastTimestamp = Stopwatch.GetTimestamp();

                    result = CPUUsage;
                }
                Interlocked.Decrement(ref runCount);

                return result;
            }

            ulong SubtractTimes(FILETIME first, FILETIME second)
            {
                // dwLowDateTime is a signed int, so it goes through uint to avoid sign extension.
                // A low part of -1 becomes 4,294,967,295 rather than setting every upper bit.
                var firstInt = (((long)first.dwHighDateTime) << 32) | ((long)(uint)first.dwLowDateTime);
                var secondInt = (((long)second.dwHighDateTime) << 32) | ((long)(uint)second.dwLowDateTime);
                return (ulong)(firstInt - secondInt);
            }

            bool EnoughTimePassed
            {
                get
                {
                    const int minimumElapsedMS = 250;
                    var sinceLast = Stopwatch.GetTimestamp() - lastTimestamp;
                    // Converts Stopwatch ticks to 100-nanosecond TimeSpan ticks. At a 10 MHz
                    // frequency, 3,000,000 ticks give 300 ms, which passes the strict
                    // greater-than-250 check. The first call passes because lastTimestamp starts
                    // at 0.
                    var cpuSinceLast = (long)(sinceLast * 10000000.0 / Stopwatch.Frequency);
                    TimeSpan span = new TimeSpan(cpuSinceLast);
                    return span.TotalMilliseconds > minimumElapsedMS;
                }
            }

            public void Dispose()
            {
                // Disposes the Process obtained in the constructor, and the flag stops later
                // GetUsage calls from using it.
                disposed = true;
                if (currentProcess != null)
                {
                    currentProcess.Dispose();
                    currentProcess = null;
                }
            }
        }
    }
}
