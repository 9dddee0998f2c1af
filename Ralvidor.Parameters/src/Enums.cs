using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
    public delegate List<string> GetLibraryFiles(string BasePath);
    public delegate string GetLibraryOrderFile(string BasePath);

    /// <summary>
    /// The high 16 bits choose the action and the low 16 bits hold its parameters; mask with
    /// ActionMask and ParametersMask.
    /// </summary>
    public enum AccessoryButtonAction : uint
    {
        None = 0,
        LinkSwitch = 0x00080000,
        HighGainModeSet = 0x00100000,
        LowGainModeSet = 0x00200000,
        ActionMask = 0xFFFF0000,
        ParametersMask = 0x0000FFFF,
        // Property buttons of a plot: the property in the high word, its index in the low word.
        LinkProperty = 0x00010000,
        GainPropertyFactor = 0x00020000,
        GainPropertyInterval = 0x00040000,
        LayerSelector = 0x00400000,
        PropertyModeMask = ActionMask,
    }

    /// <summary>
    /// These are bit flags; All = 15 also sets bit 8, which has no named flag.
    /// </summary>
    public enum AddItemFlags : uint
    {
        None = 0,
        [XmlIgnore] Normalize = GenerateFileNameEnabled,
        GenerateFileNameEnabled = 1,
        [XmlIgnore] CheckUniqueName = CheckDuplicateNameEnabled,
        [XmlIgnore] AffectCurrentDefault = CheckDuplicateNameEnabled,
        CheckDuplicateNameEnabled = 2,
        SortEnabled = 4,
        All = 15,
        AddItemFlags_Change_Add_Update_Lib = All,
        // how a library takes an item that the program adds or asks for
        AddIfNotFound = 0x10,
        AddlIfAbsent = AddIfNotFound,
        UpdateIfExist = 0x20,
        UpdateParameters = 0x40,
        MakeUnique = 0x80,
        MakeCurrent = 0x100,
        SaveToFile = 0x200,
        StoreIfModified = 0x400,
        Synchronize = 0x800,
        Service = 0x1000,
        ErrorIfNameMissed = 0x2000,
        HighlightMarginIfUpdated = 0x4000,
        AddVitalOnly = 0x8000,
        AddImmediately = 0x10000,
        AddToFavoriteOrService = 0x20000,
        _lib_item_userpresenter = 0x200000,
        // names the montage page asks for a service item with
        Add = AddIfNotFound,
        Load = 0x400000,
        // how a library page adds an item's copy: with a file name of its own, sorted, and with a
        // unique name (AffectCurrentDefault) unless it copies the "current" item, whose name no
        // other item has; their places keep Mono's ToString on the first names
        [XmlIgnore] AffectImpActive = GenerateFileNameEnabled,
        [XmlIgnore] AffectCurrService = SortEnabled,
    }

    public enum ChannelInfoPrintMode : byte
    {
        None = 0,
        Name = 1,
        Description = 2,
        Color = 4,
        Group = 8,
        InfoValue = 16,
        Full = 255,
        // Other names: the channel names alone, the data (info values) beside them.
        NamesOnly = Name,
        Data = InfoValue,
    }

    public enum ChannelPanelPrintMode
    {
        None = 0,
        [XmlIgnore] Standalone = Standard,
        [XmlIgnore] SideBySide = Standard,
        Standard = 1,
        [XmlIgnore] Overlayed = Overlay,
        Overlay = 2,
        InPrintPreview = 3,
        // Other names of the modes above.
        /// <summary>Over the traces, so its texts get a white backing.</summary>
        FillAndFrame = Overlay,
    }

    public enum ChartAllocationMode
    {
        Undetermined = 0,
        Grid = 1,
        Singular = 2,
        VerticalLine = 3,
        HorizontalLine = 4,
        /// <summary>Left to the container to choose (Undetermined).</summary>
        AutoBrowse = Undetermined,
    }

    public enum ChartLayersMode
    {
        [XmlIgnore] Single = Discrete,
        Discrete = 0,
        [XmlIgnore] Dynamic = Histogramm,
        Histogramm = 1,
        [XmlIgnore] Steady = Time,
        Time = 2,
        TimeTrace = 3,
        // Other names of the modes above.
        Trace = TimeTrace,
    }

    public enum ChartProportionMode
    {
        // Other names of the modes above.
        [XmlIgnore] None = Default,
        Default = 0,
        [XmlIgnore] Wide = VerticalyExtended,
        VerticalyExtended = 0x1000,
        [XmlIgnore] Fat = HorizontalyExtended,
        HorizontalyExtended = 0x2000,
        Auto = 0x8000,
        /// <summary>The body sized from the window (histogram palette).</summary>
        Palette = 0x4000,
    }

    public enum ColorAppearancePrintMode
    {
        [XmlIgnore] GrayScale = Gray,
        Gray = 0,
        [XmlIgnore] FullColor = Color,
        Color = 1,
        [XmlIgnore] ColorWithTransparent = ColorWithClearBackground,
        ColorWithClearBackground = 2,
        PastelColors = 3,
    }

    public enum CorrelationCalculationMode
    {
        [XmlIgnore] PowerSpectrum = FFT,
        [XmlIgnore] fft = FFT,
        [XmlIgnore] CCM_FFT = FFT,
        FFT = 0,
        [XmlIgnore] fir = Convolution,
        Convolution = 1,
        CCM_CONCURRENT = Convolution,
    }

    public enum DashboardCloneOptions : byte
    {
        /// <summary>The calculation parameters stay shared with the original.</summary>
        [XmlIgnore] Minimal = DisableCloneCalculationParameters,
        DisableCloneCalculationParameters = 1,
        /// <summary>
        /// All is 255 and includes DisableCloneCalculationParameters, so All disables cloning of
        /// calculation parameters as well.
        /// </summary>
        All = 255,
        /// <summary>Only the trends' visibility is taken over.</summary>
        TrendsVisibility = 2,
    }

    public enum DashboardMode : uint
    {
        None = 0,
        [XmlIgnore] TrendSimple = DataPlot,
        DataPlot = 3,
        [XmlIgnore] TelescopicScroll = Telescope,
        Telescope = 4,
        [XmlIgnore] AreaScrollV = SimpleVertical,
        [XmlIgnore] AlignerVertical = AreaScrollV,
        SimpleVertical = 10,
        [XmlIgnore] AreaScrollH = SimpleHorizontal,
        SimpleHorizontal = 11,
        Clever = TrendSimple,
        STATIC = TrendSimple,
        AlignerHorizontal = AreaScrollH,
    }

    public enum DataPlotElementFontType
    {
        General = 0,
        Seconds = 1,
        [XmlIgnore] PulseOxymetryFontIndex = PulseOxy,
        PulseOxy = 2,
        // Kinds past the style's font list fall back to the general font (GetElementFont).
        Term = 3,
        Annotation = 4,
        SleepStage = 5,
    }

    public enum DataPlotElementType
    {
        [XmlIgnore] WorkingArea = Back,
        Back = 0,
        Background = Back,
        TopArea = 1,
        BottomArea = 2,
        FooterArea = BottomArea,
        FooterBackground = BottomArea,
        LabelDefaultBack = 3,
        [XmlIgnore] SleepStageText = LabelDefaultText,
        LabelDefaultText = 4,
        [XmlIgnore] GridLines = TimeGrid,
        TimeGrid = 5,
        GainLines = 6,
        [XmlIgnore] Baseline = ZeroLines,
        ZeroLines = 7,
        [XmlIgnore] SecondsMark = Seconds,
        Seconds = 8,
        WaveHighlight = 9,
        WaveDetector = WaveHighlight,
        DataEeg = 10,
        Waveforms = DataEeg,
        DataPoly = 11,
        OtherWaveforms = DataPoly,
        [XmlIgnore] SingleSelected = Active,
        Active = 12,
        SelectedWaveforms = Active,
        Drag = 13,
        Overlay = 14,
        SuperimposedData = Overlay,
        StimFlash = 15,
        FlashStimuli = StimFlash,
        StimAudio = 16,
        AudioStimuli = StimAudio,
        [XmlIgnore] RecordMark = Rec,
        Rec = 17,
        RecordLine = Rec,
        Epoch = 18,
        EpisodeFill = Epoch,
        Epochs = Epoch,
        Artifact = 19,
        Artifacts = Artifact,
        Marker = 20,
        TagCluster = Marker,
        Markers = Marker,
        WaterMark = 21,
        GraphicsWatermark = WaterMark,
        MediaTrack1 = 22,
        PrimaryMediaTrack = MediaTrack1,
        [XmlIgnore] SecondaryMediaTrack = MediaTrack2,
        MediaTrack2 = 23,
        AudioTrack = 24,
        Spikes = 25,
        Spindle = Spikes,
        [XmlIgnore] DataEvents = UserEvent1,
        UserEvent1 = 26,
        EventIsDefault = UserEvent1,
        UserTruncEvent = UserEvent1,
        UserEvent2 = 27,
        EventBeforeRaceSpike = UserEvent2,
        UserEvent3 = 28,
        EventAfterRaceSpike = UserEvent3,
        UserEvent4 = 29,
        EventAcceptByInvalidation = UserEvent4,
        [XmlIgnore] EventOcular = UserEvent5,
        UserEvent5 = 30,
        [XmlIgnore] EventMyographic = UserEvent6,
        UserEvent6 = 31,
        UserEvent7 = 32,
        EventCardiographic = UserEvent7,
        UserEvent8 = 33,
        EventRespiratory = UserEvent8,
        EventVideo = 34,
        // Other names of the elements above.
        Video = EventVideo,
        PatternEventVideo = EventVideo,
        EventAudio = 35,
        PatternEventAudio = EventAudio,
        EventSync = 36,
        EvenSync = EventSync,
        /// <summary>
        /// Total is the element count (37) and must stay last and equal to the number of elements
        /// when entries are added.
        /// </summary>
        Total = 37,
    }

    public enum GlobalValueProcessingMode : uint
    {
        // Other names of the modes above.
        [XmlIgnore] NORMAL = None,
        None = 0,
        // The link data's own values (a spectrum's power); their square roots, the amplitudes
        // (ProcessingLinkManager.PopulateData: power_in_amplitudes).
        [XmlIgnore] amplitudes = Power,
        [XmlIgnore] AlternatePower = Power,
        Power = 1,
        [XmlIgnore] amplitudes_in_power = Amp,
        [XmlIgnore] AlternateAmplitude = Amp,
        Amp = 2,
        [XmlIgnore] amplitudes_in_sqrt_units = SqrtAmp,
        [XmlIgnore] AlternateSqrtAmplitude = SqrtAmp,
        SqrtAmp = 3,
        special_working_debug_mode_1 = 4,
        special_working_debug_mode_2 = 5,
        Absolute = AbsolutePower,
        AbsolutePower = 6,
        RelativePower = 7,
        Pure = 8,
        ZPhase = 9,
        Env = 10,
        /// <summary>
        /// The low 4 bits select the Power/Amp/SqrtAmp mode; IndZeroCross and IndExtremum are
        /// separate flag bits above them.
        /// </summary>
        PoweAmpMask = 15,
        IndZeroCross = 0x1000,
        IndExtremum = 0x2000,
    }

    /// <summary>
    /// The low byte sets the symmetric bit, and bits 8 to 11 choose the FastICA nonlinearity, e.g.
    /// 0x301 is Tanh combined with Symmetric.
    /// </summary>
    public enum ICAMethod : uint
    {
        Symmetric = 1,
        [XmlIgnore] METHOD_CUBE = FastICACube,
        FastICACube = 0x100,
        [XmlIgnore] METHOD_GAUSS = FastICAGauss,
        FastICAGauss = 0x200,
        [XmlIgnore] METHOD_TANH = FastICATanh,
        /// <summary>The solver passes' names: Bell and Sejnowski's tanh contrast, and kurtosis (the cube).</summary>
        [XmlIgnore] B = FastICATanh,
        FastICATanh = 0x300,
        FastICACubeSymm = 0x101,
        FastICAGaussSymm = 0x201,
        FastICATanhSymm = 0x301,
        JADE = 0x1000,
        InfoMax = 0x100000,
        K = FastICACube,
    }

    public enum ImpedanceCorrectionMode
    {
        ToZero = 0,
        ToSingle10 = 1,
        ToDistributed10 = 2,
        ZeroTarget = ToZero,
        Target10 = ToSingle10,
        Target10_10 = ToDistributed10,
    }

    public enum IndicesMode
    {
        ZeroCross = 0,
        Extremums = 1,
        Extremes = Extremums,
    }

    public enum InfoDataPrintMode
    {
        // Other names: Linear bands at the top and bottom, Blocks as strips at the left and right.
        [XmlIgnore] Top = TopAndBottom,
        [XmlIgnore] TopBottom = TopAndBottom,
        [XmlIgnore] Linear = TopAndBottom,
        TopAndBottom = 0,
        [XmlIgnore] Left = LeftAndRight,
        LeftAndRight = 1,
        LeftRight = LeftAndRight,
        Blocks = LeftAndRight,
    }

    public enum InputParametersSetType : uint
    {
        [XmlIgnore] Current = Default,
        Default = 0,
        Ambulatory = Default,
        Scenario = 0x10000,
        AmbulatoryNew = 0x20000,
        AmbulatoryMonitor = 0x40000,
        BiofeedbackPrimary = 0x80000,
        BiofeedbackSecondary = 0x100000,
        Calibration = 0x200000,
        Device = 0x400000,
        Impedance = 0x800000,
        Unknown = 0xFFFFFFFF,
        // Other names of the sets above; None is no set active.
        None = Unknown,
        // The set the ambulatory wizard fills, which the new ambulatory examination takes: the
        // active one (nothing activates AmbulatoryNew).
        Biofeedback_Primary = BiofeedbackPrimary,
        // sets of the setups the option pages test for (game, acquisition, PSG)
        BCI = 0x1000000,
        LowCost = 0x2000000,
        Acquisition = 0x4000000,
        AcquisitionPlusStim = 0x8000000,
        Psg = 0x10000000,
        Qualify = 0x20000000,
    }

    public enum InteractiveItemType
    {
        None = 0,
        DeviceDetectMode = 1,
        DeviceList = 2,
        AuxDeviceList = 3,
        RefMode = 4,
        OverrideRefMode = 5,
        SamplingFrequency = 6,
        Montage = 7,
        CommutationProfile = 8,
        ImpedanceThreshold = 9,
        ImpedanceScaleName = 10,
        HardGainEEG = 11,
        HardGainPoly = 12,
        HardGainRef = 13,
        [XmlIgnore] ShortCircuit = Shorting,
        Shorting = 14,
        Speed = 15,
        [XmlIgnore] t_LowCut = Filters,
        Filters = 16,
        Sens = 17,
        // names the input controls use
        t_Sens = Sens,
        Commutation = CommutationProfile,
        Referent = RefMode,
    }

    public enum LayoutType
    {
        Unknown = 0,
        Asquisition = 1,
        AsquisitionAlternate = 2,
        Process = 3,
        View = 4,
    }

    public enum LibrarySortMode : byte
    {
        None = 0,
        ByOrderFile = 1,
        ByDate = 2,
        ByName = 4,
        ByRating = 16,
        ByRatingAndPriority = 32,
        SortMode_Service = 64,
        UserDefined = ByOrderFile,
    }

    public enum LineWidthPrintMode
    {
        [XmlIgnore] Thin2 = Thin,
        Thin = 0,
        [XmlIgnore] Thin1 = Normal,
        Normal = 1,
        [XmlIgnore] Thick1 = Wide,
        Wide = 2,
        ExtraWide = 3,
        // Names the print path uses: line widths of one half, one, one and a half and two times the 300 dpi width.
        Thick2 = ExtraWide,
    }

    public enum MapStyle
    {
        [XmlIgnore] Compact = Simple,
        Simple = 0,
        Full = Simple,
        FramedHead = 1,
        Brain = 2,
        // Other names of the styles above.
        Classic = FramedHead,
        IsoLines = FramedHead,
        Decorated = Brain,
    }

    public enum MediaMarkerMode
    {
        AlwaysOn = 0,
        AdjustVideo = 1,
        AdjustEEG = 2,
        /// <summary>The overlay marker is switched on and off by hand.</summary>
        ManualToggled = 3,
        Always = AlwaysOn,
    }

    public enum MethodType
    {
        Unknown = -1,
        _UNKNOWN = Unknown,
        Amplitude = 0,
        SlowWaves = 1,
        FastWaves = 2,
        GRADIENT = 3,
        GRADIENT_EX = 4,
    }

    public enum MouseLeftModeAction
    {
        SelectChannel = 0,
        SelectRange = 1,
        Scan = 2,
        Pan = 3,
    }

    public enum MouseRightModeAction
    {
        ContextMenu = 0,
        SelectChannel = 1,
    }

    public enum MouseWheelModeAction
    {
        Gain = 0,
        [XmlIgnore] Speed = Scroll,
        Scroll = 1,
        Select = 2,
        Seconds = 3,
        // The names the wheel handler uses: a page scroll, and the time scale's harmonic zoom.
        Zoom = Seconds,
    }

    public enum NavigationBarPageType : uint
    {
        [XmlIgnore] Undefined = None,
        None = 0,
        ScenarioMode = 1,
        ScenarioControls = 2,
        ScenarioEntries = 4,
        Timer = 16,
        [XmlIgnore] PhotoStimulation = FlashStimulation,
        FlashStimulation = 32,
        [XmlIgnore] ControlOperations = InputControls,
        InputControls = 128,
        Probes = 256,
        Labels = 512,
        Video = 4096,
        All = 0xFFFFFFFF,
        // Other names the navigator's groups use.
        ScenarioOperations = ScenarioControls,
        ScenarioProgramEntries = ScenarioEntries,
    }

    public enum NavigationBarTimerMode : uint
    {
        Unknown = 0,
        Manual = 1,
        Probe = 2,
    }

    public enum NormalizationMode
    {
        Local = 0,
        Global = 1,
        [XmlIgnore] USER = Custom,
        Custom = 2,
        [XmlIgnore] Off = None,
        None = 3,
        Disabled = 4,
        PaletteSuperNormalized = 5,
        // Other names of the modes above.
        Overall = Global,
    }

    public enum PairsMode
    {
        None = -1,
        Exact = 0x10000,
        Averaged = 0x20000,
        /// <summary>Pairs taken from a pair set given by its index in the low 16 bits.</summary>
        ReferenceBit = 0x40000,
    }

    public enum PlotDataSign
    {
        Default = 0,
        Positive = 1,
        Negative = 2,
        [XmlIgnore] Balanced = Both,
        Both = 3,
        Zero = 4,
        AbsValue = 5,
        // Other names of the signs above: data on the positive (right) side, or balanced round zero.
        Left = Positive,
        Right = Negative,
        PositiveSignData = Positive,
    }

    public enum PlotFillMode
    {
        None = 0,
        Solid = 1,
        // Other names of the modes above: the plots draw Solid as a flood, Bands in the bands'
        // colours, Vertical with each column in the colour of its value, Horizontal in one
        // colour of the scale, Gradient with the scale's colours by height; all but None and
        // Smart take the gradient scale's palette.
        Flood = Solid,
        [XmlIgnore] PaletteColor = Bands,
        Bands = 2,
        [XmlIgnore] Float1024 = Vertical,
        Vertical = 3,
        FunctionColoring = Vertical,
        [XmlIgnore] Byte256 = Horizontal,
        Horizontal = 4,
        AccumulativeMaling = Horizontal,
        Smart = 5,
        Gradient = 6,
        SignedDamBreak = Gradient,
        Transparent = 8,
        Disabled = 9,
        Surface = 16,
        Trace = 17,
        /// <summary>Each layer's strip filled between its top and the next layer's (no ribbon button).</summary>
        LayerGradient = 18,
    }

    public enum PlotZoomMode
    {
        None = 0,
        VerticalOnly = 1,
        HorizontalOnly = 2,
        Both = 3,
    }

    public enum ProcessingType : byte
    {
        [XmlIgnore] Undefined = None,
        None = 0,
        Unknown = None,
        [XmlIgnore] Spectral = Spectrum,
        Pair = 11,
        Spectrum = 1,
        Indices = 2,
        Mapping = 3,
        Measurement = 4,
        Coherence = 5,
        Correlation = 6,
        ERQ = 8,
        Window_10s = 9,
        Video = 10,
        ERP = 7,
        CSD = 12,
        /// <summary>
        /// InstantMeasuresMask (16) is the bit shared by all InstantMeasures values: 17, 19 and 31
        /// each contain it.
        /// </summary>
        InstantMeasures = 17,
        InstantMeasuresMaps = 19,
        InstantMeasuresBFB = 31,
        InstantMeasuresMask = 16,
        Measure = Measurement,
        // Other names of the types above.
        Topo = Mapping,
        MEASUREMENTS = Measurement,
        Window = Window_10s,
        // Further kinds; kept clear of the InstantMeasuresMask bit.
        Amplitude = 32,
        Individual = 33,
        SourceLocation = 34,
        Combine3D = 35,
        Synchro = 36,
        RSR = 37,
        Impedance = 38,
        PostFilter = 39,
        Prospect = 40,
        PairwiseCoherence = 41,
        Artifacts = 42,
        Indice = Indices,
        // The kinds of the maps' error check that have ligature maps (and pairs).
        Ambient = Correlation,
        Summation = Coherence,
        SummationChannelwise = 45,
        SummationSliscewise = 46,
        CoherencyTable = 47,
        Maps = Mapping,
    }

    public enum RangeProcessingMode : uint
    {
        None = 0,
        [XmlIgnore] Summa = Sum,
        Sum = 1,
        Max = 2,
        Min = 4,
        Peak = 8,
        [XmlIgnore] ArithmeticMean = Average,
        Average = 16,
        [XmlIgnore] CountIntegral = Count,
        Count = 4096,
        /// <summary>Each column normalised by itself, over its own range (measurement tables).</summary>
        OWN_NORMALIZATION_AND_INDEPENDENT_RANGES = 0x10000,
        Amplitude = Peak,
    }

    public enum RulerMode
    {
        None = 0,
        // Other names of the modes above: rulers on every element, or on the side ones only.
        [XmlIgnore] Normal = Every,
        [XmlIgnore] Values = Every,
        Every = 1,
        [XmlIgnore] Inverse = SideOnly,
        SideOnly = 2,
        Proportion = 3,
    }

    public enum ScrollSliderDrawMode : short
    {
        None = 0,
        InnerRectangle = 1,
        OuterRectangle = 2,
        InnerCenterLine = 4,
        InnerArrows = 16,
        ResizeArrows = 32,
        AccentedTopBottom = 128,
        Background = 256,
        BackBorder = OuterRectangle,
        RightBottom = 512,
        AroundArrows = 1024,
        /// <summary>The whole slider: its background and its border.</summary>
        Full = Background | OuterRectangle,
        Back = Background,
        BackDoubled = 8,
        InternalLines = 64,
        Shadows = 4096,
        SliderStretchable = 8192,
        UnitPerPixelFixedSlider = 16384,
    }

    public enum SectionLayoutMode
    {
        [XmlIgnore] Hide = None,
        None = 0,
        Disabled = None,
        Nominal = None,
        Top = 1,
        Bottom = 2,
        Left = 3,
        Right = 4,
        // Other names: a section shown (at the top) or not; a scale shown (at the right) or not.
        Display = Top,
        Uniform = Right,
    }

    public enum SleepStageID
    {
        [XmlIgnore] Undefined = Unmarked,
        Unmarked = -1,
        Wake = 1,
        REM = 2,
        NREM = 3,
        NREM1 = 4,
        NREM2 = 5,
        NREM3 = 6,
        Active = 16,
        Quiet = 17,
        Unscoreable = 18,
        Indetermined = 19,
        Unsure = 20,
        UN = Unscoreable,
        R1 = 7,
        R2 = 8,
        R3 = 9,
        NR = NREM,
    }

    public enum StandardPathID
    {
        None = 0,
        Data = 1,
        Montages = 2,
        AverageMatrixes = 3,
        Occurrences = 4,
        GradientScales = 5,
        Firs = 6,
        Bands = 7,
        PhotoStimulations = 8,
        PhonoStimulations = 9,
        ConclusionTemplates = 10,
        PlugIns = 11,
        Pairs = 12,
        ERP = 13,
        Blanks = 14,
        Scenario = 15,
        SleepStages = 16,
        TrendDescriptions = 17,
        TrendSets = 18,
        CommutationProfiles = 19,
        Layouts = 20,
        BioProtocols = 21,
        DashboardLayouts = 22,
        BFBPresenters = 23,
        Media = 24,
        Downloads = 25,
        PlayLists = 26,
        /// <summary>
        /// Total counts the path IDs including None, and can serve as an array size.
        /// </summary>
        Total = 27,
    }

    /// <summary>
    /// The low 16 bits (SubdivMask) hold the subdivision and bit 16 marks Fixed. Flexible and None
    /// are both 0, so the two names cannot be told apart.
    /// </summary>
    public enum TimeGridMode
    {
        Flexible = 0,
        Fixed = 0x10000,
        SubdivMask = 0xFFFF,
        None = 0,
        FlexibleSecond = 1,
        FlexibleMilliseconds = 5,
        FixedSecond = 0x10003,
    }

    public enum VerticalUnitsControlMode
    {
        [XmlIgnore] AUTO = Factor,
        Factor = 0,
        Unit2UnitDiapasone = Factor,
        UpperAndLower = 1,
        SetByVertStep = 2,
        // Other names of the modes above (the vertical ruler numbers its ticks for the fitted
        // factor, AUTO).
        Interval = UpperAndLower,
        Manual = UpperAndLower,
    }
}
