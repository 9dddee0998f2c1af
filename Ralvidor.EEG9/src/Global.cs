using System;
using System.Diagnostics;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Windows.Forms;

using Microsoft.Win32;

using Elegant.Ui;

using MediaLibraryContracts;
using Ralvidor;
using Ralvidor.Essentials;
using Ralvidor.Parameters;
using System.Xml.Serialization;

namespace Ralvidor.EEG9
{
    // Определяет иерархию бэкапов:
    public enum BackUpState
    {
        None = 0,       // нет бэкапа
        Opened,         // Опен
        Closed,         // Данные закрываются
        Retired         // и должны быть удалены
    }
    public enum CheckedStateChange
    {
        Unknown,
        Unchanged,
        WasChecked,
        WasUnchecked
    }
    public enum ConfigInitState
    {
        // Биты состояния
        Unknown = 0,

        // Исполнительные
        OK = 0x01,                  // Всё нормально. Сигнал, если нужно
        /// <summary>
        /// Bit flags: the low bits give the outcome and the high nibble, within MigratedMask, gives
        /// the migration state.
        /// </summary>
        Fail = 0x08,                // Тут нет конфигурации или разборка не удалась
        Reset = 0x10,               // Инициализация совпала с состоянием

        // Состояния
        Absent = 0x20,              // Директории отсутствует
        /// <summary>
        /// 0x30 combines Absent and Reset, so it also matches tests for either bit alone.
        /// </summary>
        ReadError = Absent | Reset, // Произошла ошибка при чтении
        Updgrade = 0x40,            // Загрузка, апгреид, потом запись
        /// <summary>
        /// 0x50 includes the Upgrade bit 0x40, so a mask test for Upgrade also matches Replace.
        /// </summary>
        Replace = 0x50,             // Директории не было. Создаем по патерну.

        /// <summary>
        /// Mask 0xF0 selects the state bits from Reset up to Upgrade and drops the outcome bits.
        /// </summary>
        MigratedMask = 0xF0,
    }
    public enum ContainerProcessMode
    {
        [XmlIgnore] Paint = Draw,
        Draw = 0,
        Full = Draw,
        Measure = 1,
    }
    public enum ContentDockMode
    {
        // -- Варианты состояния окон --
        Unknown = 0x0,
        Float = 0x1,                // Диалог (Диалого-подобное окно)

        DockTopAutoHide = 0x2,      // Скрытый диалог, свёрнтый до кнопки на панели лезвия сверху
        DockLeftAutoHide = 0x3,     // Скрытый диалог, свёрнтый до кнопки на панели лезвия слева
        DockBottomAutoHide = 0x4,   // Скрытый диалог, свёрнтый до кнопки на панели лезвия снизу
        DockRightAutoHide = 0x5,    // Скрытый диалог, свёрнтый до кнопки на панели лезвия справа

        DockTop = 0x7,              // Диалог пристегнутый по верхней границе основного окна
        DockLeft = 0x8,             // Диалог пристегнутый по левой границе основного окна
        DockBottom = 0x9,           // Диалог пристегнутый по нижней границе основного окна
        DockRight = 0xa,            // Диалог пристегнутый по правой границе основного окна

        Hidden = 0xb,

        // Документы
        DocumentPrimaryPane = 0x6,            // MainForm docking layout identication 
        DocumentSecondaryPane = 0x1002,       // Выпадающий блокнот документов
    }
    // Типы окон в DockPanel
    public enum ContentType
    {
        Unknown = 0, 
        // Variants, указываемые в ключах реестра для выстраивания окна по-умолчанию
        // They are used in REG Keys
        EEGWindow = 1,
        EEGWindow_Components = 2,
        EEGWindow_Review = 3,
        ConclusionWindow = 4,
        ProcessingWindow = 5,
        TrendWindow = 6,
        [XmlIgnore] StampTable = EventsWindow,
        EventsWindow = 7, 
        [XmlIgnore] NavigationWindow = NavigatorWindow,
        NavigatorWindow = 8,
        [XmlIgnore] VideoWindow_Patient = MediaWindow1,
        MediaWindow1 = 9,
        [XmlIgnore] VideoWindow_Experimentor = MediaWindow2,
        MediaWindow2 = 10,
        [XmlIgnore] QuickMeasureWindow = MeasureInfoPanel,
        MeasureInfoPanel = 11,
        [XmlIgnore] BodyPosWindow = BodyPosInfoPanel,
        BodyPosInfoPanel = 12,
        [XmlIgnore] PulseOxyWindow = PulseOxyInfoPanel,
        PulseOxyInfoPanel = 13,
        [XmlIgnore] SpectrumWindow = SpectrumInfoPanel,
        SpectrumInfoPanel = 14,
        [XmlIgnore] TopoWindow = TopoInfoPanel,
        TopoInfoPanel = 15,
        ToolWindow = 16,
        BFBControlPanel = 17,
        BioFeedbackControlWindow = BFBControlPanel,
        BFBPresentationPanel = 18,
        // The names the layout policies use for the windows above.
        BioFeedbackPresentationWindow = BFBPresentationPanel
    }
    public enum HardwareType : byte
    {
        Unknown = 0x00,
        Primary = 0x01,
        Companions = 0x02,
        Secondary = 0x04,
        Auxillary = Companions,
        MainAndAux = Primary | Secondary,
    }
    /// <summary>
    /// Role values are bit flags; Incompatible is zero, so it cannot be tested with a bitwise AND.
    /// </summary>
    public enum CompabilityRole : uint
    {
        Incompatible = 0x00000000,

