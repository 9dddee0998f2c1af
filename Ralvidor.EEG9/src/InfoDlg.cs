/*
 * Builds a read-only text dialog in code. A caption label sits on top, a scrollable text box
 * without word wrap fills the rest, and a bottom strip holds the copy and close buttons. The
 * public constructor first runs the protected layout constructor, then sets the captions through
 * TuneView, and only then sets the text. Subclasses can override Localize to set other captions.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// A dialog showing a text (error details, system information) that can be copied to the
    /// clipboard.
    /// </summary>
    public class InfoDlg : Form
    {
        protected Label labelCaption;
        protected TextBox textBox;
        protected Elegant.Ui.Button buttonCopy;
        protected Elegant.Ui.Button buttonClose;

        protected InfoDlg()
        {
            labelCaption = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
            textBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            buttonCopy = new Elegant.Ui.Button { Dock = DockStyle.Left, Width = 140 };
            buttonClose = new Elegant.Ui.Button { Dock = DockStyle.Right, Width = 100, DialogResult = DialogResult.Cancel };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 32, Padding = new Padding(4) };
            buttons.Controls.Add(buttonCopy);
            buttons.Controls.Add(buttonClose);
            // Copying is skipped for empty text, because Clipboard.SetText rejects a null or empty
            // string.
            buttonCopy.Click += (s, e) => { if (!string.IsNullOrEmpty(textBox.Text)) Clipboard.SetText(textBox.Text); };
            buttonClose.Click += (s, e) => Close();

            // Docked controls are laid out in reverse order of addition. The button strip and the
            // label therefore take the bottom and top edges first, and the text box fills what is
            // left between them.
            Controls.Add(textBox);
            Controls.Add(labelCaption);
            Controls.Add(buttons);
            // Escape closes the dialog through the close button.
            CancelButton = buttonClose;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(600, 360);
        }

        public InfoDlg(string Details) : this()
        {
            TuneView();
            textBox.Text = Details;
        }

        /// <summary>Puts the captions in the user's language; called by TuneView.</summary>
        protected virtual void Localize()
        {
            this.Text = Strings.InfoDialog_Caption;
            labelCaption.Text = Strings.InfoDialog_separator_Exception_Caption;
            buttonClose.Text = CommonStrings.Common_Close;
            buttonCopy.Text = CommonStrings.Common_CopyToClipboard;
            buttonCopy.ScreenTip.Text = Strings.InfoDialog_buttonCopy_Tip;
            buttonClose.ScreenTip.Text = Strings.InfoDialog_buttonClose_Tip;
        }

        protected void TuneView()
        {
            Localize();
        }
    }
}
