/*
 * Message numbers for key and wheel input, a virtual-key code table and modifier-state reads. The
 * three properties sample modifiers through Windows Forms, not through the GetAsyncKeyState
 * import.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Ralvidor.Win32API
{
    /// <summary>
    /// Keyboard: the virtual-key codes, and the keyboard state at this moment, not at the message
    /// being handled.
    /// </summary>
    public static partial class Win32
    {
        /// <summary>
        /// The SYS pair arrives instead of WM_KEYDOWN and WM_KEYUP while Alt is held, and for F10.
        /// </summary>
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_KEYUP = 0x0101;
        public const int WM_SYSKEYDOWN = 0x0104;
        public const int WM_SYSKEYUP = 0x0105;
        /// <summary>
        /// The wheel distance sits in the high word of wParam, in multiples of 120 per notch.
        /// </summary>
        public const int WM_MOUSEWHEEL = 0x020A;

        /// <summary>Virtual-key codes.</summary>
        public enum VK
        {
            /// <summary>
            /// Values match the Windows virtual-key codes, so a member cast to int can go to
            /// GetAsyncKeyState or be compared with a key message's wParam.
            /// </summary>
            VK_BACK = 0x08,
            VK_TAB = 0x09,
            VK_RETURN = 0x0D,
            VK_SHIFT = 0x10,
            VK_CONTROL = 0x11,
            VK_MENU = 0x12,
            VK_ESCAPE = 0x1B,
            VK_SPACE = 0x20,
            VK_PRIOR = 0x21,
            VK_NEXT = 0x22,
            VK_END = 0x23,
            VK_HOME = 0x24,
            VK_LEFT = 0x25,
            VK_UP = 0x26,
            VK_RIGHT = 0x27,
            VK_DOWN = 0x28,
            VK_INSERT = 0x2D,
            VK_DELETE = 0x2E,
            /// <summary>
            /// Digits and letters equal their uppercase ASCII codes, e.g. VK_A = 0x41 = 'A', so
            /// (VK)'Q' gives VK_Q.
            /// </summary>
            VK_0 = 0x30,
            VK_1 = 0x31,
            VK_2 = 0x32,
            VK_3 = 0x33,
            VK_4 = 0x34,
            VK_5 = 0x35,
            VK_6 = 0x36,
            VK_7 = 0x37,
            VK_8 = 0x38,
            VK_9 = 0x39,
            VK_A = 0x41,
            VK_B = 0x42,
            VK_C = 0x43,
            VK_D = 0x44,
            VK_E = 0x45,
            VK_F = 0x46,
            VK_G = 0x47,
            VK_H = 0x48,
            VK_I = 0x49,
            VK_J = 0x4A,
            VK_K = 0x4B,
            VK_L = 0x4C,
            VK_M = 0x4D,
            VK_N = 0x4E,
            VK_O = 0x4F,
            VK_P = 0x50,
            VK_Q = 0x51,
            VK_R = 0x52,
            VK_S = 0x53,
            VK_T = 0x54,
            VK_U = 0x55,
            VK_V = 0x56,
            VK_W = 0x57,
            VK_X = 0x58,
            VK_Y = 0x59,
            VK_Z = 0x5A,
            /// <summary>
            /// Numpad and F keys are contiguous: VK_NUMPAD5 = 0x60 + 5, and VK_F12 = 0x70 + 11 =
            /// 0x7B.
            /// </summary>
            VK_NUMPAD0 = 0x60,
            VK_NUMPAD1 = 0x61,
            VK_NUMPAD2 = 0x62,
            VK_NUMPAD3 = 0x63,
            VK_NUMPAD4 = 0x64,
            VK_NUMPAD5 = 0x65,
            VK_NUMPAD6 = 0x66,
            VK_NUMPAD7 = 0x67,
            VK_NUMPAD8 = 0x68,
            VK_NUMPAD9 = 0x69,
            VK_MULTIPLY = 0x6A,
            VK_ADD = 0x6B,
            VK_SEPARATOR = 0x6C,
            VK_SUBTRACT = 0x6D,
            VK_DECIMAL = 0x6E,
            VK_DIVIDE = 0x6F,
            VK_F1 = 0x70,
            VK_F2 = 0x71,
            VK_F3 = 0x72,
            VK_F4 = 0x73,
            VK_F5 = 0x74,
            VK_F6 = 0x75,
            VK_F7 = 0x76,
            VK_F8 = 0x77,
            VK_F9 = 0x78,
            VK_F10 = 0x79,
            VK_F11 = 0x7A,
            VK_F12 = 0x7B,
            VK_F13 = 0x7C,
            VK_F14 = 0x7D,
            VK_F15 = 0x7E,
            VK_F16 = 0x7F,
            VK_F17 = 0x80,
            VK_F18 = 0x81,
            VK_F19 = 0x82,
            VK_F20 = 0x83,
            VK_F21 = 0x84,
            VK_F22 = 0x85,
            VK_F23 = 0x86,
            VK_F24 = 0x87,
            /// <summary>
            /// Most OEM codes depend on the keyboard layout; PLUS, COMMA, MINUS and PERIOD do not.
            /// </summary>
            VK_OEM_1 = 0xBA,
            VK_OEM_PLUS = 0xBB,
            VK_OEM_COMMA = 0xBC,
            VK_OEM_MINUS = 0xBD,
            VK_OEM_PERIOD = 0xBE,
            VK_OEM_2 = 0xBF,
            VK_OEM_3 = 0xC0,
            VK_OEM_4 = 0xDB,
            VK_OEM_5 = 0xDC,
            VK_OEM_6 = 0xDD,
            VK_OEM_7 = 0xDE,
            // Short names.
            F12 = VK_F12,
            /// <summary>
            /// These aliases share values with VK_ members, so converting such a value to text may
            /// give either name.
            /// </summary>
            L = VK_L,
            W = VK_W,
        }

        /// <summary>
        /// A negative result means the key is down at the call; the low bit is not a dependable
        /// pressed-since-last-call flag.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern short GetAsyncKeyState(int vKey);

        /// <summary>
        /// Each property tests one flag, so several can be true together, e.g. Ctrl+Shift makes
        /// both Shift and Control true.
        /// </summary>
        public static bool AsyncShiftPressed { get { return (Control.ModifierKeys & Keys.Shift) != 0; } }

        public static bool AsyncControlPressed { get { return (Control.ModifierKeys & Keys.Control) != 0; } }

        public static bool AsyncAltPressed { get { return (Control.ModifierKeys & Keys.Alt) != 0; } }
    }
}
