/*
 * Declares delegate types for callbacks: progress reports, user button presses, protection
 * updates, removing and remapping shortcuts in a library, and state changes. It also declares
 * sender-plus-args event handlers for controls, the grid editor, dialogs and the wizard.
 */
using Ralvidor.CommonData;
using System;

namespace Ralvidor.EEG9
{
    public delegate void ProgressReportCallBack(ProgressReport report);

    public delegate void UserButtonPressedEventHandler(object sender, UserButtonPressedEventArgs e);

    public delegate void ProtectionUpdateAction();

    /// <summary>
    /// T must be a LibraryItem with a public parameterless constructor, the same constraint as
    /// LibraryInterface&lt;T&gt;. The bool result gives the handler's answer for the shortcut.
    /// </summary>
    internal delegate bool ShortCutRemoveDelegate<T>(CommonData.ShortCutStruct toRemove, LibraryInterface<T> lib) where T : CommonData.LibraryItem, new();

    internal delegate bool ShortсutRemapDelegate<T>(CommonData.ShortCutStruct old, CommonData.ShortCutStruct @new, LibraryInterface<T> lib) where T : CommonData.LibraryItem, new();

    /// <summary>
    /// Index is passed with two flags that say whether commands and layout should be updated.
    /// </summary>
    public delegate void StateChangedCallBack(int Index, bool UpdateCommandsEnabled, bool UpdateLayoutEnabled);
}

namespace Ralvidor.EEG9.Controls
{
    public delegate void InputConfigSelectedItemChangedHandler(object sender, InputConfigSelectedItemChangedEventArgs e);
}

namespace Ralvidor.EEG9.GridEditor
{
    public delegate void ErrorListBoxGetItemParametersEventHandler(object sender, ErrorListBoxGetItemParametersEventArgs e);

    public delegate void GridContextMenuShowEventHandler(object sender, GridContextMenuShowEventArgs e);

    public delegate void GridContextMenuCommandEventHandler(object sender, GridContextMenuCommandEventArgs e);
}

namespace Ralvidor.EEG9.Dialogs
{
    public delegate void LeadGroupParameterChangedEventHandler(object sender, LeadGroupParameterChangedEventArgs e);

    public delegate void VisibleDockStateChangedEventHandler(object sender, VisibleDockStateChangedEventArgs e);
}

namespace Ralvidor.EEG9.Dialogs.Wizard
{
    public delegate void HardwareInformationChangedEventHandler(object sender, HardwareInformationChangedEventArgs e);
}
