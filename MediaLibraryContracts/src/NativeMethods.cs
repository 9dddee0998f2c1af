/*
 * Declares the P/Invoke for GetSystemTimes, which fills the idle, kernel and user times as
 * FILETIMEs. SetLastError lets a caller read the Win32 error after a false return.
 */
using System.Runtime.InteropServices;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;

namespace Ralvidor.Media
{
    /// <summary>
    /// The kernel32 functions PerfCounter calls.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("kernel32", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetSystemTimes(out FILETIME lpIdleTime, out FILETIME lpKernelTime, out FILETIME lpUserTime);
    }
}
