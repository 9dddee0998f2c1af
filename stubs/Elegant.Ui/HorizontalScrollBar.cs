// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A horizontal scroll bar: holds a WinForms one and reports its value changes.</summary>
    public class HorizontalScrollBar : Control
    {
        /// <summary>
        /// Wraps a docked WinForms HScrollBar, passing value and range through and raising
        /// ValueChanged on each of its value changes.
        /// </summary>
        private readonly HScrollBar bar = new HScrollBar { Dock = DockStyle.Fill };

        public event EventHandler<ScrollBarValueChangedEventArgs> ValueChanged;

        public HorizontalScrollBar()
        {
            bar.ValueChanged += (s, e) => ValueChanged?.Invoke(this, new ScrollBarValueChangedEventArgs());
            Controls.Add(bar);
            Height = SystemInformation.HorizontalScrollBarHeight;
        }

        public int Value { get { return bar.Value; } set { bar.Value = value; } }
        public int Minimum { get { return bar.Minimum; } set { bar.Minimum = value; } }
        public int Maximum { get { return bar.Maximum; } set { bar.Maximum = value; } }
        public int SmallChange { get { return bar.SmallChange; } set { bar.SmallChange = value; } }
        public int LargeChange { get { return bar.LargeChange; } set { bar.LargeChange = value; } }
    }
}
