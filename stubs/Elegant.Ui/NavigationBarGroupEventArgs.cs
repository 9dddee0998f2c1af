// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;

namespace Elegant.Ui
{
    /// <summary>Tells the navigation bar group concerned.</summary>
    public class NavigationBarGroupEventArgs : EventArgs
    {
        public NavigationBarGroupEventArgs(NavigationBarGroup group)
        {
            Group = group;
        }

        public NavigationBarGroup Group { get; }
    }
}
