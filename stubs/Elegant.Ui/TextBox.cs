// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A text box: holds a WinForms text box and passes its text and keys on.</summary>
    public class TextBox : EditorHost
    {
        private readonly System.Windows.Forms.TextBox box = new System.Windows.Forms.TextBox();

        public TextBox()
        {
            box.TextChanged += (s, e) => { if (base.Text != box.Text) base.Text = box.Text; };
            Editor = box;
        }

        public override string Text
        {
            get { return box.Text; }
            set { box.Text = value; base.Text = value; }
        }

        public bool AcceptsReturn { get { return box.AcceptsReturn; } set { box.AcceptsReturn = value; } }
        public bool AcceptsTab { get { return box.AcceptsTab; } set { box.AcceptsTab = value; } }
        public int MaxLength { get { return box.MaxLength; } set { box.MaxLength = value; } }
        public bool Multiline { get { return box.Multiline; } set { box.Multiline = value; PerformLayout(); } }
        public char PasswordChar { get { return box.PasswordChar; } set { box.PasswordChar = value; } }
        public bool ReadOnly { get { return box.ReadOnly; } set { box.ReadOnly = value; } }
        public ScrollBars ScrollBars { get { return box.ScrollBars; } set { box.ScrollBars = value; } }
        public bool UseSystemPasswordChar { get { return box.UseSystemPasswordChar; } set { box.UseSystemPasswordChar = value; } }
        public bool WordWrap { get { return box.WordWrap; } set { box.WordWrap = value; } }

        public void Copy() { box.Copy(); }
        public void DeselectAll() { box.DeselectAll(); }
        public void SelectAll() { box.SelectAll(); }
    }
}
