// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A mouse event seen before the control under the mouse (Target) handles it; Handled stops it.</summary>
    public class PreviewMouseEventArgs : System.EventArgs
    {
        public PreviewMouseEventArgs(System.Windows.Forms.Control target, MouseEventArgs e)
        {
            Target = target;
            Button = e.Button;
            Clicks = e.Clicks;
            TargetLocation = e.Location;
        }

        public System.Windows.Forms.Control Target { get; }
        public MouseButtons Button { get; }
        public int Clicks { get; }
        public Point TargetLocation { get; }
        public bool Handled { get; set; }
    }
}
