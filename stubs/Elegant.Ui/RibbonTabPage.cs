// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
namespace Elegant.Ui
{
    /// <summary>
    /// A tab of the ribbon: its visible groups stand side by side in the order they were added; when
    /// they are wider than the page, a scroll bar along its foot moves them (the real ribbon collapses
    /// groups instead).
    /// </summary>
    public class RibbonTabPage : Panel
    {
        private readonly System.Windows.Forms.HScrollBar scroll = new System.Windows.Forms.HScrollBar();

        public RibbonTabPage()
        {
            scroll.Visible = false;
            scroll.ValueChanged += delegate { PerformLayout(); };
            Controls.Add(scroll);
        }

        protected override void OnLayout(System.Windows.Forms.LayoutEventArgs levent)
        {
            int x = 1 - (scroll.Visible ? scroll.Value : 0);
            // A hidden page's groups all read as hidden: it lays them all out, and again as it shows.
            foreach (System.Windows.Forms.Control group in Controls)
                if (group != scroll && (group.Visible || !Visible))
                {
                    group.Location = new System.Drawing.Point(x, group.Top);
                    x += group.Width;
                }
            int overflow = x + (scroll.Visible ? scroll.Value : 0) - Width;
            scroll.SetBounds(0, Height - 8, Width, 8);
            if ((overflow > 0) != scroll.Visible)
                scroll.Visible = overflow > 0;
            if (overflow > 0)
            {
                scroll.Maximum = overflow + Width / 4;
                scroll.LargeChange = Width / 4 + 1;
                scroll.SmallChange = 50;
            }
            base.OnLayout(levent);
        }

        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            PerformLayout();
        }
    }
}
