// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A radio button: a click checks it and unchecks the others of its group (its parent's, or the named group's).</summary>
    public class RadioButton : ButtonBase
    {
        private bool isChecked;

        public event EventHandler CheckedChanged;

        public RadioButton()
        {
            TextAlign = ContentAlignment.MiddleLeft;
        }

        public string RadioGroupName { get; set; }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                if (isChecked)
                    RadioGroup.Release(this, RadioGroupName);
                Invalidate();
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            Checked = true;
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int d = Math.Min(13, Height);
            Rectangle box = new Rectangle(0, (Height - d) / 2, d, d);
            ControlPaint.DrawRadioButton(e.Graphics, box, isChecked ? ButtonState.Checked : ButtonState.Normal);
            PaintContent(e.Graphics, Rectangle.FromLTRB(d + 3, 0, Width, Height));
        }
    }
}
