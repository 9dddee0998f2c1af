/*
 * Defines the enumerations that the program uses for options, states, modes, command codes and
 * error codes. Many are bit sets whose members are or-ed together and tested with masks. Many
 * members are aliases that reuse another member's value, and each member marked [XmlIgnore] is
 * such an alias, left out of the XML serializer's name list. Some types pack separate small codes
 * into separate hex digits of one number: the grid context menu commands and the presenter error
 * codes. Such a value is read back by and-ing it with the matching Mask member.
 */
using System;
using System.Xml.Serialization;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// A bit set without [Flags]. Each visual kind, percentages, stages, cancel, times and window
    /// behaviour has one bit, and all the other names reuse those bits. A combined value that
    /// matches no member prints as its number from ToString.
    /// </summary>
    public enum ProgressOptions : int
    {
        /// <summary>
        /// NoCancel, CancelDisabled and NotShowTimeEstimation equal None (0), so or-ing them in
        /// changes nothing. No cancel and no time estimate are simply the values where
        /// CancelEnabled and EstimatedTimeEnabled stay clear.
        /// </summary>
        [XmlIgnore] NoCancel = None,
        [XmlIgnore] CancelDisabled = None,
        [XmlIgnore] NotShowTimeEstimation = None,
        None = 0x0,
        /// <summary>
        /// Also 0: no visual progress is the absence of both the VisualProgressEnabled and
        /// VisualProgressUndetermined bits.
        /// </summary>
        VisualProgressDisabled = 0x0,
        NotShowPercentage = None,
        StageSetNone = None,
        [XmlIgnore] TaskOptions_ProgressPanel_Progressbar = VisualProgressEnabled,
        // The names the callers use for the options above.
        [XmlIgnore] Visualize = VisualProgressEnabled,
        [XmlIgnore] ShowProgressBar = VisualProgressEnabled,
        VisualProgressEnabled = 0x1,
        ProgressMeter = VisualProgressEnabled,
        ShowProgressMeter = VisualProgressEnabled,
        ShowProgressForm = VisualProgressEnabled,
        ImmediateDisplayWindow = VisualProgressEnabled,
        ProgressAdvancing = VisualProgressEnabled,
        [XmlIgnore] Marquee = VisualProgressUndetermined,
        [XmlIgnore] MarqueeProgress = VisualProgressUndetermined,
        [XmlIgnore] Marquee_Style = VisualProgressUndetermined,
        [XmlIgnore] MarqueeProgressBarStyle = VisualProgressUndetermined,
        [XmlIgnore] IndeterminateStyle = VisualProgressUndetermined,
        [XmlIgnore] ShowAnimation = VisualProgressUndetermined,
        VisualProgressUndetermined = 0x2,
        /// <summary>
        /// Covers the low four bits, which hold the two visual kinds. With VisualProgressEnabled |
        /// PercentsEnabled (0x1001), and-ing with this mask leaves 0x1, the visual part alone.
        /// </summary>
        VisualProgressEnabledMask = 0xF,
        /// <summary>
        /// The kinds of visual progress (the bits under VisualProgressEnabledMask).
        /// </summary>
        ProgressKinds = VisualProgressEnabledMask,
        // Options that the progress windows here do not read.
        AllowPause = 0x10,
        FromStart = 0x20,
        ColorAuto = 0x40,
        ShowTaskBar = 0x80,
        TaskBarProgressIconVisible = ShowTaskBar,
        VisualProgressAuto = 0x100,
        Minimizable = 0x200,
        /// <summary>
        /// The member refers to AllowClosing declared on the next line. An enum member may name any
        /// other member of its type, whatever the order.
        /// </summary>
        ShowCloseButton = AllowClosing,
        AllowClosing = 0x400,
        AutoClosingOn = 0x800,
        [XmlIgnore] PercentVisible = PercentsEnabled,
        [XmlIgnore] StatusPercent = PercentsEnabled,
        PercentsEnabled = 0x1000,
        EnabledNumberProgress = PercentsEnabled,
        ProgressComplete = PercentsEnabled,
        StagesEnabled = 0x2000,
        WriteMax = StagesEnabled,
        WriteStage = StagesEnabled,
        ProgressStepping = StagesEnabled,
        SubCaption = 0x4000,
        StatusText = SubCaption,
        ProgressMessaging = SubCaption,
        MessageVisible = SubCaption,
        ShowMessageArea = SubCaption,
        ShowCaption = SubCaption,
        TextInformationVisualProgressEnabled = SubCaption,
        CancelConfirmationEnabled = 0x8000,
        ConfirmProcessBreak = CancelConfirmationEnabled,
        [XmlIgnore] TaskOptions_CancelMode_Button = CancelEnabled,
        /// <summary>
        /// The camera's connect and scan windows (with Marquee_Style): no percentages, and the Cancel
        /// button that ends their task, so the window may close.
        /// </summary>
        [XmlIgnore] NoPercentage_Mode = CancelEnabled,
        [XmlIgnore] CancelButton = CancelEnabled,
        [XmlIgnore] Cancelable = CancelEnabled,
        [XmlIgnore] Cancellable = CancelEnabled,
        [XmlIgnore] AllowCancel = CancelEnabled,
        [XmlIgnore] UserCancel = CancelEnabled,
        [XmlIgnore] UseFixedCancel = CancelEnabled,
        [XmlIgnore] CancellationButton = CancelEnabled,
        [XmlIgnore] CancelButtonVisible = CancelEnabled,
        [XmlIgnore] ShowCancelButton = CancelEnabled,
        [XmlIgnore] ShowButtonCancel = CancelEnabled,
        [XmlIgnore] EnabledCancelButton = CancelEnabled,
        [XmlIgnore] UseBreakButton = CancelEnabled,
        [XmlIgnore] VisualBreakable = CancelEnabled,
        [XmlIgnore] WindowSuppressButton = CancelEnabled,
        /// <summary>
        /// The one cancel bit. Every [XmlIgnore] cancel name above resolves to this 0x10000.
        /// </summary>
        CancelEnabled = 0x10000,
        ProgressCancelling = CancelEnabled,
        SlowModeEnabled = 0x20000,
        PassedTimeEnabled = 0x40000,
        ShowOperationElapsedTime = PassedTimeEnabled,
        [XmlIgnore] ShowTimeLeft = EstimatedTimeEnabled,
        EstimatedTimeEnabled = 0x80000,
        ProgressRemaining = EstimatedTimeEnabled,
        /// <summary>
        /// Or-s five bits: 0x1 | 0x1000 | 0x10000 | 0x40000 | 0x80000 = 0xD1001. The stage,
        /// sub-caption, confirmation and slow-mode bits are not among them.
        /// </summary>
        _pm_activate_all = VisualProgressEnabled | PercentsEnabled | CancelEnabled | PassedTimeEnabled | EstimatedTimeEnabled,
        TaskOptions_ProgressPanel_ExtraPreprocessor = 0x200000,
        LocalResourcesDisabled = 0x400000,
        AccompanyingResourcesDisabled = 0x800000,
        HourGlass = 0x1000000,
        HourGlassEnabled = HourGlass,
        WizardModeEnabled = 0x2000000,
        ManualControl = 0x4000000,
        [XmlIgnore] StayOnTop = Foreground,
        [XmlIgnore] AlwaysOnTop = Foreground,
        /// <summary>
        /// TopMostWindow, ModeModal, ModalWindow, ShowDialog and Alert all name this same bit, so a
        /// value can't tell them apart.
        /// </summary>
        Foreground = 0x10000000,
        TopMostWindow = Foreground,
        ModeModal = Foreground,
        ModalWindow = Foreground,
        ShowDialog = Foreground,
        Alert = Foreground,
    }

    /// <summary>
    /// Opened is 0, then Closed 1 and Cancelled 2.
    /// </summary>
    public enum ProgressReport
    {
        Opened = 0,
        Closed,
        Cancelled
    }

    public enum ProtectorErrorState
    {
        OK = 0,
        InProgress,
        Time_TrialExpired,
        Time_TrialExpiredSoon,
        Time_ServiceAccessError
    }

    /// <summary>
    /// Off and On are 0 and 1. DoesNotMatter (-2) and Interrupt (-1) are negative, so a test such
    /// as command &gt; Off picks out On alone.
    /// </summary>
    public enum RecordCommand
    {
        DoesNotMatter = -2,
        Interrupt = -1,
        Off = 0,
        On = 1
    }

    /// <summary>
    /// Backed by short. The settled stages take 0x10 and 0x20, and each waiting stage has its own
    /// higher bit. A value and-ed with 0x7600 (0x200 | 0x400 | 0x1000 | 0x2000 | 0x4000) is
    /// non-zero for the waiting stages only.
    /// </summary>
    public enum RecordingStage : short
    {

        /// <summary>Recording not set up yet: nothing to wait for.</summary>
        [XmlIgnore] NotInit = Unknown,
        Unknown = 0x0,
        NotRecording = 0x10,
        Recording = 0x20,
        WaitingRecordingEventEnter = 0x200,
        WaitingRecordingEventExit = 0x400,
        WaitingInterruptingEventEnter = 0x1000,
        WaitingNotRecordingEventEnter = 0x2000,
        WaitingNotRecordingEventExit = 0x4000,
        /// <summary>Settled out of recording.</summary>
        NotInRecordRelatedState = NotRecording
    }

    /// <summary>
    /// Numbered in declaration order from CreateDocumentForm (0) to UnknownOperation (8).
    /// </summary>
    internal enum ResourceAllocationType
    {
        CreateDocumentForm = 0,
        CreateSpectrumWindow,
        CreateIndicesWindow,
        CreateMappingWindow,
        CreateMeasurementWindow,
        CreateCoherenceWindow,
        CreateCorrelationWindow,
        OpenDocument,
        UnknownOperation
    }

    public enum RulerUnitsMode
    {
        /// <summary>
        /// Cm is an alias for cm (0). Inch follows cm and so is 1.
        /// </summary>
        [XmlIgnore] Cm = cm,
        cm = 0,
        Inch,
    }

    internal enum ScenarioState
    {
        /// <summary>
        /// Idle is declared first but takes None's value, 0. InProgress follows None and so is 1,
        /// then Pause 2, Stop 3, Complete 4 and NextEntry 5.
        /// </summary>
        Idle = None,
        None = 0,
        InProgress,
        Pause,
        Stop,
        Complete,
        NextEntry
    }

    /// <summary>
    /// Numbered in order from None (0) to ShutDown (10).
    /// </summary>
    public enum StimulationState
    {
        None = 0,
        On,
        Off,
        NextEntry,
        RepeatEntry,
        Pause,
        Mute,
        TryKeepRunning,
        TryReverse,
        SwitchFactor,
        ShutDown
    }

    public enum StringMode
    {
        AsVariable = 0,
        AsTitle,
        AsCompactTitle
    }

    /// <summary>
    /// Backed by uint. NameNotSet (1) and InvalidRange (2) are separate bits, so both errors fit in
    /// one value as 3.
    /// </summary>
    public enum ThresholdGridError : uint
    {
        None = 0,
        NameNotSet = 1,
        InvalidRange = 2
    }

    internal enum TrackLocateFeature
    {
        None = 0,
        Start,
        Stop,
        Edge
    }

    /// <summary>
    /// A uint bit set. The low four bits pair allowed and valid with primary and secondary; for
    /// example, AllowedAsPrimary | ValidAsPrimary is 0x5.
    /// </summary>
    public enum UIDItemAttributes : uint
    {
        None = 0x0,
        AllowedAsPrimary = 0x1,
        AllowedAsSecondary = 0x2,
        ValidAsPrimary = 0x4,
        ValidAsSecondary = 0x8,
        Registered = 0x10,
        DisplayedOnHead = 0x20,
        DisplayedInMenu = 0x40,
        MainElectrode = 0x100,
        Switchable = 0x1000
    }

    /// <summary>
    /// A uint bit set of selector parts. Each section has a Visible bit and a KeepEmpty bit, and
    /// names and display modes have their own bits higher up.
    /// </summary>
    public enum UIDSelectorOptions : uint
    {
        None = 0x0,
        // A primary's selector lists every electrode it allows in its aux section, the scalp's too
        // (the lead grid's lead mode differs from its referent mode in this bit only).
        [XmlIgnore] DescriptionAsPhysical = PrimaryMode,
        PrimaryMode = 0x1,
        EarsAsPrimary = 0x10,
        AutoAvailable = 0x20,
        AddAllowed_AUTO = AutoAvailable,
        ViewSectionVisible = 0x100,
        /// <summary>
        /// Shares the Visible bit, so setting either name sets both.
        /// </summary>
        ViewSectionEnabled = ViewSectionVisible,
        [XmlIgnore] CanUseMain = MainSectionVisible,
        [XmlIgnore] EEGCategory = MainSectionVisible,
        MainSectionVisible = 0x200,
        COMPLEXCategory = MainSectionVisible,
        [XmlIgnore] CanUseAux = AuxSectionVisible,
        // The protocol page's selectors name no section but these two: they show the aux section.
        [XmlIgnore] AverageAvailable = AuxSectionVisible,
        AuxSectionVisible = 0x400,
        AverageUnavailable = AuxSectionVisible,
        [XmlIgnore] MatrixSectionEnabled = MatrixSectionVisible,
        MatrixSectionVisible = 0x800,
        /// <summary>
        /// Each KeepEmpty bit is its section's Visible bit shifted left by four: View 0x100 to
        /// 0x1000, Main 0x200 to 0x2000, Aux 0x400 to 0x4000, Matrix 0x800 to 0x8000.
        /// </summary>
        ViewSectionKeepEmpty = 0x1000,
        MainSectionKeepEmpty = 0x2000,
        AuxSectionKeepEmpty = 0x4000,
        MatrixSectionKeepEmpty = 0x8000,
        [XmlIgnore] Complex19_Blank = ComplexForceExpanded,
        ComplexForceExpanded = 0x10000,
        MainIsAux = 0x20000,
        AuxInUndetermined = 0x40000,
        [XmlIgnore] MainInPhysicalName = PhysicalName,
        /// <summary>
        /// PhysicalName (0x1000000) and LogicalName (0x2000000) are separate bits, so both may be
        /// set at once.
        /// </summary>
        PhysicalName = 0x1000000,
        LogicalName = 0x2000000
    }

    /// <summary>
    /// Button n is 1 &lt;&lt; (n - 1); for example, Button5 = 1 &lt;&lt; 4 = 0x10. All eight
    /// buttons fit in the low byte of the uint.
    /// </summary>
    public enum UserButtonFlags : uint
    {
        None = 0x0,
        Button1 = 0x1,
        Button2 = 0x2,
        Button3 = 0x4,
        Button4 = 0x8,
        Button5 = 0x10,
        Button6 = 0x20,
        Button7 = 0x40,
        Button8 = 0x80
    }

    public enum WifiSettingsSet
    {
        Default = 0,
        Device
    }

    /// <summary>
    /// Each member's [XmlEnum] text is its own number, so XML carries "7" for the member valued 7
    /// rather than the member name. Numbers 4 to 6 have no member.
    /// </summary>
    public enum trackers
    {
        [XmlEnum("1")]
        Несоответствие = 1,
        [XmlEnum("2")]
        Предложение = 2,
        [XmlEnum("3")]
        Задача = 3,
        [XmlEnum("7")]
        Дефект = 7,
        [XmlEnum("8")]
        МР = 8,
        [XmlEnum("9")]
        Message = 9,
        [XmlEnum("10")]
        Требование = 10,
        [XmlEnum("11")]
        Информация = 11
    }

    /// <summary>
    /// As above, each member serializes as the text of its number: "13", "32" or "52".
    /// </summary>
    public enum users
    {
        [XmlEnum("13")]
        alex = 13,
        [XmlEnum("32")]
        asr = 32,
        [XmlEnum("52")]
        dorbevex = 52
    }
}

