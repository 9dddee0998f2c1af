// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;

namespace Elegant.Ui
{
    /// <summary>Tells whether the user chose a gallery's new selected item.</summary>
    public class GallerySelectedItemChangedEventArgs : EventArgs
    {
        public GallerySelectedItemChangedEventArgs(bool causedByUser)
        {
            CausedByUser = causedByUser;
        }

        public bool CausedByUser { get; }
    }
}
