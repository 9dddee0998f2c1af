using System.Drawing;
using System.Windows.Forms;

namespace TaldaNor.Module.Win.Editors
{
    /// <summary>
    /// A progress window for work of unknown length: a running bar and a Cancel button that the
    /// caller wires up.
    /// </summary>
    public class MarqueeProgressForm : Form
    {
        public readonly Button cancelButton = new Button { Text = "Cancel", Dock = DockStyle.Bottom };

        public MarqueeProgressForm()
        {
            Size = new Size(360, 110);
            Controls.Add(new ProgressBar { Dock = DockStyle.Top, Style = ProgressBarStyle.Marquee });
            Controls.Add(cancelButton);
        }
    }
}
