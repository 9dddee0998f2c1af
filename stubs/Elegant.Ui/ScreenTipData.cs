// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>The tooltip text of a control.</summary>
    public class ScreenTipData
    {
        private static ToolTip tip;

        public ScreenTipData()
        {
        }

        public ScreenTipData(string text)
        {
            Text = text;
        }

        /// <summary>A tooltip shown on owner: setting Text shows it there.</summary>
        public ScreenTipData(System.Windows.Forms.Control owner)
        {
            this.owner = owner;
        }

        private readonly System.Windows.Forms.Control owner;
        private string text;

        public string Caption { get; set; }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                if (owner != null)
                    Show(owner, value);
            }
        }

        internal static void Show(System.Windows.Forms.Control control, string text)
        {
            if (tip == null)
                tip = new ToolTip();
            tip.SetToolTip(control, text);
        }
    }
}