        Master = 0x00000001,
        Slave = 0x00000002,

        Connectable = 0x00001000,
        Disabled = 0x20000000,
        Unknown = 0x40000000,
        Undetermined = 0x80000000,
    }
    public enum DeviceCheckBoxFlags : byte
    {
        None = 0x00,
        PrimaryVisible = 0x01,
        SecondaryVisible = 0x02,
        PrimaryEnabled = 0x10,
        SecondaryEnabled = 0x20,
    }
    public enum DevicePropertyState
    {
        OK = 0,
        Warning = 1,
        Critical = 2,
        Recording = 3,
        Busy = 4,
        Error = 9
    }
    public enum DevicePropertyType : uint
    {
        None = 0,
        Name = 0x000001,
        Serial = 0x000002,
        Version = 0x000004,
        BrainMasterSerial = 0x000010,
        BrainMasterCodeKey = 0x000020,
        FirmwareVersion = 0x000040,
        FirmwareVersionBase = 0x000080,
        Interface = 0x000100,
        AdapterSerial = 0x000200,
        Address = 0x000400,
        FirmwareUpdateMode = 0x000800,
        InternalStatusRecordState = 0x001000,
        InternalStatusCardState = 0x002000,
        InternalBatteryState = 0x004000,
        StandByTimeOut = 0x008000,
        Band = 0x010000,
        Frequency = 0x020000,
        Status = 0x040000,
        DownSampling = 0x080000,
        Separator = 0x10000000,
        /// <summary>
        /// 0xFFFFF1FF clears bits 0x200, 0x400 and 0x800: AdapterSerial, Address and
        /// FirmwareUpdateMode. Interface (0x100) stays set.
        /// </summary>
        AllExceptInterface = 0xFFFFF1FF, // без AdapterSerial, Address & FirmwareUpdateMode 
        /// <summary>
        /// 0xFFF3FFFF clears 0x40000 (Status) and 0x80000.
        /// </summary>
        AllExceptStatus = 0xFFF3FFFF,
        All = 0xFFFFFFFF,
    }
    public enum DeviceStatusStateType : byte
    {
        Unknown = 0,
        Battery1, // "внутреннй" аккумулятор
        Battery2,
        Battery3,
        MemoryCard1,
        MemoryCard2,
    }
    public enum DocumentOptionsFlags : uint
    {
        None = 0x00,

        TemporaryDocument = 0x10,
        CompletedDocument = 0x20,
        ResurrectedDocument = 0x40,
        GeneratedDocument = 0x80,

        VideoFunctionAvailable = 0x1000,

