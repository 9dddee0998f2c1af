/*
 * Declares the shared vocabulary of the dashboard: enums for button actions, slot areas and
 * features, filler states and render scopes, and scale and section drawing attributes, plus event
 * handler delegates and two small interfaces. Many enums are bit sets whose masks cover named
 * groups of bits, so a value is tested by AND-ing it with a mask rather than by equality. Several
 * members are aliases that share a value with another member. Where one of a pair carries
 * XmlIgnore, the other name is the one left for XML serialization. Nothing here holds state or
 * logic; the meaning lies in the values and masks alone.
 */
using System;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using System.Xml.Serialization;

namespace Ralvidor.GARLARAView.Dashboard
{
  /// <summary>
  /// Outcome of recalculating a current value; ForcedUpdated has its own value, so a forced refresh
  /// can be told apart from an ordinary update.
  /// </summary>
  public enum CurrentValueRecalculateResult
  {
    None,
    NothingChanged,
    Updated,
    ForcedUpdated,
    Error
  }

  public delegate void DashBoardButtonEventHandler(object sender, DashBoardButtonEventArgs e);

  /// <summary>
  /// Selection changes come in three cases (user on, user off, internal on), and there is no
  /// internal-off member.
  /// </summary>
  public enum DashBoardChangeType
  {
    Selection_User_ChangedOn,
    Selection_User_ChangedOff,
    Selection_Internal_ChangedOn,
    TimeLineChanged,
    WidenessChanged,
    ContextMenu
  }

  public delegate void DashBoardChangedEventHandler(object sender, DashBoardChangedEventArgs e);

  /// <summary>
  /// Values run None 0, ScrollToBegin 1, ScrollToEnd 2, ScrollStop 3 and DerModeSelect 4, then
  /// UnitLeft continues at 5. Later members are pinned by explicit numbers so the aliases line up:
  /// Start and PlayForwards equal UnitRight 6, and Summation equals Recalculate 8.
  /// </summary>
  public enum DashButtonCustomAction
  {
    None,
    ScrollToBegin,
    ScrollToEnd,
    /// <summary>
    /// Stop and DerPanelModeMenu are XmlIgnore aliases of members declared after them, which C#
    /// enums allow; ScrollStop and DerModeSelect are the names left for XML.
    /// </summary>
    [XmlIgnore] Stop = ScrollStop,
    ScrollStop = 3,
    [XmlIgnore] DerPanelModeMenu = DerModeSelect,
    DerModeSelect = 4,
    UnitLeft,
    // The names the document window gives the buttons' actions.
    PlayBackwards = UnitLeft,
    UnitRight = 6,
    PlayForwards = UnitRight,
    Start = UnitRight,
    UnitSelect = 7,
    ScrollModeMenu = UnitSelect,
    Recalculate = 8,
    Summation = Recalculate,
    [XmlIgnore] UpdateAll = Update,
    Update = 9,
    /// <summary>
    /// Implicit values after Update 9: OccurrenceLeft is 10 and OccurrenceRight is 11.
    /// </summary>
    OccurrenceLeft,
    OccurrenceRight,
  }

  public enum DashButtonStyle
  {
    Standard,
    Flat,
    TextHighlight
  }

  /// <summary>
  /// Byte bit set, so a state can carry several flags at once; PartiallyFrustrated with
  /// NeedUpdateClusteredData is 0x06, and only OK (0) has no flag set.
  /// </summary>
  public enum DashFillersState : byte
  {
    OK                  = 0x00,
    FullyFrustrated     = 0x01,
    PartiallyFrustrated = 0x02,
    NeedUpdateClusteredData = 0x04,
    Unknown             = 0x10,
    // the name the document window sets fillers valid by
    Valid               = OK
  }

  public enum DashSlotArrangementAlignMode
  {
    None,
    Fill,
    Left,
    Right,
    Top,
    Bottom,
    BottomRight,
    BottomRightCopied,
    BottomTail,
    RightBot,
    RightBotCopied,
    RightTail
  }

