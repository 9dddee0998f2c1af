// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A progress bar painted as a filled share of its width.</summary>
    public class ProgressBar : Control
    {
        private int value, minimum, maximum = 100;

        public ProgressBar()
        {
            SetStyle(ControlStyles.Selectable, false);
        }

        public ProgressBarStyle Style { get; set; } = ProgressBarStyle.Blocks;
        public int MarqueeAnimationSpeed { get; set; } = 100;
        public int DesiredWidth { get; set; }

        public int Value
        {
            get { return value; }
            set
            {
                if (value < minimum || value > maximum)
                    throw new ArgumentOutOfRangeException(nameof(value));
                this.value = value;
                Invalidate();
            }
        }

        public int Minimum { get { return minimum; } set { minimum = value; Invalidate(); } }
        public int Maximum { get { return maximum; } set { maximum = value; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            int span = Math.Max(1, maximum - minimum);
            int w = Style == ProgressBarStyle.Marquee ? Width / 4 : (int)((long)(Width - 2) * (value - minimum) / span);
            // In this stub no timer repaints the bar and MarqueeAnimationSpeed is never read, so
            // the marquee block moves only when something else repaints, unlike the library's
            // animated marquee.
            int x = Style == ProgressBarStyle.Marquee ? (Environment.TickCount / 10) % Math.Max(1, Width) : 1;
            e.Graphics.FillRectangle(SystemBrushes.Highlight, x, 1, w, Height - 2);
            base.OnPaint(e);
        }
    }
}
