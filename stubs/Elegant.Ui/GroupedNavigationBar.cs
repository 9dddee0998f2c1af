// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A navigation bar: its groups stacked top to bottom, each group's content below its header while expanded.</summary>
    public class GroupedNavigationBar : Control
    {
        public event EventHandler<NavigationBarGroupEventArgs> GroupExpansionChanged;

        public GroupedNavigationBar()
        {
            Groups = new PageCollection<NavigationBarGroup>(this);
        }

        public PageCollection<NavigationBarGroup> Groups { get; }
        public Font CaptionFont { get; set; }
        public bool CaptionVisible { get; set; }
        public bool CloseButtonVisible { get; set; }
        public Font GroupHeaderFont { get; set; }
        public bool HideOnCloseButtonClick { get; set; }
        public Padding ItemPadding { get; set; }
        public NavigationBarCaptionMinimizeButtonDirection MinimizeButtonDirection { get; set; }
        public bool MinimizeButtonVisible { get; set; }
        public int VisibleOutlookGroupHeadersCount { get; set; }
        public bool AddOrRemoveButtonsItemVisible { get; set; }

        internal void OnGroupExpansionChanged(NavigationBarGroup group)
        {
            PerformLayout();
            GroupExpansionChanged?.Invoke(this, new NavigationBarGroupEventArgs(group));
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            int y = 0, header = (GroupHeaderFont ?? Font).Height + 8;
            foreach (NavigationBarGroup g in Groups)
            {
                System.Windows.Forms.Control c = g.ContentControl;
                if (c != null && c.Parent != this)
                    Controls.Add(c);
                // The bar places a group's content below its header: a content docked to fill
                // fills its group's room, not the bar.
                if (c != null)
                    c.Dock = DockStyle.None;
                if (c != null)
                    c.Visible = g.Visible && g.Expanded;
                if (!g.Visible)
                    continue;
                g.SetBounds(0, y, Width, header);
                y += header;
                if (c == null)
                    continue;
                if (g.Expanded)
                {
                    c.SetBounds(0, y, Width, c.Height);
                    y += c.Height;
                }
            }
            base.OnLayout(levent);
        }
    }
}
