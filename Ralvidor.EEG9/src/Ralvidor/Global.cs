/*
 * Message box options. MBoxButtons picks exactly one button set, while MBoxFlags bits combine with
 * bitwise OR.
 */
using System.Windows.Forms;

namespace Ralvidor
{
    public enum MBoxButtons
    {
        OK = 0,
        OKCancel,
        YesNoCancel,
        YesNo,
        Cancel,
        Quit,
    }
    public enum MBoxFlags : uint
    {
        None = 0x00,
        FocusOnCancel = 0x01,
        FocusOnOK = 0x02,
        Notification = 0x10,
        /// <summary>
        /// RTL is out of numeric order here but still a distinct bit. The values 0x8 and 0x20 are
        /// unassigned.
        /// </summary>
        RTL = 0x4,
        NoAutoWarrantySupport = 0x40,
        Modeless = 0x80,
        AlignLeft = 0x100,
        IconYesQuestion = 0x200,
        NoInformation = 0x400,
        HighAttention = 0x800,
        Topmost = 0x1000,
        DisablePageBreak = 0x2000,
        DefaultYes = 0x4000,
        BtnSysModal = 0x8000,
        DefaultAsNo = 0x10000,
        BreakLines = 0x20000,
    }
}
