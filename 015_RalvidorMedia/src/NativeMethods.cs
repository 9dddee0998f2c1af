using System;
using System.Runtime.InteropServices;

namespace Ralvidor.Media
{
    /// <summary>
    /// The kernel32 function the renderer calls.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("kernel32.dll", EntryPoint = "RtlMoveMemory", SetLastError = false)]
        public static extern void CopyMemory(IntPtr dest, IntPtr src, int count);
    }
}