        AutoStart = 0x1000000,
        AutoRecord = 0x2000000,
        AutoReconstructRoot = 0x8000000,
        /// <summary>
        /// AutoMask 0x0F000000 covers AutoStart, AutoRecord and AutoReconstructRoot, plus the
        /// unused bit 0x4000000.
        /// </summary>
        AutoMask = 0x0F000000,
    }
    public enum ElectrodeGlowMode
    {
        None = 0,
        Referent,
        Group
    }
    public enum ElectrodeOutLetMode
    {
        /// <summary>No outlet state given: the electrode is drawn as a valid one.</summary>
        [XmlIgnore] None = Valid,
        Valid = 0,
        Normal = Valid,
        Unregistered,
        Invalid,
        Service,
        Excluded,
        Disabled,
    }
    public enum ErrorControlButtonMode
    {
        None = 0,
        Update,
        VideoSettings,
        Reconnect,
        LicenseSettings
    }
    // Enumeration
    public enum FeatureListAlign
    {
        Left = 0,
        LeftTabbed = 1,
        CenterTabbed = 2,
        Right = 3,
        SnapLeft,
        SnapRight
    }
    // Hardware identification
    public enum HardwareIdentifyMode
    {
        Off = 0,
        [XmlIgnore] CurrentCompatibleOnly = BundleCategory,
        BundleCategory = 1,
        [XmlIgnore] ALL = AllPossible,
        AllPossible = 2,
        [XmlIgnore] FORCED = Checked,

        /// <summary>
        /// Values up to 2 are modes; 0x08 and above are flags that may be combined with them.
        /// </summary>
        Checked = 0x08,
        // names the detector and the hardware page use
        [XmlIgnore] PRIMARY = PrimaryBundle,
        [XmlIgnore] SECONDARY = SecondaryBundle,
        [XmlIgnore] AllPrimaryCompatible = PrimaryBundle,
        PrimaryBundle = 0x10,
        SecondaryBundle = 0x20,
        UsedAlways = 0x40,
    }
    public enum MediaCommandsUpdateOptions : uint
    {
        None = 0,

        RecEnabled = 0x00000001,
        RecChecked = 0x00000002,

        PlaybackTrackEnabled = 0x00000010,
        PlaybackBothEnabled = 0x00000020,
        PlaybackTrackChecked = 0x00000040,
        PlaybackBothChecked = 0x00000080,

        StepEnabled = 0x00000100,
        FullScreenChecked = 0x00000200,
        MuteChecked = 0x00000400,

        LightEnabled = 0x00000800,
        PTZEnabled = 0x00001000,

        SpeedIncEnabled = 0x00002000,
        SpeedDecEnabled = 0x00004000,

        LightChecked = 0x800000,

        /// <summary>
        /// Exactly one speed bit is expected; SpeedMask extracts it from the other option flags.
        /// </summary>
        Speed_m4 = 0x01000000,
        Speed_m2 = 0x02000000,
        Speed_m1 = 0x04000000,
        Speed_Norm = 0x08000000,
        Speed_p1 = 0x10000000,
        Speed_p2 = 0x20000000,
        Speed_p4 = 0x40000000,

        SpeedMask = Speed_m4 | Speed_m2 | Speed_m1 | Speed_Norm | Speed_p1 | Speed_p2 | Speed_p4,
    }
    public enum MediaControllerCommand : uint
    {
        Stop = 0,
        Pan = 1,
        Zoom = 2,
        PicturePan = 4,
        RegionHighlight = 5,
        RecordIcon = 6,
        PictureZoom = 7,
        UpdateSize = 8,
        SetPictureCrop = 9,
        GetPictureCrop = 10,
        Speed = 11,
        Step = 12,
        Volume = 13,
        Mute = 14,

        /// <summary>
        /// The low 16 bits carry the command code; direction and Continuous are flags in the high
        /// bits.
        /// </summary>
        CommandMask = 0xffff,

        Up = 0x00100000,
        Down = 0x00200000,
        Left = 0x00400000,
        Right = 0x00800000,

        /// <summary>
        /// H mask 0xC00000 covers Left and Right; V mask 0x300000 covers Up and Down.
        /// </summary>
        DirectionHMask = 0x00c00000,
        DirectionVMask = 0x00300000,

        Continuous = 0x10000000,

        /// <summary>A pan-tilt move in the direction given; Stop (None) ends the move.</summary>
        Directive = 0x20000000,
        None = Stop,

        /// <summary>Playback steps: a frame back or forward; DecreaseSpeed with either steps back.</summary>
        Backward = 0x01000000,
        Forward = 0x02000000,
        DecreaseSpeed = 0x04000000,
    }
    public enum MediaControllerRunState
    {
        None = 0,
        Start_,
        MultiStart,
        Stop,
    }
    public enum MediaErrorState : uint
    {
        /// <summary>
        /// The sentinels sit near 0x0FFFFFFF, outside the range of the flag combinations below.
        /// </summary>
        Undetermined = 0x0FFFFFFF,
        Unchanged = 0x0FFFFFFE,
        OK = 0,
        InProgress = 1,