namespace Ralvidor.EEG9.Application_Options.LibraryInterface
{
    /// <summary>
    /// EXPORT is declared first yet takes EXPORT_ITEMS's value. Counting from CHANGE_ICON = 0
    /// through SAVE_ITEM = 11, that value is 9. The names at the end reuse these numbers: COPY 4,
    /// IMPORT 10, MOVEUP 6, MOVEDOWN 7, DELETE 3, RENAME_ITEM and SET_NAME 1, and ADD 8.
    /// </summary>
    internal enum ActionControlElement
    {
        EXPORT = EXPORT_ITEMS,
        CHANGE_ICON = 0,
        CHANGE_NAME,
        CHANGE_SHORTCUT,
        REMOVE_ITEM,
        CREATE_ITEM_COPY,
        SET_AS_DEFAULT,
        MOVE_ITEM_UP,
        MOVE_ITEM_DOWN,
        ADD_ITEM,
        EXPORT_ITEMS,
        IMPORT_ITEMS,
        SAVE_ITEM,
        // names the option pages use for the actions above
        COPY = CREATE_ITEM_COPY,
        IMPORT = IMPORT_ITEMS,
        MOVEUP = MOVE_ITEM_UP,
        MOVEDOWN = MOVE_ITEM_DOWN,
        DELETE = REMOVE_ITEM,
        RENAME_ITEM = CHANGE_NAME,
        SET_NAME = CHANGE_NAME,
        ADD = ADD_ITEM,
    }
}

