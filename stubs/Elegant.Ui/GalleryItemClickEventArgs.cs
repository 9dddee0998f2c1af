// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;

namespace Elegant.Ui
{
    /// <summary>Tells the gallery item clicked.</summary>
    public class GalleryItemClickEventArgs : EventArgs
    {
        public GalleryItemClickEventArgs(object item)
        {
            Item = item;
        }

        public object Item { get; }
    }
}
