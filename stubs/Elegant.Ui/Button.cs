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

        private bool spacePressed;

        /// <summary>Enter clicks the focused button as it is pressed, as a WinForms form's focused button does.</summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Enter && Focused)
            {
                PerformClick();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Space)
                spacePressed = true;
        }

        /// <summary>Space clicks as it is released after its press on the button: a release alone (of a key
        /// pressed in a window that closed at the press) clicks nothing.</summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.KeyCode == Keys.Space && spacePressed)
            {
                spacePressed = false;
                PerformClick();
            }
        }
    }
}