        // биты состояний
        /// <summary>
        /// Ошибка конфигурации библиотеки
        /// </summary>
        LibraryPathFail = 0x2,
        /// <summary>
        /// Данные не загрузились или неверная схема
        /// </summary>
        ContractsFail = 0x3,
        /// <summary>
        /// Что-то не в порядке с библиотекой (папки и всё такое)
        /// </summary>
        LibraryFail = 0x4,
        /// <summary>
        /// Что-то не смогло создаться в рабочей папке библиотеки
        /// </summary>
        MediaContactsPathFail = 0x5,
        // биты причин
        /// <summary>
        /// Temporary folder fail
        /// </summary>
        TemporaryFileInvalid = 0x010,
        /// <summary>
        /// Не разрешен путь к директории с документом 
        /// </summary>
        RootPathInvalid = 0x011,
        /// <summary>
        /// Not allowed subpath inside root path
        /// </summary>
        SubPathInvalid = 0x012,

        /// <summary>
        /// Нечего захватывать. Ошибка конфигурации где-то (или профиля)
        /// </summary>
        Capture_NullDevice = 0x10000101,
        /// <summary>
        /// Ошибка конфигурации захвата
        /// </summary>
        Capture_InvalidDeviceType = 0x10000102,
        /// <summary>
        /// Capture codes with high bits 0x30000000 differ from those with 0x10000000 or none. Keep
        /// the high bits as they are, because a code's category comes from them.
        /// </summary>
        Capture_SetupFail = 0x30000103,
        /// <summary>
        /// Нет профайлов медиа
        /// </summary>
        Capture_NoProfiles = 0x30000104,
        /// <summary>
        /// Не может получить по профайлу токен - устройство не предоставляет медиа
        /// </summary>
        Capture_ProfileTokenFail = 0x30000105,
        /// <summary>
        /// Не может установить связь с Onvif-устройством: на указанных станциях (HTTP) ничего нет или что-то другое, что не Onvf
        /// </summary>
        Capture_ConnectFail = 0x30000106,
        /// <summary>
        /// Потеря связи с Onvif-устройством
        /// </summary>
        Capture_CommunicationException = 0x30000107,
        /// <summary>
        /// Потеря связи с RTSP-потоком
        /// </summary>
        Capture_SocketException = 0x30000108,
        /// <summary>
        /// Неправильный ответ от RTSP-потока
        /// </summary>
        Capture_BadRTCPResponse = 0x30000109,
        /// <summary>
        /// Не могу подключиться глобально к устройствам
        /// </summary>
        Capture_GlobalConnectFail = 0x3000010a,
        /// <summary>
        /// Чтобы запустить захват необходима лицензия
        /// </summary>
        Capture_KeyFeatureDisabled = 0x1000010B,
        /// <summary>
        /// Не смогли запустить захват
        /// Ошибка в службе захвата, обратитесь к разработчику
        /// </summary>
        Capture_StartFail = 0x0000010C,
        /// <summary>
        /// Нет "разводки" медиа-данных внутри
        /// Ошибка в службе захвата, обратитесь к разработчику
        /// </summary>
        Capture_MediaSourceFail = 0x0000010D,
        /// <summary>
        /// Внутренняя ошибка: проблемы с разводкой событий внутри 
        /// Ошибка в службе захвата, обратитесь к разработчику
        /// </summary>
        Capture_MediaEventError = 0x0000010E,
        /// <summary>
        /// Не можем сконфигурировать захват
        /// Ошибка в службе захвата, обратитесь к разработчику
        /// </summary>
        Capture_ProfileInitializeFail = 0x1000010F,
        /// <summary>
        /// Ожидание сигнала о начале захвата истекло
        /// </summary>
        Capture_StartWaitFail = 0x00000111,
        /// <summary>
        /// Превышен времяой интервал ожидания
        /// </summary>
        Capture_StartTimeOutFail = 0x00000112,
        /// <summary>
        /// Ошибка при запуске записи
        /// </summary>
        Capture_RecordStartFail = 0x00000120,
        /// <summary>
        /// Ожидание активации лицензии
        /// </summary>
        Capture_LicensePending = 0x00000121,

        /// <summary>
        /// Не можем создать медиа-буффер
        /// Ошибка в службе захвата, обратитесь к разработчику
        /// </summary>
        Player_CreateFail = 0x00001001,

