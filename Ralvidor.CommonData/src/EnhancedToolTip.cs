using System.Drawing;
using System.Windows.Forms;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A tool tip that a control shows and hides itself: Activate with a text shows it beside the
    /// mouse (with Title as its title), without a text or with Disable hides it.
    /// </summary>
    public class EnhancedToolTip
    {
        private readonly Control Owner;
        private ToolTip Tip = new ToolTip();

        public EnhancedToolTip(Control Owner)
        {
            this.Owner = Owner;
        }

        public bool Activated { get; private set; }

        public void Activate(string Text, string Title, TipControlMode Mode)
        {
            if (Tip == null)
                return;
            if (string.IsNullOrEmpty(Text) || Mode == TipControlMode.Disable)
            {
                Hide();
                return;
            }
            Tip.ToolTipTitle = Title ?? string.Empty;
            Point p = Owner.PointToClient(Control.MousePosition);
            Tip.Show(Text, Owner, p.X + 16, p.Y + 16);
            Activated = true;
        }

        public void Hide()
        {
            if (Tip != null && Activated)
                Tip.Hide(Owner);
            Activated = false;
        }

        public void Destroy()
        {
            Hide();
            if (Tip != null)
            {
                Tip.Dispose();
                Tip = null;
            }
        }
    }
}
