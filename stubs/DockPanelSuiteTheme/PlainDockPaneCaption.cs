// Stand-in for a DockPanelSuite theme package (none is served): plain system colours, no images.
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelSuiteTheme
{
    /// <summary>The caption of a tool window pane: its text and a close box that closes the active content.</summary>
    internal class PlainDockPaneCaption : DockPaneCaptionBase
    {
        public PlainDockPaneCaption(DockPane pane) : base(pane)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Font = SystemFonts.MenuFont;
        }

        protected override int MeasureHeight()
        {
            return Font.Height + 6;
        }

        /// <summary>
        /// The caption offers only this close box. DockPanelSuite's own themed captions also have
        /// auto-hide and options buttons.
        /// </summary>
        private Rectangle CloseBox
        {
            get { return new Rectangle(Width - Height, 0, Height, Height); }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left && CloseBox.Contains(e.Location) && DockPane.ActiveContent != null && DockPane.ActiveContent.DockHandler.CloseButton)
                DockPane.CloseActiveContent();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            bool active = DockPane.IsActivated;
            e.Graphics.Clear(active ? SystemColors.ActiveCaption : SystemColors.InactiveCaption);
            Color text = active ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
            TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, new Rectangle(2, 0, Width - Height - 2, Height), text, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            if (DockPane.ActiveContent != null && DockPane.ActiveContent.DockHandler.CloseButtonVisible)
                TextRenderer.DrawText(e.Graphics, "x", Font, CloseBox, text, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
