// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;

namespace Elegant.Ui
{
    public delegate void PreviewEventHandler(object sender, EventArgs e);
}
