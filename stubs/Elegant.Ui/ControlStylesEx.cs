// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;

namespace Elegant.Ui
{
    /// <summary>Control styles; the values a WinForms control style also has carry its number.</summary>
    [Flags]
    public enum ControlStylesEx
    {
        ResizeRedraw = 0x10,
        UserMouse = 0x400,
        AllPaintingInWmPaint = 0x2000,
        OptimizedDoubleBuffer = 0x20000,
        UserKeyboard = 0x1000000
    }
}
