// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Globalization;

namespace Elegant.Ui
{
    /// <summary>A masked text box: holds a WinForms masked text box.</summary>
    public class MaskedTextBox : EditorHost
    {
        private readonly System.Windows.Forms.MaskedTextBox box = new System.Windows.Forms.MaskedTextBox();

        public MaskedTextBox()
        {
            box.TextChanged += (s, e) => { if (base.Text != box.Text) base.Text = box.Text; };
            Editor = box;
        }

        public override string Text
        {
            get { return box.Text; }
            set { box.Text = value; base.Text = value; }
        }

        public string Mask { get { return box.Mask; } set { box.Mask = value; } }
        public char PromptChar { get { return box.PromptChar; } set { box.PromptChar = value; } }
        public bool ResetOnSpace { get { return box.ResetOnSpace; } set { box.ResetOnSpace = value; } }
        public bool SkipLiterals { get { return box.SkipLiterals; } set { box.SkipLiterals = value; } }
        public CultureInfo Culture { get { return box.Culture; } set { box.Culture = value; } }
    }
}
