using System;
using System.Windows.Forms;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// A control the mouse passes through: hit tests answer HTTRANSPARENT, so the window below
    /// takes the clicks.
    /// </summary>
    public class HTTRANSPARENT_Control : Control
    {
        const int WM_NCHITTEST = 0x84;
        const int HTTRANSPARENT = -1;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_NCHITTEST)
                m.Result = (IntPtr)HTTRANSPARENT;
            else
                base.WndProc(ref m);
        }
    }
}
