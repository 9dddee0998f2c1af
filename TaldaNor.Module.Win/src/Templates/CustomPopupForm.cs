/*
 * Popup form that watches its window messages for one custom message ID and passes its own window
 * handle to NativeMethods.RevealForm when that message arrives.
 */
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.Utils;
using DevExpress.ExpressApp.Win.Templates;

namespace TaldaNor.Module.Win.Templates
{
    public partial class CustomPopupForm : PopupForm
    {
        public CustomPopupForm()
        {
        }

        protected override void WndProc(ref Message msg)
        {
            if (msg.Msg == TaldaNor.CommonData.Win32.NativeMethods.SHOW_RALVIDOR_DATASTUDIO_WINDOW)
            {
                TaldaNor.CommonData.Win32.NativeMethods.RevealForm(this.Handle);
            }

            // Every message, the custom one included, still reaches the base handler.
            base.WndProc(ref msg);
        }
    }
}
