// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A page of a tab control.</summary>
    public class TabPage : Panel
    {
        public Image DefaultSmallImage { get; set; }

        /// <summary>The child that holds the focus, if any.</summary>
        public System.Windows.Forms.Control ActiveControl
        {
            get
            {
                foreach (System.Windows.Forms.Control c in Controls)
                    if (c.ContainsFocus)
                        return c;
                return null;
            }
            set
            {
                if (value != null)
                    value.Focus();
            }
        }
    }
}
