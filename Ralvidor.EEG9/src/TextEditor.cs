/*
 * Shows a borderless form as an in-place single-line editor at a given location and size,
 * optionally with an icon, and hands the edited text and a tag to a callback. Input must be called
 * for each edit: it resets state, lays out the controls, shows the form and subscribes the text
 * check. Each text change runs the caller's check and shows or clears an error mark. Enter or
 * losing focus commits through UpdateDataAndClose, while Escape hides the form without committing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Elegant.Ui;

namespace Ralvidor.EEG9
{
    public partial class TextEditor : System.Windows.Forms.Form
    {
        public delegate void SaveResult(string value, object tag);
        private SaveResult onEdit;
        /// <summary>
        /// Метод проверки пользовательского набора на непротиворечивость.
        /// </summary>
        /// <param name="curText">текущая, введенная пользователем строка ввода</param>
        /// <param name="errMsg">Если проверка дает отрицательный результат,
        /// в errMsg необходимо поместить ошибку проверки, чтобы она показалась
        /// пользователю в виде информационного сообщения
        /// </param>
        /// <returns>true если пользовательский набор непротиворечив,
        /// false - иначе</returns>
        public delegate bool Check(string curText, object tag, out string errMsg);

        private Check checkUser;
        private string NameOnExit;
        /// <summary>
        /// Set when Enter or Escape has already handled closing, so that a later Deactivate does
        /// not commit again.
        /// </summary>
        private bool escape = false;

        ErrorProviderController nameErrorProvider = new ErrorProviderController()
        {
            ErrorTip = Strings.ApplicationOptionsDlg_ItemAlreadyExist
        };

        public TextEditor()
        {
            InitializeComponent();
        }

        public void Input(Point location, Size sz, Image im, string text, Check check, object tag, SaveResult onSaveResult)
        {
            escape = false;
            textBox.Text = text;
            NameOnExit = text;
            onEdit = onSaveResult;
            checkUser = check;
            Tag = tag;
            int pb = SizingAndSpacing.ScaledPixels(3);
            int tb = SizingAndSpacing.ScaledPixels(2);
            if (im != null)
            {
                pictureBox.Visible = true;
                pictureBox.Location = new Point(pb, pb);
                // The icon is a square inset by pb on every side, so the text box starts at x =
                // sz.Height. For a 300 x 30 editor with pb 3, the icon is 24 x 24 at (3, 3).
                int szPic = sz.Height - 2 * pb;
                pictureBox.Size = new Size(szPic, szPic);
                pictureBox.SizeMode = Elegant.Ui.PictureBoxSizeMode.Zoom;
                SizeF sizeF = new SizeF(im.Size.Width * SizingAndSpacing.systemScaleFactor,
                                        im.Size.Height * SizingAndSpacing.systemScaleFactor);
                // The previous bitmap is disposed only after the new one is assigned, because each
                // call creates a fresh scaled copy of im.
                Image oldImage = pictureBox.Image;
                pictureBox.Image = new Bitmap(im, Size.Truncate(sizeF));
                if (oldImage != null)
                    oldImage.Dispose();
                // Room for the error indicator is subtracted from the width in both layouts.
                textBox.Width = sz.Width - ErrorProviderController.InfoSize - sz.Height;
                textBox.Location = new Point(sz.Height, (sz.Height - textBox.Height) / 2);
            }
            else
            {
                pictureBox.Visible = false;
                pictureBox.Image = null;
                textBox.Width = sz.Width - ErrorProviderController.InfoSize;
                textBox.Location = new Point(tb, (sz.Height - textBox.Height) / 2);
            }
            // Position and size are applied after Show; then the error provider is attached and
            // reset for this edit.
            Show();
            Location = location;
            Size = sz;
            nameErrorProvider.TuneToControl(textBox);
            nameErrorProvider.ClearError();
            // The handler is added on each Input and removed in Deactivate, so each Input is
            // expected to be followed by a Deactivate before the next one.
            textBox.TextChanged += new EventHandler(this.NameCustomEditor_TextChanged);
        }

        private void NameCustomEditor_Load(object sender, EventArgs e)
        {
        }

        private void NameCustomEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                escape = true;
                UpdateDataAndClose();
            }
            else
            if (e.KeyData == Keys.Escape)
            {
                escape = true;
                Hide();
            }
        }

        private void NameCustomEditor_TextChanged(object sender, EventArgs e)
        {
            // The text is stored even when the check fails, so the callback receives it whatever
            // error is shown.
            NameOnExit = textBox.Text;
            string errMsg;
            if(checkUser(textBox.Text, Tag, out errMsg))
            {
                nameErrorProvider.ClearError();
            }
            else
            {
                nameErrorProvider.ErrorTip = errMsg;
                nameErrorProvider.SetError();
            }
        }

        private void NameCustomEditor_Deactivate(object sender, EventArgs e)
        {
            textBox.TextChanged -= new EventHandler(NameCustomEditor_TextChanged);
            if (!escape)
                UpdateDataAndClose();
        }

        private void UpdateDataAndClose()
        {
            Hide();
            if (onEdit != null)
                onEdit(NameOnExit, Tag);
        }
    }
}
