/*
 * Printer-driver settings calls and their mode flags: DocumentProperties reads and writes a
 * DEVMODE reached through GlobalLock, which is matched by GlobalUnlock before GlobalFree.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralvidor.Win32API
{
    /// <summary>
    /// The printer driver's own settings dialog, over a DEVMODE in global memory.
    /// </summary>
    public static partial class Win32
    {
        /// <summary>
        /// Flags are ORed together, e.g. DM_IN_BUFFER | DM_IN_PROMPT | DM_OUT_BUFFER = 8 + 4 + 2 =
        /// 14.
        /// </summary>
        public const int DM_OUT_BUFFER = 2;
        public const int DM_IN_PROMPT = 4;
        public const int DM_PROMPT = DM_IN_PROMPT;
        public const int DM_IN_BUFFER = 8;

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int DocumentProperties(IntPtr hWnd, IntPtr hPrinter, string pDeviceName, IntPtr pDevModeOutput, IntPtr pDevModeInput, int fMode);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GlobalLock(IntPtr hMem);

        [DllImport("kernel32.dll")]
        public static extern bool GlobalUnlock(IntPtr hMem);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GlobalFree(IntPtr hMem);
    }
}
