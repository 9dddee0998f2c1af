// Stand-in for the DevExpress XtraEditors label and list box: plain WinForms Label and ListBox.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class LabelControl : Label
    {
        public object StyleController { get; set; }
    }

    public class ListBoxControl : ListBox
    {
        public object StyleController { get; set; }
    }
}
