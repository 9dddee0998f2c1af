// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A button with a drop-down part: the button part raises ButtonClick (and Click), the arrow part opens Popup.</summary>
    public class SplitButton : Button
    {
        private const int ArrowWidth = 12;

        public event EventHandler ButtonClick;

        public SplitButton()
        {
            Button = new Button();
            DropDown = new DropDown();
        }

        public Popup Popup { get; set; }

        /// <summary>The button part.</summary>
        protected Button Button { get; private set; }

        /// <summary>The drop-down part.</summary>
        protected DropDown DropDown { get; private set; }

        public new virtual void Focus()
        {
            base.Focus();
        }

        /// <summary>The state the control is drawn in (a SplitButtonState value).</summary>
        protected int DetermineState()
        {
            Point p = PointToClient(Cursor.Position);
            if (!Hovered)
                return (int)SplitButtonState.Normal;
            return (int)(p.X >= Width - ArrowWidth ? SplitButtonState.SplitMouseOverOn : SplitButtonState.SplitMouseOverOff);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (Button == null)
                return;
            Button.Size = new Size(Math.Max(0, Width - ArrowWidth), Height);
            DropDown.Bounds = new Rectangle(Width - ArrowWidth, 0, ArrowWidth, Height);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left && e.X >= Width - ArrowWidth && Popup != null)
                Popup.ShowAt(this, PopupPlacementMode.Bottom);
        }

        protected override void OnClick(EventArgs e)
        {
            Point p = PointToClient(Cursor.Position);
            if (p.X >= Width - ArrowWidth && Popup != null && ClientRectangle.Contains(p))
                return;
            ButtonClick?.Invoke(this, e);
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x = Width - ArrowWidth + 3, y = Height / 2 - 1;
            e.Graphics.DrawLine(SystemPens.ControlDark, Width - ArrowWidth, 2, Width - ArrowWidth, Height - 3);
            e.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x, y), new Point(x + 6, y), new Point(x + 3, y + 3) });
        }
    }
}
