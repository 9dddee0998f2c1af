// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;

namespace Elegant.Ui
{
    /// <summary>Raised when a slider's value changes.</summary>
    public class SliderValueChangedEventArgs : EventArgs
    {
    }
}