        /// <summary>
        /// Невозможно подключиться к хранилищу данных
        /// </summary>
        Player_ConnectFail = 0x00001002,
        /// <summary>
        /// Ошибка при попытке открыть файл с записью
        /// </summary>
        Player_FileNotExists = 0x00001003,
        /// <summary>
        /// Ошибка при попытке открыть файл с записью
        /// </summary>
        Player_FileNotAssigned = 0x00001004,
        /// <summary>
        /// Ошибка при попытке открыть файл с записью
        /// </summary>
        Player_FileOpenFail = 0x00001005,
        /// <summary>
        /// Ошибка при попытке открыть файл с записью
        /// </summary>
        Player_PathInvalid = 0x00001006,

        /// <summary>
        /// Не смогли получить контекст отображения
        /// Ошибка в службе захвата, обратитесь к разработчику
        /// </summary>
        Common_DeviceContextFail = 0x00002001,
        /// <summary>
        /// Не удалось настроить приемник изображений
        /// Ошибка в службе захвата, обратитесь к разработчику
        /// </summary>
        Common_SinkFail = 0x00002002,

        /// <summary>
        /// Category bits of the capture codes: 0x10000000 shows a message; 0x30000000 is critical
        /// (no retry), a message too.
        /// </summary>
        MessageBox = 0x10000000,
        Critical = 0x30000000,
        CriticalMask = 0x30000000,
    }
    public enum NewExamInterfaceMode
    {
        Absent = 0,

        Simple,

        AmbulatoryNew,  // При создании амбулаторного исследования может присутствовать выводимая страница телеметрии и информации о пациенте
        AmbulatoryOpen,

        BiofeedbackPrimary,
        BiofeedbackSecondary,
    }

    public enum PageEditLevel : uint
    {
        None = 0x0,

        LibraryItemCountChanged = 0x1, //LibraryPages.XXX item added or removed 
        LibraryItemEntriesCountChanged = 0x2, //LibraryPages.XXX item added or removed 
        LibraryItemEntryParametersChanged = 0x4, //LibraryPages.XXX item changed(but not added, or removed)

        ParametersChanged = 0x100, //AppPars.XXX
    }
    public enum PageID : uint
    {
        // OLD, используется для тестирования и во всяких непишется
        Unknown = 0,

        // page id ! don't change this values, use in RegistryKeys

        // - ВСЕ ВНИЗУ данные пользовательского сеанса
        // page id ! don't change this values: in RegistryKeys
        // 1-e группа (главная)
        General = 1,
        /// <summary>
        /// Page ids are saved in registry keys; never renumber them.
        /// </summary>
        View = 2,
        Print = 3,
        Hardware = 4,
        Input = 5,
        Video = 6,
        Commutations = 7,
        Montages = 8, // поля описаний
        Labels = 9, // константы
        Artifacts = 10,
        FlashPrograms = 11,
        Sound = 12,
        Erp = 13,
        ErpTests = 14,
        Plugins = 15,
        Firs = 16,
        Pairs = 17,
        Bands = 18, 
        Spectrum = 19,
        Correlation = 20,
        Indices = 21,
        Mapping = 22,
        Conclustions = 23,
        License = 24,
        About = 25,
    }

    public enum AppOptionsState
    {
        Openning = 0,
        Working,
        Closing,
    }
    public struct ApplicationModuleArgument
    {
        public string ArgumentName;
        public int[] Priorities;
    }
    public enum ApplicationOptionsFlags : uint
    {
        Full = 0x01,
        Single = 0x02,
        WizardMode = 0x10,
        SelectiveSession = 0x20,
        DisableDefaultsRestoring = 0x40,
        Modal = 0x80,
        RestrictBioFeedGroups = 0x100,
        Enable = 0x200,
        ShowDeviceBox = 0x400,
        ShowImportBtn = 0x800,
        RefreshView = 0x1000,
    }
    public enum AsyncMode
    {
        On = 0,
        Off,
        ForcedOn,
        ForcedOff,
    }
    internal delegate bool CheckPointAction();
    internal enum CommandID : uint
    {
        None = 0,
        System = 1,
        MarkerLeft,
        MarkerRight,
        ViewHome,
        ViewEnd,
        ViewPageUp,
        ViewPageDown,
        ViewLeft,
        ViewRight,
        ViewSpeedInc,
        ViewSpeedDec,
        ViewGainInc,
        ViewGainDec,
        Telescope,
        SelectAll,
        CopyToClipboard,
        CopyToConclusion,
        MarkArtifact,
        MarkEpoch,
        InputStart,
        InputRecord,
        InputTest,
        InputReview,
        ImpedanceWindow,
        MeasurePanel,
        OpenDataBase,