  public enum DashSlotAutoSizeMode
  {
    None,
    Height,
    Width,
    FixedWideness
  }

  public enum DashSlotCursorMode
  {
    Default,
    BorderDetectHorizontal,
    BorderDetectVertical,
    Hand
  }

  /// <summary>
  /// The low 16 bits (InternalAreaFeatureMask) hold the parts inside a slot's internal area, and
  /// the high 16 bits (ExternalAreaFeatureMask) hold the faces, margins and WholeArea around it.
  /// </summary>
  public enum DashSlotFeature : uint
  {
    None                     = 0x00000000,
    HotAreaBeginBorder       = 0x00000001,
    HotAreaEndBorder         = 0x00000002,
    HotAreaBody              = 0x00000004,
    HotAreaBefore            = 0x00000100,
    HotAreaAfter             = 0x00000200,
    InternalArea             = 0x00000400,
    ButtonUp                 = 0x00000008,
    ButtonDown               = 0x00000010,
    MovingSlider             = 0x00000020,
    StretchUp                = 0x00000040,
    StretchDown              = 0x00000080,
    /// <summary>
    /// IsActiveAreaMask 0xF8 is exactly ButtonUp 0x08, ButtonDown 0x10, MovingSlider 0x20,
    /// StretchUp 0x40 and StretchDown 0x80. The hot areas and InternalArea lie outside it.
    /// </summary>
    IsActiveAreaMask         = 0x000000F8,
    InternalAreaFeatureMask  = 0x0000FFFF,
    FaceBegin                = 0x00010000,
    FaceEnd                  = 0x00020000,
    Face                     = FaceBegin | FaceEnd,
    MarginBegin              = 0x00100000,
    MarginEnd                = 0x00200000,
    MarginHighlight          = 0x00400000,
    MarginShadow             = 0x00800000,
    /// <summary>
    /// MarginAny and MarginFeatureMask both cover all four margin bits, 0x00100000 to 0x00800000,
    /// while Margin is begin plus end only, 0x00300000.
    /// </summary>
    [XmlIgnore] MarginAny                = MarginFeatureMask,
    MarginFeatureMask        = 0x00F00000,
    Margin                   = MarginBegin | MarginEnd,
    /// <summary>
    /// IsTypeMask is the union of every single feature bit declared here: 0x7FF for the internal
    /// parts, 0x30000 for the faces, 0xF00000 for the margins and 0x10000000 for WholeArea.
    /// </summary>
    IsTypeMask               = 0x10F307FF,
    WholeArea                = 0x10000000,
    ExternalAreaFeatureMask  = 0xFFFF0000
  }

  /// <summary>
  /// Single is 0x01, and the sunken styles use 0x10 (length) and 0x20 (wideness); SunkenBoth 0x30
  /// sets both bits, and Internal and External alias the length and wideness bits.
  /// </summary>
  public enum DashSlotInternalAreaBorderStyle
  {
    None           = 0x00,
    Single         = 0x01,
    [XmlIgnore] SunkenHorisontal = SunkenLength,
    [XmlIgnore] Internal         = SunkenLength,
    SunkenLength   = 0x10,
    [XmlIgnore] SunkenVertical   = SunkenWideness,
    SunkenWideness = 0x20,
    SunkenBoth     = 0x30,
    External         = SunkenWideness
  }

  public enum DashSlotOrientation
  {
    Vertical,
    Horizontal
  }

  public enum DashSlotUpdateDependentContentMode
  {
    None,
    Drag,
    Release
  }

  /// <summary>
  /// Byte bit set with one bit per category, so categories can be OR-ed into one filter; Unknown is
  /// 0.
  /// </summary>
  public enum DataEventCategory : byte
  {
    Unknown         = 0x00,
    UserButton      = 0x01,
    EventVideoAudio = 0x02,
    EventSync       = 0x04,
    Stim            = 0x08
  }

  public enum DataEventGraduationStyle
  {
    SolidTop,
    SolidMiddle,
    SolidBottom
  }

