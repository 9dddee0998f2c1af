// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A check box: a click toggles Checked (through Indeterminate when ThreeState).</summary>
    public class CheckBox : ButtonBase
    {
        private CheckState state;

        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;

        public CheckBox()
        {
            TextAlign = ContentAlignment.MiddleLeft;
        }

        public bool ThreeState { get; set; }
        public bool UserInteractionEnabled { get; set; } = true;

        public bool Checked
        {
            get { return state != CheckState.Unchecked; }
            set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }

        public CheckState CheckState
        {
            get { return state; }
            set
            {
                if (state == value)
                    return;
                bool wasChecked = Checked;
                state = value;
                Invalidate();
                if (wasChecked != Checked)
                    CheckedChanged?.Invoke(this, EventArgs.Empty);
                CheckStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            if (UserInteractionEnabled)
            {
                if (ThreeState)
                    CheckState = state == CheckState.Unchecked ? CheckState.Checked : state == CheckState.Checked ? CheckState.Indeterminate : CheckState.Unchecked;
                else
                    Checked = !Checked;
            }
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int d = Math.Min(13, Height);
            Rectangle box = new Rectangle(0, (Height - d) / 2, d, d);
            ControlPaint.DrawCheckBox(e.Graphics, box, state == CheckState.Checked ? ButtonState.Checked : state == CheckState.Indeterminate ? ButtonState.Checked | ButtonState.Inactive : ButtonState.Normal);
            PaintContent(e.Graphics, Rectangle.FromLTRB(d + 3, 0, Width, Height));
        }
    }
}
