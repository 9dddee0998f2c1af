// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;

namespace Elegant.Ui
{
    /// <summary>Raised when the skins change.</summary>
    public class ThemeChangedEventArgs : EventArgs
    {
    }
}
