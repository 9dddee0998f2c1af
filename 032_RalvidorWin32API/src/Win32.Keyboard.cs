using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Ralvidor.Win32API
{
    /// <summary>
    /// Keyboard state at this moment, not at the message being handled.
    /// </summary>
    public static partial class Win32
    {
        [DllImport("user32.dll")]
        public static extern short GetAsyncKeyState(int vKey);

        public static bool AsyncShiftPressed { get { return (Control.ModifierKeys & Keys.Shift) != 0; } }

        public static bool AsyncControlPressed { get { return (Control.ModifierKeys & Keys.Control) != 0; } }

        public static bool AsyncAltPressed { get { return (Control.ModifierKeys & Keys.Alt) != 0; } }
    }
}
