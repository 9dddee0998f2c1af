#region Using Directives

using System.IO;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Windows.Forms;
using System.Windows.Threading;

using Microsoft.Win32;


using Ralvidor;
using Ralvidor.Essentials;
using Ralvidor.Parameters;
using Ralvidor.Win32API;

using Elegant.Ui;

using MediaLibraryContracts;
using Ralvidor.SharedTypes;
using System.Xml.Serialization;
#endregion

namespace Ralvidor.EEG9
{
    public enum BandGridError : uint
    {
        /// <summary>
        /// Bit flags; a band can carry several errors at once, e.g. 0x0301 means no name plus
        /// duplicate name and range.
        /// </summary>
        None = 0x00000000,                                                           // "-"
        NameNotSet = 0x00000001,                                    // "Имя диапазона не указано"
        InvalidRange = 0x00000002,                                  // "Некорректный интервал"
        DuplicateName = 0x00000100,                                 // "Дублирующееся имя диапазона"
        DuplicateRange = 0x00000200,                                // "Дублирующийся интервал"
        NoFormula = 0x1000,                                         // "Для интервала не указаны формулы"
        NoEnabledFormula = 0x2000,                                  // "Для интервала отсутствуют активные формулы"
        ContainsFormula = 0x8000,                                   // "Для интервала присутствует сообщение об ошибке в формуле: *Ошибка"
        // The checks of a biofeedback formula's bands.
        NoItems = 0x00000004,
        FrequencyRange = InvalidRange,
        Duplicate = DuplicateRange,
        AllBandsDisabled = 0x00004000,
    }
    public enum DeviceSelectorCommand
    {
        None = 0,
        Add,
        Identify,
        Remove,
        RemoveAll,
        Settings
    }
    #region Algorhytm Descriptors

    public enum EnumerateFlags
    {
        None = 0x00,

        VendorUserSwitch = 0x01,
        ProtocolUserSwitch = 0x02,

        ShortDetect = 0x04,
        EnumerateRequest = 0x08,

        Primary = 0x10,
        Companions = 0x20,
    }

    #endregion

    #region Document Descriptors
    public enum FilterGraphControlMode
    {
        /// <summary>The amplitude (transfer) characteristic.</summary>
        [XmlIgnore] Transfer = Amp,
        Amp = 0,
        Imp = 1,
    }
    public enum AddressDialogOptions
    {
        None = 0x0,

        WifiSettingsVisible = 0x1,
        CredentialsVisible = 0x2,
        IPSettingsVisible = 0x4,

        WifiSettingsEnabled = 0x10,
        CredentialsEnabled = 0x20,
        IPSettingsEnabled = 0x40,

        Wifi = WifiSettingsVisible | IPSettingsVisible,
    }

    #endregion

    #region Other

    public enum NameAlignMode
    {
        None = 0x00000000,              // По левой границе

        Detect      = 0x00000001,
        Default     = 0x00000002,
        Upper       = 0x00001000,
        Lower       = 0x00002000,
        Left        = 0x00004000,
        Right       = 0x00008000,

        SideAuto_LeftOrRight    = 0x00010000,
        SideAuto_RightOrLeft    = 0x00020000,

        SideAuto_LeftOrLower    = 0x00040000,
        SideAuto_RightOrLower   = 0x00080000,

        SideAutoChecker1        = 0x00100000,
        SideAutoChecker2        = 0x00200000,
        /// <summary>
        /// SideAutoMinMax has the same value as SideAutoChecker2, so the two cannot be told apart.
        /// </summary>
        SideAutoMinMax          = 0x00200000,

        /// <summary>Names mirrored left to right, for a horizontally mirrored section.</summary>
        HorizontalMirror        = 0x00400000,
    }
    public enum PrintResult
    {
        // Names a page printer answers with: the last page done, or more pages to come.
        [XmlIgnore] FinalPage = Complete,
        [XmlIgnore] MorePages = MorePagesRequired,
        Unknown = 0x00,    // There was a problem initializing the PrintDocument and the callback 
        // was not called
        Complete,           // The Send operation finished successfully.  
        MorePagesRequired,  // The Send operation succeeded, but PrintDocument has more pages. The
        // application should return TRUE and call StartDoc
        Cancelled,          // The print operation was cancelled.
    }
    internal enum LicenseMode
    {
        None,
        Code,
        File,
    }
    /// <summary>
    /// Predicate that decides whether a given name may be used.
    /// </summary>
    public delegate bool IsNameAllowed(string name);
    #endregion
}
