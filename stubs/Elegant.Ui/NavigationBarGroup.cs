// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A group of a navigation bar: a title and the content control shown while expanded.</summary>
    public class NavigationBarGroup : Control
    {
        private System.Windows.Forms.Control content;
        private bool expanded = true;
        private bool shown = true;

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public System.Windows.Forms.Control ContentControl
        {
            get { return content; }
            set
            {
                content = value;
                if (Parent != null)
                    Parent.PerformLayout();
            }
        }

        /// <summary>Whether the group shows in its bar: a hidden one's header and content take no room.</summary>
        public new bool Visible
        {
            get { return shown; }
            set
            {
                shown = value;
                base.Visible = value;
                if (Parent != null)
                    Parent.PerformLayout();
            }
        }

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (expanded == value)
                    return;
                expanded = value;
                GroupedNavigationBar bar = Parent as GroupedNavigationBar;
                if (bar != null)
                    bar.OnGroupExpansionChanged(this);
            }
        }

        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
            Expanded = !Expanded;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.FillRectangle(System.Drawing.SystemBrushes.ControlLight, ClientRectangle);
            TextRenderer.DrawText(e.Graphics, (expanded ? "\u25BE " : "\u25B8 ") + Title, Font, ClientRectangle, ForeColor, TextFormatFlags.VerticalCenter);
            base.OnPaint(e);
        }
    }
}
