using System;
using System.Runtime.InteropServices;

namespace Plugin.EEGStudio.Win
{
    /// <summary>
    /// Win32 calls used to find, ask and close the running EEGStudio windows, and the global atoms
    /// that carry file names to them.
    /// </summary>
    public static class NativeMethods
    {
        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, uint msg, int wParam, int lParam);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, uint msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern uint GetWindowThreadProcessId(IntPtr hwnd, out uint processId);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern ushort GlobalAddAtom(string lpString);

        [DllImport("kernel32.dll")]
        public static extern ushort GlobalDeleteAtom(int nAtom);
    }
}