  /// <summary>
  /// LeftMouseButton is 0, RightMouseButton 1 and Mouse 2, then VICINITY is pinned at 4 and
  /// absolute follows at 5.
  /// </summary>
  public enum FeatureContext
  {
    LeftMouseButton,
    RightMouseButton,
    Mouse,
    VICINITY = 4,
    absolute,
    /// <summary>A scroller's own parts (its slider, the track before and after it) under the left button.</summary>
    ActiveSlot = LeftMouseButton
  }

  public enum FillerDataDrawMode
  {
    Undetermined,
    StatVerticalBar,
    PercentHistogramm,
    Line,
    CoarseLine,
    Gradient,
    SingleLineGradient
  }

  /// <summary>
  /// Byte bit set, so several reasons can be OR-ed into one value; None (0) names no reason.
  /// </summary>
  public enum FillerRebuildReason : byte
  {
    None                 = 0x00,
    ShadowRecreated      = 0x01,
    Frustrated           = 0x02,
    NoFillers            = 0x04,
    VirtualSizeChanged   = 0x10,
    VirtualOffsetChanged = 0x20,
    FillerRequildRequest = 0x80
  }

  /// <summary>
  /// The low byte selects where a filler draws: Partial and Whole use 0x01 and 0x02, and Input and
  /// Browse use 0x10 and 0x20. Anywhere_ and All set the whole low byte, 0xFF, and bits from 0x100
  /// upward name drawing layers and options.
  /// </summary>
  public enum FillerRenderScope : uint
  {
    Partial         = 0x01,
    Whole           = 0x02,
    PartialAndWhole = Partial | Whole,
    Input           = 0x10,
    Browse          = 0x20,
    BrowseAndInput  = Input | Browse,
    Anywhere_       = 0xFF,
    Both            = PartialAndWhole,
    All             = Anywhere_,
    Background      = 0x00000100,
    BACKGROUND      = Background,
    BackgroundDecoration = 0x00000200,
    LINE            = 0x00000400,
    CURSOR          = 0x00000800,
    MarginTop       = 0x00001000,
    Preliminary     = 0x00002000,
    Finishing       = 0x00004000,
    Journal         = 0x00008000,
    /// <summary>
    /// NonPrintable below is Whole | 0x20000, which is 0x00020002, so a test for it must check both
    /// bits. A value holding only Whole (0x02), AND-ed with NonPrintable, gives 0x02 and not
    /// NonPrintable.
    /// </summary>
    Print           = 0x00010000,
    /// <summary>Drawn with the whole area on the screen (the time lines), left out of prints.</summary>
    NonPrintable    = Whole | 0x00020000,
    // A trace is drawn anew from its first element (complete) and from the first new one (base).
    BaseReRender    = Partial,
    CompleteReRender = Whole,
    OverPaint       = 0x00100000,
    ContoursFillingGrid = 0x00200000,
    MagnifierBarsGrid = 0x00400000,
    TrySourceZentricRendering = 0x00800000,
    UseSourceZentricBitmapWidth = 0x01000000,
    UseTrend        = 0x02000000
  }

  /// <summary>
  /// Bit set; Occurrence and Data can each be combined with Synchronous, so Data | Synchronous is
  /// 0x06.
  /// </summary>
  public enum FillerUpdateMode : uint
  {
    None       = 0x00,
    Occurrence = 0x01,
    Data       = 0x02,
    Synchronous = 0x04
  }

  public enum FilletWatermarkAlign
  {
    Near,
    Center,
    Far
  }

  /// <summary>
  /// Gives read and write access to the DataBankGeneric an object is bound to.
  /// </summary>
  public interface IDataBankAccesible
  {
    DataBankGeneric Bank { get; set; }
  }

  /// <summary>
  /// Exposes a trend slot's layout and global type; ChangeScale takes a gain index, a direction and
  /// whether the user asked for the change, and returns a bool.
  /// </summary>
  public interface ITrendLink
  {
    TrendSlotLayout Layout { get; }
    SlotGlobalType SlotGlobalType { get; }
    bool ChangeScale(int GainIndex, int Dir, bool UserAction);
  }

