// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
namespace Elegant.Ui
{
    /// <summary>A tab of the ribbon: its visible groups stand side by side in the order they were added.</summary>
    public class RibbonTabPage : Panel
    {
        protected override void OnLayout(System.Windows.Forms.LayoutEventArgs levent)
        {
            int x = 1;
            foreach (System.Windows.Forms.Control group in Controls)
                if (group.Visible)
                {
                    group.Location = new System.Drawing.Point(x, group.Top);
                    x += group.Width;
                }
            base.OnLayout(levent);
        }
    }
}
