// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>Releases the other members of a radio group on the same form.</summary>
    internal static class RadioGroup
    {
        internal static void Release(System.Windows.Forms.Control pressed, string group)
        {
            System.Windows.Forms.Control root = pressed.Parent;
            if (!string.IsNullOrEmpty(group))
                while (root != null && root.Parent != null)
                    root = root.Parent;
            if (root != null)
                Release(root, pressed, group);
        }

        private static void Release(System.Windows.Forms.Control parent, System.Windows.Forms.Control pressed, string group)
        {
            foreach (System.Windows.Forms.Control c in parent.Controls)
            {
                if (c != pressed)
                {
                    ToggleButton t = c as ToggleButton;
                    if (t != null && t.RadioGroupName == group)
                        t.Pressed = false;
                    RadioButton r = c as RadioButton;
                    if (r != null && (r.RadioGroupName ?? "") == (group ?? "") && (!string.IsNullOrEmpty(group) || r.Parent == pressed.Parent))
                        r.Checked = false;
                }
                if (!string.IsNullOrEmpty(group))
                    Release(c, pressed, group);
            }
        }
    }
}