  public enum InfoDrawMode
  {
    None,
    InfoSections
  }

  /// <summary>
  /// All is 0xFF, so it sets the four unnamed upper bits as well as the four named ones.
  /// </summary>
  public enum RulerLevelAttributes : byte
  {
    None         = 0x00,
    LineEnabled  = 0x01,
    Line2Enabled = 0x02,
    DrawLine     = 0x04,
    DrawValue    = 0x08,
    All          = 0xFF
  }

  /// <summary>
  /// Unsigned 64-bit bit set; members above 0x80000000 need the UL suffix. The low 24 bits hold
  /// grouped fields (direction, suppression, sign, grid and value alignment), with FLAG_2, FLAG_3,
  /// FLAG_10 and FLAG_15 filling the gaps. Each bit from 0x1000000 upward is a single option.
  /// </summary>
  public enum ScaleDrawAttributes : ulong
  {
    None                = 0x00000000,
    DirectionUp         = 0x00000001,
    DirectionDown       = 0x00000002,
    SupressHighValue    = 0x00000010,
    SupressLowValue     = 0x00000020,
    SignPositive        = 0x00000100,
    SignNegative        = 0x00000200,
    SignBoth            = SignPositive | SignNegative,
    /// <summary>
    /// SignAuto 0xF00 covers SignPositive, SignNegative, FLAG_10 (0x400) and 0x800, so a value
    /// carrying SignAuto also tests true for SignBoth and for FLAG_10.
    /// </summary>
    SignAuto            = 0x00000F00,
    GridAlignLeft       = 0x00001000,
    GridAlignRight      = 0x00002000,
    GridAlignFill       = 0x00004000,
    /// <summary>
    /// GridMask 0xF000 spans the three grid alignments plus FLAG_15 (0x8000); ValueMask 0xF0000
    /// spans the three value alignments plus one unnamed bit.
    /// </summary>
    GridMask            = 0x0000F000,
    ValueAlignLeft      = 0x00010000,
    ValueAlignRight     = 0x00020000,
    ValueAlignCenter    = 0x00040000,
    ValueMask           = 0x000F0000,
    IntermediateTicks   = 0x00100000,
    LimitToTargetHeight = 0x00200000,
    IntergersOnly       = 0x00400000,
    Colors              = 0x00800000,
    FLAG_2              = 0x00000004,
    FLAG_3              = 0x00000008,
    FLAG_10             = 0x00000400,
    FLAG_15             = 0x00008000,
    AlignCenterVertical = 0x1000000UL,
    AlignLeft           = 0x2000000UL,
    AlignRight          = 0x4000000UL,
    ValuesAlignRight    = ValueAlignRight,
    AutoRangeH          = 0x8000000UL,
    BODY_POS            = 0x10000000UL,
    BODY_POS_GRIDLINES  = 0x20000000UL,
    BackArrow           = 0x40000000UL,
    BackgroundText      = 0x80000000UL,
    BarHorizontal       = 0x100000000UL,
    BoldText            = 0x200000000UL,
    DO_NOT_DRAW         = 0x400000000UL,
    DrawArrow           = 0x800000000UL,
    DrawDoubleText      = 0x1000000000UL,
    DrawFramedTexts     = 0x2000000000UL,
    DrawLines           = 0x4000000000UL,
    DrawValuesOutside   = 0x8000000000UL,
    FirstPlus           = 0x10000000000UL,
    Fixed               = 0x20000000000UL,
    ForegroundText      = 0x40000000000UL,
    GridLines           = 0x80000000000UL,
    GridOffByDefault    = 0x100000000000UL,
    IsRightSide         = 0x200000000000UL,
    LaconizeSingle      = 0x400000000000UL,
    MajorVerticalValues = 0x800000000000UL,
    ManualRange         = 0x1000000000000UL,
    MinorVerticalValues = 0x2000000000000UL,
    Mirror              = 0x4000000000000UL,
    PowFFT              = 0x8000000000000UL,
    RelatedValues       = 0x10000000000000UL,
    Resolution_OverValue = 0x20000000000000UL,
    SharedRulerYProhibit = 0x40000000000000UL,
    ShowAlways          = 0x80000000000000UL,
    SingleRuler         = 0x100000000000000UL,
    TextOnGrid          = 0x200000000000000UL,
    /// <summary>
    /// Auto sets all 64 bits, so (x &amp; Auto) == x holds for every member x.
    /// </summary>
    Auto                = 0xFFFFFFFFFFFFFFFF
  }

