/*
 * Declares user32 functions through P/Invoke, which the module uses to find the application's main
 * window and its owning process, along with window message constants.
 */
using System;
using System.Runtime.InteropServices;

namespace Plugin.Synapse.Win
{
    public static class NativeMethods
    {
        public const int WM_QUIT = 0x0012;
        public const int WM_CLOSE = 0x0010;


        /// <summary>
        /// Custom message ids for the application's window; their handling lies in the receiving
        /// application.
        /// </summary>
        public const uint WM_USER_REQUEST_CLOSE = 0x43B;
        public const uint WM_USER_IS_DATABASE_MODE = 0x43C;
        

        [DllImport("User32.Dll")]
        public static extern bool PostMessage(IntPtr hWnd, uint msg, int wParam, int lParam);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.Dll")]
        public static extern int SendMessage(IntPtr hWnd, uint msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Returns the creating thread id and writes the owning process id, which the module passes
        /// to Process.GetProcessById.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern uint GetWindowThreadProcessId(IntPtr hwnd, out uint processId);
    }
}