namespace Ralvidor.EEG9.Dialogs
{
    public enum EdgeStyle
    {
        LongWide,
        ShortWide,
        Pitched
    }
}

namespace Ralvidor.EEG9.Controls
{
    /// <summary>
    /// Plain codes from None (0) to NotchInterfaceMode (5).
    /// </summary>
    public enum InputConfigItemType
    {
        None = 0,
        Commutation,
        Montage,
        Referent_,
        ReferentEx,
        NotchInterfaceMode
    }

    /// <summary>
    /// An int bit set. The low nibble holds EditEnabled 0x1, ReferentsEnabled 0x2,
    /// ReferentsEditVisible 0x4 and CommutationGalleryShowBiosOnly 0x8. The visibility and editing
    /// bits run from 0x10 up to ReducedSmartCommutations, 0x10000000.
    /// </summary>
    public enum InputControlOptions
    {
        None = 0x0,
        /// <summary>
        /// Resolves to ShortingVisible (0x800), declared further down.
        /// </summary>
        [XmlIgnore] ShortingCheckBoxEnabled = ShortingVisible,
        EditEnabled = 0x1,
        CommutationsVisible = 0x10,
        MontagesVisible = 0x20,
        ReferentsVisible = 0x40,
        SpeedsVisible = 0x80,
        FrequenciesVisible = 0x100,
        GainEEGVisible = 0x200,
        GainPolyVisible = 0x400,
        ShortingVisible = 0x800,
        CommutationsEditVisible = 0x1000,
        MontageEditVisible = 0x2000,
        CommutationsEditEnabled = 0x4000,
        CommutationGalleryShowBiosOnly = 0x8,
        NotchInterfaceMode = 0x40000,
        MontageEditEnabled = 0x8000,
        ReducedSmartCommutations = 0x10000000,
        NoManualMode = 0x10000,
        SensVisible = 0x100000,
        LowPassVisible = 0x200000,
        ReferentsEditVisible = 0x4,
        HighPassVisible = 0x400000,
        IsReadOnly = EditEnabled,
        MontageApplyEnabled = 0x20000,
        NotchVisible = 0x800000,
        MontageEditButtonVisible = MontageEditVisible,
        EditButtonEnabled = EditEnabled,
        ReferentsEnabled = 0x2,
        CommutationEditButtonVisible = CommutationsEditVisible,
        // names the controls read the flags above by
        CommutationGalleryEnabled = CommutationsVisible,
        /// <summary>
        /// Joins two bits: 0x40 | 0x2 = 0x42. A test (x &amp; RefExAssignEnabled) ==
        /// RefExAssignEnabled holds only when both bits are set.
        /// </summary>
        RefExAssignEnabled = ReferentsVisible | ReferentsEnabled,
        needHighPass = HighPassVisible,
        HardGainEEGGalleryEnabled = GainEEGVisible,
        /// <summary>
        /// 0x200 | 0x400 = 0x600, the EEG and poly gain bits together.
        /// </summary>
        GainsEnabled = GainEEGVisible | GainPolyVisible,
        needLowerPass = LowPassVisible,
        /// <summary>
        /// 0x100000 | 0x200000 | 0x400000 | 0x800000 = 0xF00000: the sensitivity bit and the three
        /// filter bits.
        /// </summary>
        ChannelSettingsDefault = SensVisible | LowPassVisible | HighPassVisible | NotchVisible,
        SpeedGalleryEnabled = SpeedsVisible,
        HighPassEnabled = HighPassVisible,
        HardGainPolyGalleryEnabled = GainPolyVisible,
        needSensitivity = SensVisible,
        SamplingFrequencyGalleryEnabled = FrequenciesVisible,
        LowPassEnabled = LowPassVisible,
        FreqsEnabled = FrequenciesVisible,
        SensEnabled = SensVisible,
        needNorchFilter = NotchVisible,
        // option sets: the input settings page shows the default set, and outside its
        // single-page mode also the montage and editing parts (Default)
        InputConfigOptionsDefault = CommutationsVisible | ReferentsVisible | SpeedsVisible | GainEEGVisible | GainPolyVisible | ShortingVisible,
        Default = MontagesVisible | CommutationsEditVisible | MontageEditVisible | CommutationsEditEnabled | MontageEditEnabled,
        NotchEnabled = NotchVisible,
        MontageGalleryEnabled = MontagesVisible,
        MontageEditButtonEnabled = MontageEditEnabled,
        CommutationEditButtonEnabled = CommutationsEditEnabled,
    }