  public enum ScaleLayoutType
  {
    None,
    Levels,
    SingleBase,
    DoubleBase
  }

  /// <summary>
  /// The low byte (FactorMask, 0 to 255) holds a number, and the bits above it (ModeMask) hold the
  /// mode, so one value carries both.
  /// </summary>
  public enum SectionDrawMode
  {
    None                         = 0x00000000,
    TopLine                      = 0x00000100,
    BottomLine                   = 0x00000200,
    MediumLine                   = 0x00000400,
    Solid                        = 0x00000800,
    Transparent                  = 0x00001000,
    Splitter                     = 0x00002000,
    /// <summary>
    /// The ligature values share bits 0x10000 to 0x40000 and are not independent flags.
    /// WideTopLigature 0x30000 is TopLigature plus BottomLigature, and ProbeLigatureWithLine
    /// 0x50000 contains TopLigature's bit.
    /// </summary>
    TopLigature                  = 0x00010000,
    BottomLigature               = 0x00020000,
    WideTopLigature              = 0x00030000,
    ProbeLigature                = 0x00040000,
    ProbeLigatureWithLine        = 0x00050000,
    ProbeLigatureWithLineAndText = 0x00060000,
    IntervalStart                = 0x00100000,
    IntervalStop                 = 0x00200000,
    ModeMask                     = 0x7FFFFF00,
    FactorMask                   = 0x000000FF,
    /// <summary>
    /// Default 0x07FFFFFF sets every factor bit and every mode bit up to 0x04000000.
    /// </summary>
    Default                      = 0x07FFFFFF
  }

  public enum SliderChangeBoundsMode
  {
    Unknown,
    EntireDrag,
    EntireJump,
    EntireShiftToBegin,
    EntireShiftToEnd,
    EntirePageToBegin,
    EntirePageToEnd,
    EntireToBegin,
    EntireToEnd,
    EntirePageStretchUp,
    EntirePageStretchDown,
    BeginDrag,
    EndDrag
  }

  /// <summary>
  /// The low byte marks internal areas and the high byte the begin and end faces; WholeArea 0xFFFF
  /// covers both masks.
  /// </summary>
  public enum SlotAlignArea
  {
    None              = 0x0000,
    InternalArea      = 0x0001,
    VirtualDataArea   = 0x0002,
    InternalAreaMask  = 0x00FF,
    BeginFace         = 0x0100,
    EndFace           = 0x0200,
    ExternalAreaMask  = 0xFF00,
    WholeArea         = 0xFFFF
  }

  /// <summary>
  /// AutoButtonMask 0x10 is set only in ButtonBegin 0x11, ButtonEnd 0x12, StretchUp 0x13 and
  /// StretchDown 0x14, so AND-ing with it picks out these four. The types 0x01 to 0x05 and Info
  /// (0x0F) lack that bit.
  /// </summary>
  public enum SlotGlobalType : byte
  {
    None           = 0x00,
    ScrollCustom   = 0x01,
    ScrollMaster   = 0x02,
    ScrollVirtual  = 0x03,
    ButtonCustom   = 0x04,
    ButtonSelect   = 0x05,
    ButtonBegin    = 0x11,
    ButtonEnd      = 0x12,
    StretchUp      = 0x13,
    StretchDown    = 0x14,
    AutoButtonMask = 0x10,
    Info           = 0x0F
  }

  public delegate bool TrendResticted(TrendKind Kind, Session session);
}
