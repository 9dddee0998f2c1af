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

        /// <summary>Empty tooltip data for a control; the control shows it on hover.</summary>
        public ScreenTipData(System.Windows.Forms.Control owner)
        {
        }

        public string Caption { get; set; }
        public string Text { get; set; }

        internal static void Show(System.Windows.Forms.Control control, string text)
        {
            if (tip == null)
                tip = new ToolTip();
            tip.SetToolTip(control, text);
        }
    }
}