    /// <summary>
    /// A bit set of the interval kinds a tree may offer. Most kinds also have a short alias name.
    /// </summary>
    public enum IntervalChoiceTreeOptions
    {
        [XmlIgnore] Probes = ProbesEnabled,
        ProbesEnabled = 0x1,
        EpochesEnabled = 0x2,
        Epoches = EpochesEnabled,
        EntireEnabled = 0x4,
        Entire = EntireEnabled,
        MarkersEnabled = 0x8,
        ScreenEnabled = 0x10,
        Screen = ScreenEnabled,
        /// <summary>
        /// 0xFF covers the five low kinds (0x1F) and three unnamed bits. It does not cover
        /// OccurrenceSelectionAvailable (0x100) or any bit above it.
        /// </summary>
        AllEnabled = 0xFF,
        Markers = MarkersEnabled,
        /// <summary>Lists of probes and epochs to pick from.</summary>
        ShowListSelectionOptions = ProbesEnabled | EpochesEnabled,
        /// <summary>The spans that need no list: the whole record and the screen.</summary>
        ListSelectionAvailable = EntireEnabled | ScreenEnabled,
        /// <summary>
        /// 0x3 | 0x14 = 0x17: every span kind except markers, so Intervals &amp; MarkersEnabled is
        /// 0.
        /// </summary>
        Intervals = ShowListSelectionOptions | ListSelectionAvailable,
        ShowOccurrence = MarkersEnabled,
        Occurrences = MarkersEnabled,
        OccurrenceSelectionAvailable = 0x100,
        StimulationObjects = 0x200,
        SubTypes = 0x400,
        ScreenAsPage = 0x10000,
        Document = ScreenAsPage
    }

    /// <summary>
    /// Item kinds numbered in order from None (0) to Dummy (13).
    /// </summary>
    public enum IntervalTreeItemType
    {
        None = 0,
        AllProbes,
        AllEpoches,
        Probe,
        Epoch,
        EpochesInProbe,
        Label,
        Markers,
        LeftMarker,
        RightMarker,
        Entire,
        Screen,
        Others,
        Dummy
    }

    /// <summary>
    /// On is 0, so a default or unset value reads as On.
    /// </summary>
    public enum ThresholdAvailabilityState
    {
        On = 0,
        Off
    }
}

namespace Ralvidor.EEG9.Dialogs.Wizard
{
    /// <summary>
    /// Backed by byte, and the high hex digit groups the pages. Hardware, input and protocols are
    /// 0x1–0x3, impedance pages 0x10–0x13, patient and session 0x20–0x21, record and final 0x40 and
    /// 0x42, and Quit 0x80. For any impedance page, (page &amp; 0xF0) == 0x10.
    /// </summary>
    public enum WizardPageType : byte
    {
        Default = 0x0,
        Unknown = 0xFF,
        Hardware = 0x1,
        InputParameters = 0x2,
        BioProtocols = 0x3,
        Impedance1 = 0x10,
        Impedance2 = 0x11,
        ImpedanceIntegrated = 0x12,
        ImpedanceData = 0x13,
        PatientData = 0x20,
        SessionData = 0x21,
        Record = 0x40,
        Final = 0x42,
        Quit = 0x80
    }

