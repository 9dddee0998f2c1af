using System;
using System.Runtime.InteropServices;

namespace FFmpegWrapper
{
    public partial class FFLogger
    {
        private static int logLevel;

        /// <summary>
        /// Sets FFmpeg's log level and routes its log lines to LogDataReceived; the callback
        /// delegate is kept alive by the static handle.
        /// </summary>
        public static unsafe void Setup(int level)
        {
            logLevel = level;
            NativeMethods.av_log_set_level(level);
            if (handle.IsAllocated)
                return;
            AvLogDelegate callback = AvLog;
            handle = GCHandle.Alloc(callback);
            NativeMethods.av_log_set_callback(Marshal.GetFunctionPointerForDelegate(callback));
        }

        private static unsafe void AvLog(void* avcl, int level, sbyte* fmt, void* vl)
        {
            const int LineSize = 1024;
            if (level > logLevel)
                return;
            byte* line = stackalloc byte[LineSize];
            int printPrefix = 1;
            NativeMethods.av_log_format_line(avcl, level, (byte*)fmt, vl, line, LineSize, &printPrefix);
            string message = Marshal.PtrToStringAnsi((IntPtr)line);
            if (!string.IsNullOrEmpty(message))
                OnLogDataReceived(message.TrimEnd('\n'), level);
        }
    }
}
