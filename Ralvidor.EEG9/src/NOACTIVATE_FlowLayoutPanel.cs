using System.Windows.Forms;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// A flow layout panel whose window is never activated when clicked (WS_EX_NOACTIVATE), so
    /// the window that has the focus keeps it.
    /// </summary>
    public class NOACTIVATE_FlowLayoutPanel : FlowLayoutPanel
    {
        const int WS_EX_NOACTIVATE = 0x08000000;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= WS_EX_NOACTIVATE;
                return cp;
            }
        }
    }
}