    /// <summary>
    /// Plain codes 0 to 7 written in hex. BiofeedbackPrimary (0x03) equals Free | Ambulatory, so
    /// these values can't be combined as flags.
    /// </summary>
    public enum WizardGlobalMode
    {
        Empty = 0x00,
        Free = 0x01,
        Ambulatory = 0x02,
        BiofeedbackPrimary = 0x03,
        BiofeedbackSecondary = 0x04,
        PSG = 0x05,
        ImpedanceStandalone = 0x06,
        Information = 0x07
    }

    public enum SwitchPageMode
    {
        Interaction,
        Setup,
        Cancel
    }
}

namespace Ralvidor.EEG9.GridEditor
{
    public enum NumericFormattingOptions
    {
        None = 0x0,
        ZeroIsPause = 0x1,
        /// <summary>
        /// Another name for ZeroIsPause (0x1), so setting either sets both.
        /// </summary>
        EmptyIfZero = ZeroIsPause
    }

    public enum SelectRowsWithElectrodeMode // bit flags
    {
        [XmlIgnore] Nothing = None,
        None = 0x0,
        IncludingPrimary = 0x1,
        IncludingSecondary = 0x2,
        PrimaryOrSecondary = 0x4,
        SecondaryOrPrimary = 0x8,

        /// <summary>
        /// 1 + 2 = 3. The bits don't overlap, so + gives the same result as |. PrimaryOrSecondary
        /// and SecondaryOrPrimary (0x4 and 0x8) lie outside Any.
        /// </summary>
        Any = IncludingPrimary + IncludingSecondary
    }

    public enum GridContextMenuOptions
    {
        None = 0x0,
        SelectionEnabled = 0x1,
        UsingEnabled = 0x2
    }

    /// <summary>
    /// Each command field sits in its own hex digit. Select commands use bits 16–19, colour and
    /// usage bits 20–23, group commands bits 24–27, and assignment bits 28–30. So SelectLeft |
    /// GroupAddNew = 0x1020000 splits back into 0x20000 under SelectMask and 0x1000000 under
    /// GroupMask.
    /// </summary>
    public enum GridContextMenuCommand
    {
        SelectAll = 0x0010000,
        SelectLeft = 0x0020000,
        SelectRight = 0x0030000,
        SelectEEG = 0x0040000,
        SelectComplex = 0x0050000,
        /// <summary>
        /// Equal to SelectMask, so (cmd &amp; SelectMask) == Deselect only when all four select
        /// bits are set.
        /// </summary>
        Deselect = 0x00F0000,
        SelectMask = 0x00F0000,
        /// <summary>
        /// The next digit holds SetColor 1, SetStandardGroup 2, UsingAll 3, UsingNone 4 and Remove
        /// 8. No mask member names this digit.
        /// </summary>
        SetColor = 0x0100000,
        SetStandardGroup = 0x0200000,
        UsingAll = 0x0300000,
        UsingNone = 0x0400000,
        Remove = 0x0800000,
        GroupAddNew = 0x1000000,
        GroupAddRandom = 0x2000000,
        GroupRemove = 0x3000000,
        GroupSettings = 0x4000000,
        GroupSetExisting = 0x5000000,
        GroupSetFromDepo = 0x6000000,
        /// <summary>
        /// Group commands are codes 1 to 6 in this digit; GroupSettings &amp; GroupMask is
        /// 0x4000000.
        /// </summary>
        GroupMask = 0xF000000,
        SetReferentAs = 0x10000000,
        AssignDefault = 0x20000000,
        /// <summary>
        /// 0x20000000 + 0x10000000 = 0x30000000, the same bits as AssignDefault | SetReferentAs.
        /// </summary>
        AssignDefaultX = AssignDefault + 0x10000000,
        AssignStraightX = 0x40000000,
        /// <summary>
        /// Covers bits 16–30, where every command above lies. The low 16 bits fall outside it, and
        /// masking with it keeps only the command fields.
        /// </summary>
        CommandMask = 0x7FFF0000
    }

    /// <summary>
    /// A uint bit set of what a grid lets the user change. None, Ignored, Nothing and NoEdition are
    /// all 0.
    /// </summary>
    public enum GridEditMode : uint
    {
        [XmlIgnore] None = Nothing,
        [XmlIgnore] Ignored = Nothing,
        Nothing = 0x0,
        NoEdition = Nothing,
        AddEnabled = 0x1,
        RemoveEnabled = 0x2,
        [XmlIgnore] AllowUsed = CellUsing,
        MoveEnabled = 0x4,
        CellUsing = 0x1000,
        UsageWriteable = CellUsing,
        CheckboxActive = CellUsing,
        EnableDisableGroups = CellUsing,
        CellName = 0x2000,
        AllowNames = CellName,
        [XmlIgnore] AllowGroups = CellOther,
        [XmlIgnore] ChangeColor = CellOther,
        [XmlIgnore] Data = CellOther,
        CellOther = 0x4000,
        [XmlIgnore] AllowPassive = CellConnections,
        [XmlIgnore] Connections = CellConnections,
        CellConnections = 0x8000,
        /// <summary>Electrodes may be picked and joined on the head picture.</summary>
        Head = 0x10000,
        /// <summary>
        /// Sets every bit of the uint, so x &amp; All == x, and All.HasFlag(x) holds for every
        /// member.
        /// </summary>
        All = 0xFFFFFFFF
    }
}

namespace Ralvidor.EEG9.InstanceCoordinator
{
    /// <summary>
    /// Plain codes 0–3 in a uint. Viewer is an alias of View (3), and Entire, at 0, is the default
    /// value.
    /// </summary>
    public enum ApplicationModuleType : uint
    {
        Entire = 0x0U,
        Process = 0x1U,
        Input = 0x2U,
        View = 0x3U,
        Viewer = View
    }
}

namespace Ralvidor.EEG9.BioFeedback
{
    public enum BFBCalibrationBound
    {
        DoesNotMatter = 0,
        High,
        Low
    }

    /// <summary>
    /// Unknown is 0, the default; Picture, Audio and Video follow as 1 to 3.
    /// </summary>
    public enum MediaSwitcherType : int
    {
        Unknown = 0,
        Picture,
        Audio,
        Video
    }

    /// <summary>
    /// AutoShow (1) and AutoHide (2) come first, then the single bits 4, 8 and 128. The value 3,
    /// AutoShow | AutoHide, has no name.
    /// </summary>
    public enum PresenterWindowMode
    {
        DoesNotMatter = 0,
        AutoShow,
        AutoHide,
        HorDockEnabled = 4,
        External = 8,

