#region Using Directives

using System.Windows.Forms;

#endregion

namespace Ralvidor.EEG9
{
    public enum ModuleActionCode : uint
    {
        // Команды и их коды
        ProcessCommandLine = 0x00010000,
        CheckAndActivateFile = 0x00020000,
        ExternalApplicationMode = 0x00030000,
        CheckFile = 0x00040000,
        UpdateRecents = 0x00050000,
        /// <summary>
        /// CodeMask separates the command from the module number, e.g. 0x00020003 &amp; CodeMask =
        /// CheckAndActivateFile.
        /// </summary>
        CodeMask = 0xFFFF0000,

        /// <summary>
        /// SenderMask keeps the sending module's index from the low bits.
        /// </summary>
        SenderMask = 0x0000FFFF,

        ModuleMask = 0x0000000F
    }
}
