// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A push button: raises Click and closes its dialog with DialogResult, as a WinForms button does.</summary>
    public class Button : ButtonBase, IButtonControl
    {
        public DialogResult DialogResult { get; set; }

        public void NotifyDefault(bool value)
        {
        }

        public void PerformClick()
        {
            if (CanSelect)
                OnClick(EventArgs.Empty);
        }

        protected override void OnClick(EventArgs e)
        {
            // The click's handlers run first: Mono's DialogResult setter closes a modal form at once
            // (FormClosing included), where WinForms closes it after the click.
            base.OnClick(e);
            Form form = FindForm();
            if (form != null && DialogResult != DialogResult.None)
                form.DialogResult = DialogResult;
            PopupMenu menu = Parent as PopupMenu;
            if (menu != null)
                menu.Hide();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Enter)
                PerformClick();
        }
    }
}