        Unavailable = 128
    }

    /// <summary>
    /// Backed by byte. All (0xFF) also sets 0x80, which has no member of its own.
    /// </summary>
    public enum BiofeedbackControlFormUpdateFlags : byte
    {
        All = 0xFF,
        /// <summary>
        /// Gauge through Error take the bits 0x1 to 0x40. For example, Gauge | Time = 0x3 asks for
        /// two parts of the form, and All asks for every part.
        /// </summary>
        Gauge = 0x1,
        [XmlIgnore] LocalTimer = Time,
        Time = 0x2,
        EdgeADBParams = 0x4,
        EdgeControlButtons = 0x8,
        Formula = 0x10,
        ControlButtons = 0x20,
        Error = 0x40,
        ALL = All,
        Formulae = Formula,
        ErrorControl = Error
    }

    public enum FactorTreatMode
    {
        Ignore = 0,
        Instant,
        Fade,
        Effect,
        /// <summary>
        /// Set explicitly to Ignore (0) rather than following Effect as 4.
        /// </summary>
        Bypass = Ignore
    }

    public enum PresenterFullScreenFormMode
    {
        Strandard = 0,
        FullScreen,
        DimmingForm
    }

    public enum PresenterStageCondition
    {
        Unknown = 0,
        Valid,
        Invalid,
        Blank,
        Off
    }

    public enum PresenterErrorButtonMode
    {
        None = 0,
        LaunchScenarioSettings,
        LaunchPresenterSettings,
        LaunchLicenseSettings,
        ErrorDetails
    }

    /// <summary>
    /// Each media kind has its own hex digit. Picture codes 1–5 sit in the lowest digit, audio in
    /// the second, video in the third, player in the fourth and game in the fifth. So
    /// AudioFileLoadError | PictureFileNotSelected = 0x31, which splits into 0x1 under PictureMask
    /// and 0x30 under AudioMask.
    /// </summary>
    public enum PresenterErrorCode
    {
        OK = 0x0,

        PictureFileNotSelected = 0x1,
        PictureFileDoesNotExists = 0x2,
        PictureFileLoadError = 0x3,
        PictureFileListEmpty = 0x4,
        PicturePreloadUnknown = 0x5,
        PictureMask = 0xF,

        AudioFileNotSelected = 0x10,
        AudioFileDoesNotExists = 0x20,
        AudioFileLoadError = 0x30,
        AudioFileListEmpty = 0x40,
        AudioMask = 0xF0,

        VideoFileNotSelected = 0x100,
        VideoFileDoesNotExists = 0x200,
        VideoFileLoadError = 0x300,
        VideoFileListEmpty = 0x400,
        VideoMask = 0xF00,

        /// <summary>
        /// Player codes use the fourth digit, 0x1000–0x3000, which no mask member names.
        /// </summary>
        PlayerDoesNotExists = 0x1000,
        PlayerException = 0x2000,
        PlayerUnknownError = 0x3000,

        GameFileNotSet = 0x10000,
        GameFileNotFound = 0x20000,
        GameFileLoadError = 0x30000,
        GameVideoSystemError = 0x40000,
        GameMediaFoundationError = 0x50000,
        GameVersionInvalid = 0x60000,
        GameResourceError = 0x70000,
        GameMask = 0xF0000,

        /// <summary>
        /// 0x7FFFFFFF, the largest int, sets every digit field. Masked with PictureMask it gives
        /// 0xF, which is no picture code.
        /// </summary>
        PresenterUnknownError = 0x7FFFFFFF
    }
}

namespace Ralvidor.EEG9.BioFeedback
{
    public enum BioFeedbackPresenterState
    {
        Stopped = 0,
        Started,
        Closed
    }
}

namespace Ralvidor.EEG9.Dialogs
{
    public enum GaugeWidthMode
    {
        Fixed,
        Flexible
    }
}

namespace Ralvidor.EEG9.Controls.HeadControl_
{
    public enum HeadGridDrawMode
    {
        None = 0,
        SphereProjection10_10,
        SphereProjectionRegular
    }

    /// <summary>
    /// Backed by byte, with None 0, Service 1 and Full 2.
    /// </summary>
    public enum HeadInteractionLevel : byte
    {
        None = 0,
        Service = 1,
        Full = 2
    }
}

namespace Ralvidor.EEG9.Dialogs.ElectrodeGroups
{
    public enum GroupCommandSource
    {
        ElectrodeEditor,
        MontageEditor,
        ElectrodeDepository
    }
}

namespace Ralvidor.EEG9.Controls.HeadControl_
{
    /// <summary>
    /// Plain codes 0 to 7, not bits; for example, Unregistered (0x03) equals Valid | Invalid.
    /// </summary>
    public enum ConnectionCapMode
    {
        /// <summary>No cap drawn; Arrow marks the end of a lead whose electrode has a problem.</summary>
        [XmlIgnore] Nothing = None,
        None = 0x00,
        Valid = 0x01,
        Invalid = 0x02,
        Unregistered = 0x03,
        Service = 0x04,
        Excluded = 0x05,
        Disabled = 0x06,
        Arrow = 0x07
    }

    /// <summary>
    /// Byte bits 0x1 to 0x8, with no zero member, so default(ArrangeAlignMode) is a value with no
    /// name.
    /// </summary>
    public enum ArrangeAlignMode : byte
    {
        CenterOwnRect = 0x01,
        CenterMainRect = 0x02,
        Near = 0x04,
        Far = 0x08
    }

    public enum ElectrodeCountAlignMode : byte
    {
        GridCount = 0x00,
        TotalCount = 0x01
    }

    /// <summary>
    /// Left, Top, Right and Bottom are 0 to 3, then Central 4 and Whole 5.
    /// </summary>
    public enum HeadLayoutRectType : int
    {
        Left = 0,
        Top = 1,
        Right = 2,
        Bottom = 3,
        Central = 4,
        Whole = 5
    }

    /// <summary>
    /// Sections are told apart by a side bit (21 left, 22 right, 23, 24, 25, 27, 28, 29), a 3-bit
    /// code in bits 8–10, and bit 0. For example, PUREEEG = 0x101 and ComplexValidL1 = 0x200401.
    /// </summary>
    public enum ElectrodeArrangeSectionType : int
    {
        PUREEEG = (1 << 8) | 1,
        CommonDummyCenterH = (1 << 10) | (1 << 9) | (1 << 8) | 1,

