// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A button that stays pressed: a click toggles Pressed; in a radio group pressing one releases the others.</summary>
    public class ToggleButton : Button
    {
        private bool pressed;

        public event EventHandler PressedChanged;

        public string RadioGroupName { get; set; }

        public bool Pressed
        {
            get { return pressed; }
            set
            {
                if (pressed == value)
                    return;
                pressed = value;
                if (pressed && !string.IsNullOrEmpty(RadioGroupName))
                    RadioGroup.Release(this, RadioGroupName);
                Invalidate();
                OnPressedChanged(EventArgs.Empty);
            }
        }

        protected override bool IsDrawnPressed { get { return pressed; } }

        protected virtual void OnPressedChanged(EventArgs e)
        {
            PressedChanged?.Invoke(this, e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (string.IsNullOrEmpty(RadioGroupName))
                Pressed = !Pressed;
            else
                Pressed = true;
            base.OnClick(e);
        }
    }
}
