// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;

namespace Elegant.Ui
{
    /// <summary>Raised when a scroll bar's value changes.</summary>
    public class ScrollBarValueChangedEventArgs : EventArgs
    {
    }
}