        ComplexCenterV = (1 << 12) | 1,

        /// <summary>
        /// The left complex rows share bit 21 and carry codes 4, 3, 5 and 6 in bits 8–10 with bit 0
        /// set. SideL has code 7 with bit 0 clear, 0x200700.
        /// </summary>
        ComplexValidL1 = (1 << 21) | (1 << 10) | 1,
        ComplexValidL2 = (1 << 21) | (1 << 9) | (1 << 8) | 1,
        ComplexInvalidL1 = (1 << 21) | (1 << 10) | (1 << 8) | 1,
        ComplexInvalidL2 = (1 << 21) | (1 << 10) | (1 << 9) | 1,
        SideL = (1 << 21) | (1 << 10) | (1 << 9) | (1 << 8),

        /// <summary>
        /// The right rows use bit 22 with codes 1, 2, 3 and 4. ComplexInvalidR1 (0x400301) thus
        /// differs from ComplexValidL2 (0x200301) only in its side bit. SideR is 0x400700.
        /// </summary>
        ComplexValidR1 = (1 << 22) | (1 << 8) | 1,
        ComplexValidR2 = (1 << 22) | (1 << 9) | 1,
        ComplexInvalidR1 = (1 << 22) | (1 << 9) | (1 << 8) | 1,
        ComplexInvalidR2 = (1 << 22) | (1 << 10) | 1,
        SideR = (1 << 22) | (1 << 10) | (1 << 9) | (1 << 8),

        UnsettledBottom_ = (1 << 23) | (1 << 8),
        
        BioCentralValid = (1 << 24) | (1 << 8) | 1,
        BioBottomValid = (1 << 24) | (1 << 9),
        BioValidN_ = (1 << 24) | (1 << 10),

        UnsettledSide = (1 << 25) | (1 << 8),

        BioFlexibleValid_ = (1 << 28) | (1 << 9),
        BioFlexibleInvalid_ = (1 << 28) | (1 << 9) | (1 << 8),

        UnsettledTop = (1 << 29) | (1 << 11),

        Separator = (1 << 27) | (1 << 11) | (1 << 8),

        /// <summary>
        /// 0x0FFFFFFF sets bits 0–27. The bio flexible and UnsettledTop sections use bits 28 and
        /// 29, outside it.
        /// </summary>
        Unknown = 0x0FFFFFFF,
        /// <summary>
        /// Equals bit 0. x &amp; Main is non-zero for PUREEEG, CommonDummyCenterH, ComplexCenterV,
        /// BioCentralValid, every Complex row and Unknown. It is zero for the Side, Unsettled,
        /// other Bio and Separator values.
        /// </summary>
        Main = 0x01
    }

    /// <summary>
    /// Plain byte codes, not distinct bits: 17 (0x11) and 33 (0x21) share bit 0x1.
    /// </summary>
    public enum ElectrodeArrangeMode : byte
    {
        None = 0,
        InGridFixedColCount = 17,
        InListFixedColCount = 33,
        InListFlexibleColCount_ = 52
    }

    /// <summary>
    /// One byte bit per layer, 0x1 to 0x8, so several layers can be named in one value.
    /// </summary>
    public enum HeadControlLayerType : byte
    {
        Background = 0x01,
        ConnectionsAndElectrodes = 0x02,
        ElectrodeHighlight = 0x04,
        DynamicLines = 0x08,
        /// <summary>The top layer of a head's list, clear but for the highlights drawn on it (an impedance head's values, an edit's marks).</summary>
        TopInvisibleOverlay = ElectrodeHighlight,
        EditHighlight = ElectrodeHighlight
    }

    /// <summary>
    /// A byte bit set. EditConnection takes the top bit, 0x80, and the SingleClick names reuse the
    /// Electrode and Connections bits.
    /// </summary>
    public enum HeadSelectMode : byte
    {
        None = 0x00,
        Electrode = 0x01,
        ElectrodeSingleClick = Electrode,
        ElectrodeDoubleClick = 0x02,
        Group = 0x04,
        Connections = 0x10,
        ConnectionSingleClick = Connections,
        Highlight = 0x20,
        AnchorMove = 0x40,
        EditConnection = 0x80
    }

    public enum HeadEditMode : byte
    {
        None = 0x00,
        EditConnection = 0x01,
        EditElectrode = 0x10
    }

    public enum HeadConnectionDrawMode : byte
    {
        None = 0x00,
        PrimaryElectrode = 0x01,
        SecondaryElectrode = 0x02,
        Line = 0x10,
        Arrow = 0x20,
        /// <summary>
        /// 0xFF sets every bit of the byte, so it covers the four named bits 0x01, 0x02, 0x10 and
        /// 0x20.
        /// </summary>
        All = 0xFF
    }

    public enum ElectrodeConnectionState
    {
        OK = 0,
        InvalidAsFirst,
        InvalidAsSecond,
        StraightExists,
        Self,
        Error
    }

    /// <summary>
    /// Byte bits: Default 0x1 and Banner 0x2 low, and Electrodes, Connections and Impedances at
    /// 0x10 to 0x40.
    /// </summary>
    public enum HeadActiveMode : byte
    {
        None = 0x00,
        Default = 0x01,
        Banner = 0x02,
        Electrodes = 0x10,
        Connections = 0x20,
        Impedances = 0x40
    }

    public enum ElectrodeArrangeState
    {
        Unassigned,
        Match,
        Mismatch,
        Accepted
    }
}

namespace Ralvidor.EEG9.Controls.Media
{
    public enum SlideDirection
    {
        LeftToRight = 0,
        BottomToTop = 1
    }
}

namespace Ralvidor.EEG9.BioFeedback
{
    public interface IMediaPlayerable
    {
        Ralvidor.EEG9.Media.MediaPlayerDispatcher GetMediaDispatcher();
    }
}

namespace Ralvidor.EEG9.Managers
{
    public enum FeedbackСontrolMode
    {
        Manual,
        Scenario,
        Stop
    }

    public enum EngageInputMode
    {
        File,
        Device,
        Auto
    }

