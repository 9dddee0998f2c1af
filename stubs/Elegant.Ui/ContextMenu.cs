// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A popup menu shown at the mouse or at a point.</summary>
    public class ContextMenu : PopupMenu
    {
        public ContextMenu()
        {
        }

        public ContextMenu(IContainer container) : base(container)
        {
        }

        /// <summary>Shows the menu at the mouse pointer.</summary>
        public new void Show()
        {
            PlacementOffset = new Size(Cursor.Position);
            ShowAt(null, PopupPlacementMode.Absolute);
        }

        public void Show(System.Windows.Forms.Control control, Point location)
        {
            PlacementOffset = new Size(control.PointToScreen(location));
            ShowAt(null, PopupPlacementMode.Absolute);
        }
    }
}
