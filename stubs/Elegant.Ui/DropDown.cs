// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A button that opens its popup below itself when clicked.</summary>
    public class DropDown : ButtonBase
    {
        public event EventHandler<IsPopupOpenChangingEventArgs> IsPopupOpenChanging;

        public Popup Popup { get; set; }
        public PopupPlacementMode PopupPlacementMode { get; set; } = PopupPlacementMode.Bottom;
        public bool TogglePopupByClickWhenOpen { get; set; } = true;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (Popup == null)
                return;
            bool open = !Popup.Visible;
            if (!open && !TogglePopupByClickWhenOpen)
                return;
            IsPopupOpenChangingEventArgs args = new IsPopupOpenChangingEventArgs(open);
            IsPopupOpenChanging?.Invoke(this, args);
            if (args.Cancel)
                return;
            if (open)
                Popup.ShowAt(this, PopupPlacementMode);
            else
                Popup.Hide();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x = Width - 10, y = Height / 2 - 1;
            e.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x, y), new Point(x + 6, y), new Point(x + 3, y + 3) });
        }
    }
}