    /// <summary>
    /// Byte bits EEG 1, BFB 2 and PULSE 16.
    /// </summary>
    public enum GlobalDeviceModeFlags : byte
    {
        UNKNOWN = 0,
        EEG = 1,
        BFB = 2,
        PULSE = 16,
        // the names the wizard and montage pages test: a smart device in bio mode carries its
        // montage, any other EEG device its cap; both take a commutation
        IsMontage = BFB,
        IsCap = EEG,
        /// <summary>
        /// 1 | 2 = 3. With EEG | PULSE (0x11), masking leaves 0x1, which is EEG and so also IsCap.
        /// </summary>
        DeviceModeCommMask = EEG | BFB
    }

    /// <summary>
    /// Explicit codes 0 to 3, Selected first.
    /// </summary>
    public enum DeviceDescriptionEngageMode : int
    {
        Selected = 0,
        Active = 1,
        Auto = 2,
        Idle = 3
    }

    public enum BioProtocolError : int
    {
        OK = 0,
        ProtocolNotDefined = 1,

        /// <summary>
        /// Follows ProtocolNotDefined and so is 2. The rest count on to ExpressionError at 7.
        /// </summary>
        SessionError,
        ParametersError,
        AppointmentError,
        FormulaError,
        BandsError,
        ExpressionError
    }

    public enum BFBCalibrationState : int
    {
        /// <summary>
        /// Unknown (0) is the default, so a fresh value reads Unknown rather than None (1).
        /// </summary>
        Unknown = 0,
        None,
        OK,
        InProgress
    }
}

namespace Ralvidor.EEG9.Dialogs
{
    public enum SplashMode
    {
        Creating,
        /// <summary>
        /// Starting aliases Creating (0), so Showing, which follows it, is 1, then Hiding 2 and
        /// Closed 3.
        /// </summary>
        Starting = Creating,
        Showing,
        Hiding,
        Closed
    }

    /// <summary>
    /// Short bits grouped by hex digit: group and gain in the lowest, the three filters in the
    /// second, and invert and sensitivity lock in the third.
    /// </summary>
    public enum LeadGroupParameterType : short
    {
        Unknown = 0,
        GroupID = 0x1,
        Gain = 0x2,
        LowFilter = 0x10,
        HighFilter = 0x20,
        NotchFilter = 0x40,
        Invert = 0x100,
        SensLock = 0x200
    }

    public enum BarMode
    {
        Up = 0,
        Down = 1
    }

    public enum InfoPanelContentState
    {
        /// <summary>
        /// Off aliases Blank (0); Input is 1 and View 2.
        /// </summary>
        [XmlIgnore] Off = Blank,
        Blank = 0,
        Input,
        View,
    }

    internal enum ScriptError
    {
        OK = 0,
        Unckecked,
        NotAvailable,
        InputModeInvalid,
        InputModeNone,
        InputModeWrong
    }

    /// <summary>
    /// All, EEG and BIO are 0 to 2, then ACTIVEREF 10 and N 11.
    /// </summary>
    public enum SelectionChannelSet
    {
        All = 0,
        EEG = 1,
        BIO = 2,
        ACTIVEREF = 10,
        N = 11
    }
}

namespace Ralvidor.EEG9.ERP
{
    /// <summary>
    /// Plain codes numbered from 0 in declaration order, as are the other ERP enums here.
    /// </summary>
    internal enum ERPProgramStartingupState
    {
        TRY_TO_START_PROGRAM,
        TEST_LOADING,
        LAUNCH_FAILED,
        LAUNCH_SUCCEEDED,
        START_CONST_COMPONENT_DELETE,
        CALIBRATION_STOPED,
        COMMAND_PAUSE,
        END_COMMAND_PAUSE,
        COMMAND_STOP,
        MODULE_STOPPED
    }

    internal enum ERPControllerErrors
    {
        PROTECTION_RESTRICTED,
        WRONG_DISPLAY,
        WRONG_TEST_INFO,
        WRONG_TEST_DURATIONS,
        ERP_MODULE_LOAD_FAIL,
        TRIAL_MISSED,
        TEST_EXECUTION_BREAKED,
        ERROR_DURING_POSTPROCESSING
    }

    internal enum EEGState
    {
        FreeState,
        PostProcessState,
        TestPerformed,
        WaitForExternalLaunchStopping,
        WaitForStopping,
        WaitForTestFinished,
        WaitStartOfERP,
        WaitConstComponentsDeleted
    }
}

namespace Ralvidor.EEG9.ERP.PostProcessing
{
    internal enum CheckLimitResultType
    {
        GOOD,
        BAD,
        VERY_BAD
    }
}

namespace Ralvidor.EEG9.ERP.PostProcessing.View
{
    /// <summary>
    /// With [Flags], ToString lists the set names; PRF_CLIENT | PRF_CHILDREN (20) prints
    /// "PRF_CLIENT, PRF_CHILDREN". The values match the Win32 PRF_ flags of WM_PRINT and
    /// WM_PRINTCLIENT.
    /// </summary>
    [Flags]
    public enum DrawingOptions
    {
        PRF_CHECKVISIBLE = 1,
        PRF_NONCLIENT = 2,
        PRF_CLIENT = 4,
        PRF_ERASEBKGND = 8,
        PRF_CHILDREN = 16,
        PRF_OWNED = 32
    }
}

namespace Ralvidor.EEG9.ERP.PresentationServiceControlling
{
    internal enum ERPProgramState
    {
        LOAD_FAILED,
        MODULE_PAUSED,
        MODULE_RUNNING,
        MODULE_STOPPED,
        MODULE_CALIBRATION,
        СONST_COMPONENTS_DELETE,
        MODULE_CALIBRATION_STOPED,
        MODULE_END_PAUSE
    }
}

namespace Ralvidor.EEG9.ERP.SignalProcessing
{
    internal enum ProbePoints
    {
        AverageOutput, EdgeDetector, ImpulseDetectorLPFOutput, ImpulseDetectorOutput, 
        /// <summary>
        /// These two keep their values 4 and 5, but any use of them draws the compiler's obsolete
        /// warning.
        /// </summary>
        [Obsolete] SchmittTriggerOutput, 
        [Obsolete] RisingEdgeDetectorOutput
    }
}

namespace Ralvidor.EEG9.LSL
{
    /// <summary>
    /// Codes 0 to 5 in order, from Created through Opening, Opened, Failed and Closing to Closed.
    /// </summary>
    public enum LslStatus
    {
        Created,
        Opening,
        Opened,
        Failed,
        Closing,
        Closed
    }
}
