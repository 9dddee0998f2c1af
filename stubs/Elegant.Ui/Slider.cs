// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A slider: a thumb moved by the mouse or the arrow keys between Minimum and Maximum.</summary>
    public class Slider : Control
    {
        private int value, minimum, maximum = 10;

        public event SliderValueChangedEventHandler ValueChanged;

        public Slider()
        {
            SetStyle(ControlStyles.Selectable, true);
            Size = new Size(100, 22);
        }

        public int SmallChange { get; set; } = 1;
        public int LargeChange { get; set; } = 5;
        public int TickFrequency { get; set; } = 1;
        /// <summary>
        /// TickStyle is only stored in this stub, and OnPaint draws no tick marks for any value.
        /// Elegant.Ui's slider draws its ticks where TickStyle places them.
        /// </summary>
        public TickStyle TickStyle { get; set; }
        public Orientation Orientation { get; set; }
        public SliderStyle Style { get; set; }
        public bool IsSnapToTickEnabled { get; set; }
        /// <summary>
        /// These three ScreenTipData have no owner control, so setting their Text shows nothing in
        /// this stub. In Elegant.Ui, they appear as screen tips when the mouse rests on the
        /// slider's buttons or thumb.
        /// </summary>
        public ScreenTipData NextButtonScreenTipData { get; } = new ScreenTipData();
        public ScreenTipData PreviousButtonScreenTipData { get; } = new ScreenTipData();
        public ScreenTipData ThumbScreenTipData { get; } = new ScreenTipData();

        public int Value
        {
            get { return value; }
            set
            {
                int v = Math.Max(minimum, Math.Min(maximum, value));
                if (v == this.value)
                    return;
                this.value = v;
                Invalidate();
                ValueChanged?.Invoke(this, new SliderValueChangedEventArgs());
            }
        }

        public int Minimum { get { return minimum; } set { minimum = value; if (this.value < value) Value = value; Invalidate(); } }
        public int Maximum { get { return maximum; } set { maximum = value; if (this.value > value) Value = value; Invalidate(); } }

        public void SetRange(int min, int max)
        {
            minimum = min;
            maximum = Math.Max(min, max);
            Value = value;
            Invalidate();
        }

        private bool Vertical { get { return Orientation == Orientation.Vertical; } }

        private int ValueAt(Point p)
        {
            int len = Math.Max(1, (Vertical ? Height : Width) - 8);
            int pos = Vertical ? Height - 4 - p.Y : p.X - 4;
            int v = minimum + (int)Math.Round((double)pos * (maximum - minimum) / len);
            if (IsSnapToTickEnabled && TickFrequency > 0)
                v = minimum + (v - minimum + TickFrequency / 2) / TickFrequency * TickFrequency;
            return v;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (e.Button == MouseButtons.Left)
                Value = ValueAt(e.Location);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left)
                Value = ValueAt(e.Location);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Left || keyData == Keys.Right || keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Down) Value -= SmallChange;
            else if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Up) Value += SmallChange;
            else if (e.KeyCode == Keys.PageDown) Value -= LargeChange;
            else if (e.KeyCode == Keys.PageUp) Value += LargeChange;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int span = Math.Max(1, maximum - minimum);
            if (Vertical)
            {
                int y = Height - 4 - (Height - 8) * (value - minimum) / span;
                e.Graphics.DrawLine(SystemPens.ControlDark, Width / 2, 4, Width / 2, Height - 4);
                e.Graphics.FillRectangle(SystemBrushes.ControlDarkDark, 2, y - 3, Width - 4, 6);
            }
            else
            {
                int x = 4 + (Width - 8) * (value - minimum) / span;
                e.Graphics.DrawLine(SystemPens.ControlDark, 4, Height / 2, Width - 4, Height / 2);
                e.Graphics.FillRectangle(SystemBrushes.ControlDarkDark, x - 3, 2, 6, Height - 4);
            }
            base.OnPaint(e);
        }
    }
}
