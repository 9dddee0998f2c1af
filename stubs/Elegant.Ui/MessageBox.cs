// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>The library's message box, shown as a WinForms one.</summary>
    public static class MessageBox
    {
        /// <summary>
        /// Maps the library's button and icon values onto WinForms ones, falling back to OK and no
        /// icon for any other value, and shows a WinForms message box.
        /// </summary>
        public static DialogResult Show(string text)
        {
            return System.Windows.Forms.MessageBox.Show(text);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return System.Windows.Forms.MessageBox.Show(owner, text, caption, ButtonsOf(buttons), IconOf(icon));
        }

        private static System.Windows.Forms.MessageBoxButtons ButtonsOf(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return System.Windows.Forms.MessageBoxButtons.OKCancel;
                case MessageBoxButtons.YesNo: return System.Windows.Forms.MessageBoxButtons.YesNo;
                case MessageBoxButtons.YesNoCancel: return System.Windows.Forms.MessageBoxButtons.YesNoCancel;
                default: return System.Windows.Forms.MessageBoxButtons.OK;
            }
        }

        private static System.Windows.Forms.MessageBoxIcon IconOf(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error: return System.Windows.Forms.MessageBoxIcon.Error;
                case MessageBoxIcon.Warning: return System.Windows.Forms.MessageBoxIcon.Warning;
                case MessageBoxIcon.Information: return System.Windows.Forms.MessageBoxIcon.Information;
                case MessageBoxIcon.Question: return System.Windows.Forms.MessageBoxIcon.Question;
                default: return System.Windows.Forms.MessageBoxIcon.None;
            }
        }
    }
}
