// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A group of a ribbon tab: holds its controls where they are placed, its caption drawn below them.</summary>
    public class RibbonGroup : Panel
    {
        private readonly HashSet<System.Windows.Forms.Control> flowBreaks = new HashSet<System.Windows.Forms.Control>();
        private readonly HashSet<System.Windows.Forms.Control> verticallyDistributed = new HashSet<System.Windows.Forms.Control>();

        public bool DialogLauncherButtonEnabled { get; set; } = true;
        public bool DialogLauncherButtonVisible { get; set; } = true;
        public int CollapseIndex { get; set; }

        public void SetFlowBreak(System.Windows.Forms.Control control, bool value)
        {
            if (value) flowBreaks.Add(control); else flowBreaks.Remove(control);
        }

        public void SetVerticallyDistributed(System.Windows.Forms.Control control, bool value)
        {
            if (value) verticallyDistributed.Add(control); else verticallyDistributed.Remove(control);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int h = Font.Height + 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, Width - 1, 2, Width - 1, Height - 2);
            TextRenderer.DrawText(e.Graphics, DisplayText, Font, new Rectangle(0, Height - h, Width, h), SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
