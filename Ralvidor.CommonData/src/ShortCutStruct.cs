/*
 * Holds a keyboard shortcut as a key code plus shift, ctrl and alt flags. It can be built from raw
 * values, a Windows Forms key event or a Win32 virtual-key value, and it compares by value over
 * all four fields.
 */
using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A keyboard shortcut: virtual-key code and modifier states. A key code of zero or less means none.
    /// </summary>
    [Serializable]
    public struct ShortCutStruct : IEquatable<ShortCutStruct>
    {
        public int keyCode;
        public bool shift;
        public bool ctrl;
        public bool alt;

        public ShortCutStruct(int KeyCode, bool Shift, bool Control, bool Alt)
        {
            keyCode = KeyCode;
            shift = Shift;
            ctrl = Control;
            alt = Alt;
        }

        /// <summary>The key and modifiers of a key event; Keys.None gives an undefined shortcut.</summary>
        public ShortCutStruct(System.Windows.Forms.KeyEventArgs e)
            : this((int)e.KeyCode, e.Shift, e.Control, e.Alt)
        {
        }

        public ShortCutStruct(Ralvidor.Win32API.Win32.VK KeyCode, bool Shift, bool Control, bool Alt)
            : this((int)KeyCode, Shift, Control, Alt)
        {
        }

        /// <summary>
        /// A key code of 0, as Keys.None gives, or any negative code counts as no shortcut.
        /// </summary>
        public bool IsDefined()
        {
            return keyCode > 0;
        }

        public bool Equals(ShortCutStruct other)
        {
            return keyCode == other.keyCode && shift == other.shift && ctrl == other.ctrl && alt == other.alt;
        }

        public override bool Equals(object obj)
        {
            // Only a boxed ShortCutStruct can be equal; null or any other type gives false.
            return obj is ShortCutStruct && Equals((ShortCutStruct)obj);
        }

        public override int GetHashCode()
        {
            // Shifts the key code up three bits and puts shift, ctrl and alt in bits 0, 1 and 2,
            // so key 65 with ctrl hashes to 520 + 2 = 522.
            return (keyCode << 3) | (shift ? 1 : 0) | (ctrl ? 2 : 0) | (alt ? 4 : 0);
        }

        public static bool operator ==(ShortCutStruct a, ShortCutStruct b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(ShortCutStruct a, ShortCutStruct b)
        {
            return !a.Equals(b);
        }
    }
}
