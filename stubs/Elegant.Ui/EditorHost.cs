// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>Base of the controls that hold a WinForms editor at their right side (a label text may stand left of it).</summary>
    public abstract class EditorHost : Control
    {
        private int textEditorWidth;
        private System.Windows.Forms.Control editor;

        protected EditorHost()
        {
            Size = new Size(120, 22);
        }

        /// <summary>The width of the editor part; 0 lets the editor fill the control.</summary>
        public int TextEditorWidth
        {
            get { return textEditorWidth; }
            set { textEditorWidth = value; PerformLayout(); }
        }

        public string LabelText { get; set; }

        protected System.Windows.Forms.Control Editor
        {
            get { return editor; }
            set
            {
                if (editor != null)
                    Controls.Remove(editor);
                editor = value;
                editor.KeyDown += (s, e) => OnKeyDown(e);
                editor.KeyUp += (s, e) => OnKeyUp(e);
                editor.KeyPress += (s, e) => OnKeyPress(e);
                editor.GotFocus += (s, e) => OnGotFocus(e);
                editor.LostFocus += (s, e) => OnLostFocus(e);
                editor.Validating += (s, e) => OnValidating(e);
                editor.Validated += (s, e) => OnValidated(e);
                Controls.Add(editor);
                PerformLayout();
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (editor != null)
            {
                int w = textEditorWidth > 0 && textEditorWidth < Width ? textEditorWidth : Width;
                editor.SetBounds(Width - w, Math.Max(0, (Height - editor.Height) / 2), w, editor is System.Windows.Forms.TextBoxBase && ((System.Windows.Forms.TextBoxBase)editor).Multiline ? Height : editor.Height);
            }
            base.OnLayout(levent);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (editor != null && !editor.Focused)
                editor.Focus();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!string.IsNullOrEmpty(LabelText) && editor != null)
                TextRenderer.DrawText(e.Graphics, LabelText, Font, new Rectangle(0, 0, editor.Left, Height), ForeColor, TextFormatFlags.VerticalCenter);
            base.OnPaint(e);
        }
    }
}
