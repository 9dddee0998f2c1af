// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>
    /// A group of a ribbon tab: holds its controls where they are placed, its caption drawn below them.
    /// Controls placed with no height (the designer left their size to the ribbon) are laid out here,
    /// with the group's separators: top to bottom, three rows a column, a separator in a column of its
    /// own; the group widens to hold them.
    /// </summary>
    public class RibbonGroup : Panel
    {
        private readonly HashSet<System.Windows.Forms.Control> flowBreaks = new HashSet<System.Windows.Forms.Control>();
        private readonly HashSet<System.Windows.Forms.Control> verticallyDistributed = new HashSet<System.Windows.Forms.Control>();
        private readonly HashSet<System.Windows.Forms.Control> unsized = new HashSet<System.Windows.Forms.Control>();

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

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.TextChanged += delegate { if (unsized.Contains(e.Control)) PerformLayout(); };
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            unsized.UnionWith(Controls.Cast<System.Windows.Forms.Control>().Where(c => c.Height == 0));
            if (unsized.Count == 0)
                return;
            int rowHeight = (Height - Font.Height - 4) / 3, x = 4, y = 2, column = 0;
            foreach (System.Windows.Forms.Control control in Controls)
            {
                bool separator = control is Separator;
                if (!unsized.Contains(control) && !separator || !control.Visible && Visible)
                    continue;
                if (separator || y + rowHeight > Height - Font.Height - 2)
                {
                    x += column > 0 ? column + 2 : 0;
                    y = 2;
                    column = 0;
                }
                if (separator)
                {
                    control.SetBounds(x, y + 4, 3, 3 * rowHeight - 8);
                    x += 5;
                    continue;
                }
                int width = System.Math.Max(control.Width, TextRenderer.MeasureText(control.Text, control.Font).Width + 24);
                control.SetBounds(x, y, width, rowHeight);
                column = System.Math.Max(column, width);
                y += rowHeight;
            }
            Width = System.Math.Max(Width, x + column + 4);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int h = Font.Height + 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, Width - 1, 2, Width - 1, Height - 2);
            TextRenderer.DrawText(e.Graphics, DisplayText, Font, new Rectangle(0, Height - h, Width, h), SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
