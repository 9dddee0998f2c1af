// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.ComponentModel;

namespace Elegant.Ui
{
    /// <summary>Tells whether a popup is about to open or close; Cancel keeps it as it is.</summary>
    public class IsPopupOpenChangingEventArgs : CancelEventArgs
    {
        public IsPopupOpenChangingEventArgs(bool newIsPopupOpenValue)
        {
            NewIsPopupOpenValue = newIsPopupOpenValue;
        }

        public bool NewIsPopupOpenValue { get; }
    }
}
