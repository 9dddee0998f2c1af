using System.Windows.Forms;

namespace Ralvidor
{
    /// <summary>
    /// Button sets for the application's own message box.
    /// </summary>
    public enum MBoxButtons
    {
        OK = 0,
        OKCancel,
        YesNoCancel,
        YesNo,
        Cancel,
        Quit,
    }
    /// <summary>
    /// Flags may be combined; the focus flags choose the default button.
    /// </summary>
    public enum MBoxFlags : byte
    {
        None = 0x00,
        FocusOnCancel = 0x01,
        FocusOnOK = 0x02,
        Notification = 0x10,
    }
}
