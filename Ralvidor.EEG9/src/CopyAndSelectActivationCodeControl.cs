using System;
using System.Windows.Forms;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// The license page's step of copying the installation's license key, to ask for an
    /// activation code with it.
    /// </summary>
    class CopyAndSelectActivationCodeControl : UserControl
    {
        private const int Margin_ = 6;
        private readonly Elegant.Ui.Button buttonCopy = new Elegant.Ui.Button();

        public Elegant.Ui.TextBox LicenseKeyTextBox { get; } = new Elegant.Ui.TextBox();

        public CopyAndSelectActivationCodeControl()
        {
            LicenseKeyTextBox.ReadOnly = true;
            LicenseKeyTextBox.SetBounds(Margin_, Margin_, 200, 22);
            buttonCopy.Text = Strings.Ribbon_buttonCopyToClipboard_Text;
            buttonCopy.ScreenTip.Text = Strings.LicenceKeyOptionsPage_buttonCopy_Tip;
            buttonCopy.SetBounds(212, Margin_, 90, 22);
            buttonCopy.Click += (s, e) =>
            {
                if (!String.IsNullOrEmpty(LicenseKeyTextBox.Text))
                    Clipboard.SetText(LicenseKeyTextBox.Text);
            };
            Controls.Add(LicenseKeyTextBox);
            Controls.Add(buttonCopy);
            Height = 22 + 2 * Margin_;
        }

        /// <summary>Shows the license key of the session's configuration.</summary>
        public void SessionStarted(ApplOptSessionSharedData data)
        {
            LicenseKeyTextBox.Text = data.conf.LicensePar.LicenseKey;
        }

        /// <summary>The key takes the width the copy button leaves.</summary>
        public void ResizeControls()
        {
            buttonCopy.Left = ClientSize.Width - buttonCopy.Width - Margin_;
            LicenseKeyTextBox.Width = Math.Max(0, buttonCopy.Left - 2 * Margin_);
        }
    }
}