        /// <summary>
        /// Select* values are group bases: an item index is added to the base, e.g. SelectMontage +
        /// 3 = 0x1003. Each group spans 0x1000.
        /// </summary>
        SelectAverageMatrix = 0x9000,
        SelectMontage = 0x1000,
        SelectOccurrence = 0x2000,
        SelectFIR = 0x3000,
        SelectFlashProg = 0x4000,
        SelectAudioProg = 0x5000,
        SelectBandSet = 0x6000,
        SelectGradient = 0x7000,
        SelectConclusion = 0x8000,
        SelectPlugIn = 0xA000,
        SelectPairSet = 0xB000,

        /// <summary>
        /// Sleep stages use the same scheme at 0x11000 to 0x1A000; DocumentOpen starts just past
        /// SelectSleepStage0 so later commands never fall into a group.
        /// </summary>
        SelectSleepStage1 = 0x11000,
        SelectSleepStage2 = 0x12000,
        SelectSleepStage3 = 0x13000,
        SelectSleepStage4 = 0x14000,
        SelectSleepStage5 = 0x15000,
        SelectSleepStage6 = 0x16000,
        SelectSleepStage7 = 0x17000,
        SelectSleepStage8 = 0x18000,
        SelectSleepStage9 = 0x19000,
        SelectSleepStage0 = 0x1A000,

        DocumentOpen = 0x1A001,
        DocumentCreate,
        DocumentClose,
        DocumentCopy,
        CalcMeasurement,
        CalcSpectrum,
        CalcIndices,
        CalcMapping,
        CalcTrends,
        VideoMarkerSwitch,
        ConclusionTemplate,
        AutoDescription,
        Print,
        QuickPrint,
        SwitchTriggerServer,
        OptionsDevices,
        Refresh,
        Calibrate,
        Help,
        Quit,
        ShowVideo1,
        ShowVideo2,
        InputImpedance_,
        Debug1,
        Debug2,
    }
    internal enum ContextMenuCommand
    {
        Close = 0,
        CloseAllButThis,
        CreateVericalGroup,
        CreateHorizontalGroup,
        GroupWithEEG,
        MakeAutoHide,
        DockAsDocument,
        MakeFloat,
    }
    public enum CreateExamManagerResult
    {
        OK = 0,
        Quit,
        Cancel,
        CancelAndQuit,
        OpenNew,
        OpenAmbulatoryExisting,
        OpenAmbulatoryTemporary,
        OpenBiofeedbackNew,
        OpenBiofeedbackExisting,
    }
    public enum DataLayerType
    {
        None = 0,
        Discrete,
        Continuous,
        Trace,
        Hystogramm,
    }
    internal enum DeviceController_State
    {
        Idle = 0,
        Connecting,
        Starting,
        Inputing,
        ShuttingDown,
    }
    public enum DeviceListOpenMode
    {
        Main = 0,
        Master,
        All,
    }
    public delegate void DeviceSelectedEventHandler(object sender, DeviceSelectedEventArgs e);
    public delegate void DeviceSelectorCommandHandler(object sender, DeviceSelectorCommandEventArgs e);
    public enum DialogSoundMode
    {
        None = 0,
        Generator,
        Wave,
    }
    public enum DocumentFormReturnType
    {
        Null = 0,
        Any,
        Active,
        Empty,
        New,
        Document,
    }
    public enum ElectrodeDrawStyle
    {
        None = 0,
        Outline,
        Glow,
        SelectionHalo,
        Cross,
        Special,
        Cap,
        EditHighlight,
        Clear,
        Purge,
        Pimp,
    }
    public enum ElectrodeEditHighlightMode
    {
        SourceValid = 0,
        SourceInvalid,
        DestinationValid,
        DestinationInvalid,
    }
    public enum ElectrodeGridError : uint
    {
        None = 0x00000000,
        ElectrodeRoleNotSet = 0x00000001,
        DuplicateRole = 0x00000002,
        InvalidCrossTypeRole = 0x00000004,
        InvalidReferentRole = 0x00000008,
        InvalidSameTypeRole = 0x00000010,
        ReferentNotComply = 0x00000020,
        ReferentNotSelected = 0x00000040,
        DeviceNotSelected = 0x00000080,
        ElectrodeCoordCollapse = 0x00000100,
        ElectrodeCoordTooClose = 0x00000200,
        /// <summary>
        /// Name errors use bits above 0x10000 so they can be told apart from role and coordinate
        /// errors.
        /// </summary>
        DuplicateElectrodeNames = 0x00010000,
        NameEmpty = 0x00020000,
    }
    public enum ElectrodeShape
    {
        None = 0,
        Square,
        Circle,
        Round = Circle,
        Hexagon,
        Composite,
    }
    public delegate void EmitterStatsAccumulatedCallBack();
    public enum ExtentionButtons : uint
    {
        None = 0x00000000,
        ReanimateInput = 0x00000001,
        ReanimateCapture = 0x00000002,
        OpenHardware = 0x00000004,
        CreateNew = 0x00000008,
        OpenInputSettings = 0x00000010,
        Ressurect = 0x00000020,
        OpenLicense = 0x00000100,
        SetDefaultReferent = 0x00000200,
        /// <summary>
        /// StandardMask covers the low 12 bits; the ambulatory buttons lie only in AmbulatoryMask.
        /// </summary>
        StandardMask = 0x00000FFF,

