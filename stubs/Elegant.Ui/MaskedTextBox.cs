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
            box.TextChanged += (s, e) => { if (base.Text != Text) base.Text = Text; };
            Editor = box;
        }

        /// <summary>
        /// What was typed and the mask's literals, without its prompts (Mono's box gives its display
        /// text, prompts and all, while it updates it).
        /// </summary>
        public override string Text
        {
            get
            {
                System.ComponentModel.MaskedTextProvider provider = box.MaskedTextProvider;
                return (provider == null) ? box.Text : provider.ToString(false, true);
            }
            set { box.Text = value; base.Text = value; }
        }

        public string Mask { get { return box.Mask; } set { box.Mask = value; } }
        public char PromptChar { get { return box.PromptChar; } set { box.PromptChar = value; } }
        public bool ResetOnSpace { get { return box.ResetOnSpace; } set { box.ResetOnSpace = value; } }
        public bool SkipLiterals { get { return box.SkipLiterals; } set { box.SkipLiterals = value; } }
        public CultureInfo Culture { get { return box.Culture; } set { box.Culture = value; } }
    }
}
