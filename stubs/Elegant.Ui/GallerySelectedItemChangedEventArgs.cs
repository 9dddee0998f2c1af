// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;

namespace Elegant.Ui
{
    /// <summary>Tells a gallery's new selected item and whether the user chose it.</summary>
    public class GallerySelectedItemChangedEventArgs : EventArgs
    {
        public GallerySelectedItemChangedEventArgs(object newSelectedItem, bool causedByUser)
        {
            NewSelectedItem = newSelectedItem;
            CausedByUser = causedByUser;
        }

        public object NewSelectedItem { get; }
        public bool CausedByUser { get; }
    }
}