        ExcludePulse = 0x00004000,

        AmbReconnect = 0x01000000,
        AmbOpenFile = 0x02000000,
        AmbReadAgain = 0x04000000,
        AmbulatoryMask = 0x0F000000,
        Standard = ReanimateInput | ReanimateCapture | OpenHardware | CreateNew | OpenInputSettings,
    }
    public enum FormDepositoryChangedAction
    {
        Nothing = 0,
        FormAdded,
        AllCleared,
        FormShowed,
        FormHidden,
    }
    internal delegate void FormDepositoryChangedEventHandler(object sender, FormDepositoryChangedEventArgs e);
    public enum FrameState
    {
        Unknown = 0,
        Broadcasting,
        Error,
        OutOfContext,
        Frustrated,
        Searching,
        Blank,
    }
    public interface IProcessingDockContent
    {
        WindowLayoutParameters WindowPar { get; }
        SubViewModeBaseParameters ActiveSubViewModePars { get; }
        DataProcessManager ProcessManLink { get; }

        void SetAppearanceParameter(Ralvidor.CommonData.AppearanceParameter Param, int Value, bool Update);
        void SwitchAppearanceParameter(Ralvidor.CommonData.AppearanceParameter Param);
        void GetAppearanceParameter(Ralvidor.CommonData.AppearanceParameter Param, out int Value);
        bool IsViewModeInteractive();
        bool IsPublishAvailable(Ralvidor.CommonData.PublishTarget Target);
        void Complex_Update(Ralvidor.CommonData.ProcUpdateMode mode, bool UpdateDependent = false);
    }
    public interface IProgressAffordable
    {
        void InitializeEx(string Title, ProgressOptions options, ProgressReportCallBack func = null);
        void UpdateProgressValues(long Current, long ValueMin, long ValueMax, string TimeStr = null);
        void UpdateProgressText(string Text, bool IsFileName = false);
        void ShowProgress();
        void HideProgress();
        void Refresh();
    }
    internal interface ITransmitter
    {
        DataTransfer.StreamingExportType TransmitterType { get; set; }

        void Start();
        void Send();
        void Stop();
    }
    internal interface IUpdateManagerUIController
    {
        void Lock();
        void Unlock();
    }
    internal interface IVideoForm
    {
        DocumentForm GetDocumentForm();
        void UpdateLayoutAndRedraw();
        void UpdateCaption();
    }
    public enum LibraryItemThumbnailSizeMode : byte
    {
        Small = 1,
        Large = 2,
        Any = 3,
        Exact = 4,
    }
    public enum MediaPlaybackState
    {
        None = 0,
        Unknown,
        Play,
        Pause,
        Suspend,
        Resume,
        SwitchToPlay,
        SwitchToPause,
        SwitchToSuspend,
        SwitchToResume,
    }
    internal enum PauseSource
    {
        None = 0,
        PauseButton,
        RecordButton,
    }
    public enum ProcessingContainerRenderTarget
    {
        Screen = 0,
        ExternalBitmap,
        Print,
        /// <summary>The window's own shadow bitmap, copied to the screen afterwards.</summary>
        WindowedBitmap,
    }
}
