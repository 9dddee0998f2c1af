// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>Base of every control: a plain WinForms control with the ribbon library's common properties.</summary>
    public class Control : System.Windows.Forms.Control, ISupportInitialize
    {
        private ScreenTipData screenTip = new ScreenTipData();
        private bool useVisualThemeForForeground = true;

        public Control()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>The Elegant control that last took the focus.</summary>
        public static Control FocusedControl { get; private set; }

        public string Id { get; set; }
        public string KeyTip { get; set; }
        public string DescriptionText { get; set; }
        public bool UseMnemonic { get; set; } = true;
        public bool UseVisualThemeForBackground { get; set; } = true;
        /// <summary>Whether the theme gives the text colour: its own ForeColor stands aside, the container's shows, as if none were set.</summary>
        public bool UseVisualThemeForForeground
        {
            get { return useVisualThemeForForeground; }
            set { useVisualThemeForForeground = value; Invalidate(true); }
        }

        public override Color ForeColor
        {
            get { return !UseVisualThemeForForeground ? base.ForeColor : Parent != null ? Parent.ForeColor : DefaultForeColor; }
            set { base.ForeColor = value; }
        }

        public InformativenessLevelName InformativenessMinimumLevel { get; set; }
        public InformativenessLevelName InformativenessMaximumLevel { get; set; }
        public InformativenessLevelName InformativenessFixedLevel { get; set; }
        public List<string> InformativenessExcludedLevels { get; } = new List<string>();

        public ScreenTipData ScreenTip
        {
            get { return screenTip; }
            set { screenTip = value ?? new ScreenTipData(); }
        }

        /// <summary>The informativeness kind this control is laid out with, at its current level.</summary>
        public virtual ControlInformativeness Informativeness
        {
            get { return new ControlInformativeness(InformativenessLevel); }
        }

        /// <summary>The current level: the fixed level when one is set, else the minimum level, as the enum value the string names.</summary>
        public object InformativenessLevel
        {
            get { return ParseLevel(InformativenessFixedLevel) ?? ParseLevel(InformativenessMinimumLevel) ?? 0; }
        }

        protected bool Hovered { get; private set; }

        public new void SetStyle(ControlStyles flag, bool value)
        {
            base.SetStyle(flag, value);
        }

        protected void SetStyleEx(ControlStylesEx flag, bool value)
        {
            // Only the bits that fit in ControlStyles are passed on, so in this stub the library's
            // extended styles have no effect at all, where the library applies them.
            ControlStyles styles = (ControlStyles)((int)flag & 0xFFFFFF);
            if (styles != 0)
                base.SetStyle(styles, value);
        }

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }

        protected virtual void OnThemeChanged(ThemeChangedEventArgs e)
        {
        }

        protected override void OnGotFocus(EventArgs e)
        {
            FocusedControl = this;
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            if (FocusedControl == this)
                FocusedControl = null;
            base.OnLostFocus(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            Hovered = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            Hovered = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            if (!string.IsNullOrEmpty(screenTip.Text))
                ScreenTipData.Show(this, screenTip.Text);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            Invalidate();
            base.OnTextChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            OnPaintForeground(e);
            OnPaintChildren(e);
        }

        protected virtual void OnPaintForeground(PaintEventArgs e)
        {
        }

        protected virtual void OnPaintChildren(PaintEventArgs e)
        {
        }

        /// <summary>Text shown to the user: the library marks the mnemonic with an underscore.</summary>
        protected string DisplayText
        {
            get { return UseMnemonic && Text != null && Text.StartsWith("_") ? Text.Substring(1) : Text; }
        }

        private static object ParseLevel(InformativenessLevelName name)
        {
            string level = name;
            if (string.IsNullOrEmpty(level))
                return null;
            int colon = level.IndexOf(':');
            if (colon < 0)
                return null;
            Type t = typeof(Control).Assembly.GetType(level.Substring(0, colon));
            if (t == null || !t.IsEnum || !Enum.IsDefined(t, level.Substring(colon + 1)))
                return null;
            return Enum.Parse(t, level.Substring(colon + 1));
        }
    }
}
