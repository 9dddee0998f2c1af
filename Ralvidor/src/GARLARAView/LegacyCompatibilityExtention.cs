/*
 * Defines enums and delegates shared across the view layer: depository change notifications,
 * derivation panel elements and actions, glyph states, and time line layout flags. It also defines
 * internal bit sets for hit-testing features, tooltips and mouse cursors. Several enums keep other
 * names as aliases of existing values, so two names can compare equal. The bit-set enums are read
 * with masks declared beside their single bits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

using Ralvidor.GARLARAView;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using System.Xml.Serialization;

namespace Ralvidor.GARLARAView
{
  /// <summary>
  /// Per-occurrence change bits sit in the low 16 bits (OccurrenceChangedMask). List-level changes
  /// such as added, removed and about to remove use 0x00010000 to 0x00100000, and session-wide
  /// changes use the top byte.
  /// </summary>
  public enum DepositoryChangeState : uint
  {
    Nothing = 0,
    OccurrenceAdded = 0x00010000,
    OccurrenceRemoved = 0x00020000,
    OccurrenceChangedName = 0x00000001,
    OccurrenceChangedOffset = 0x00000002,
    OccurrenceChangedTailState = 0x00000010,
    OccurrenceChangedTailLeftOffset = 0x00000020,
    OccurrenceChangedTailRightOffset = 0x00000040,
    OccurrenceChangedClusters = 0x00000080,
    OccurrenceChangedMask = 0xFFFF,
    OccurrenceGlobalInit = 0x10000000,
    OccurrenceGlobalClose = 0x20000000,
    OccurrenceGlobalCountChange = 0x40000000,
    OccurrenceGlobalStateChange = 0x80000000,
    OccurrenceGlobalWindowSwitch = 0x01000000,  // switching from one window to another
    /// <summary>
    /// The global changes (high byte): a view rebuilds its whole set for them.
    /// </summary>
    DuplicateState = 0xFF000000,
    /// <summary>
    /// SessionIsOpenned is OccurrenceGlobalInit and SessionClosed is OccurrenceGlobalClose; further
    /// down, OccurrenceDeleted, OccurrenceMoved and OccurrenceEdited equal Removed, ChangedOffset
    /// and Changed.
    /// </summary>
    SessionIsOpenned = OccurrenceGlobalInit,
    SessionClosed = OccurrenceGlobalClose,
    /// <summary>
    /// OccurrenceMovedPosponed 0x02000000 lies inside the DuplicateState byte, so a test against
    /// that mask counts it among the global changes.
    /// </summary>
    OccurrenceMovedPosponed = 0x02000000,
    OccurrenceDeleted = OccurrenceRemoved,
    OccurrenceMoved = OccurrenceChangedOffset,
    OccurrenceChanged = 0x00000004,
    OccurrenceEdited = OccurrenceChanged,
    OccurrenceUpdated = 0x00000008,
    OccurrenceSelected = 0x00000100,
    OccurrenceAboutToRemove = 0x00040000,
    ContentChanged = 0x00080000,
    DataChanged = 0x00100000
  }

  public delegate void DeposistoryStateChangedEventHandler(object sender, DeposistoryStateChangedEventArgs e);

  /// <summary>
  /// Returns the text for a joint type on a given device index, with DeviceMode passed as an extra
  /// switch.
  /// </summary>
  public delegate string GetJointTypeErrorString(LeadJointType JointType, int DeviceIndex, bool DeviceMode);

  public delegate void DerivationPanelCustomAreaDrawEventHandler(object sender, DerivationPanelCustomAreaDrawEventArgs e);

  public delegate void DerivationPanelCustomAreaResizeEventHandler(object sender, DerivationPanelCustomAreaResizeEventArgs e);

  /// <summary>
  /// Void through Ruler take the values 0 to 8, and the aliases below reuse those numbers.
  /// </summary>
  public enum DerivationPanelElementType
  {
    Void, 
    Separator, 
    Name, 
    Selector, 
    Color, 
    GroupMark, 
    CustomArea,
    InfoArea,
    Ruler,
    // The names the views use for the elements above.
    FrameLabel = Separator,
    ColoredBand = Color,
    Group = GroupMark,
    Label = Name,
    SymbolLabel = Selector,
    /// <summary>
    /// GaugeBand and TopoBand both equal CustomArea (6), so the value alone cannot tell them apart.
    /// </summary>
    GaugeBand = CustomArea,
    TopoBand = CustomArea
  };

  public enum DerivationPanelElementAction
  {
    None,
    SelectChannel,
    TagChannel
  }

  internal enum SequenceType : int
  {
    None,
    Wave,
    Hysto,
    Event,
    Virtual
  }

  public delegate double GetStringWidth(string Text);

  public enum GlyphState
  {
    None,
    Normal,
    Disabled,
    Hovered,
    CheckedHovered,
    UncheckedHovered,
    Checked,
    Pressed,
    PressedHovered,
    Shadowed
  }


  /// <summary>
  /// LeadID and HighlightStart are 1; HighlightStop and Group are 2.
  /// </summary>
  public enum HighlightMode
  {
    None,
    [XmlIgnore] LeadID = HighlightStart,
    HighlightStart = 1,
    HighlightStop,
    // The lead's band starts the highlighted span, the group's band ends it.
    Group = HighlightStop
  }

  /// <summary>
  /// With the Flags attribute, ValuesAlignNone is 0, so HasFlag(ValuesAlignNone) is true for every
  /// value. The alignment is read by AND-ing with ValuesAlignMask 0xF0 and comparing the result.
  /// </summary>
  [Flags]
  public enum TimeLineLayoutMode : uint
  {
    TicksIntermediate       = 0x00000001,
    ValuesMandatory         = 0x00000002,

    ValuesAlignNone         = 0x00000000,
    ValuesAlignTop          = 0x00000010,
    ValuesAlignBottom       = 0x00000020,
    ValuesAlignCenter       = 0x00000040,
    ValuesAlignMask         = 0x000000F0,

    DrawGapProbes             = 0x00000100,
    DrawGapArtifacts   = 0x00000200,
    ZeroBased   = 0x00001000,
    ValuesShaded            = 0x00002000,
    /// <summary>The time line's texts, which a time line of values (ValuesMandatory) shows.</summary>
    TimeText                = ValuesMandatory,

    /// <summary>
    /// Trend, MasterScroll and TimeLine use the bits 0x01000000 to 0x04000000, separate from the
    /// layout options.
    /// </summary>
    Trend                   = 0x01000000,
    MasterScroll            = 0x02000000,
    TimeLine                = 0x04000000,
    // Layout choices of the time line and the trend slots' scales.
    PRECISED_LAYOUT         = 0x00000004,
    ValuesUseMajorColor     = 0x00000400,
    ShowAll                 = 0x00000800,
    ShowRidges              = 0x00004000,
    CapEnd                  = 0x00008000,
    AppLayout               = 0x00010000,
    CenterPoints            = 0x00020000,
    Labels                  = 0x00040000,
    SpreadInBox             = 0x00080000
  }

  [Flags]
  internal enum Feature
  { 
    Nothing                 = 0,
    TailEdgeLeft            = 0x00000001,
    TailEdgeRight           = 0x00000002,
    TailEdgeTop             = 0x00000004,
    TailEdgeBottom          = 0x00000008,
    TailLeftRightUndetermined = TailEdgeLeft | TailEdgeRight,
    TailLeftRightEdgesMask  = TailEdgeLeft | TailEdgeRight,
    TailTopBottoEdgesMask   = TailEdgeTop | TailEdgeBottom,
    TailWholeEdgesMask      = TailEdgeLeft | TailEdgeRight | TailEdgeTop | TailEdgeBottom,
    TayilBodyDetectMask     = TailBody,
    TailBody                = 0x00000010,
    ClusterEdgeLeft         = 0x00000020,
    ClusterEdgeRight        = 0x00000040,
    ClusterBody             = 0x00000080,
    ClusterEdgeMask         = ClusterEdgeLeft | ClusterEdgeRight,
    LabelEditable           = 0x00000100,
    LabelMovable            = 0x00000200,
    LabelDeletable          = 0x00000400,
    LabelDetectable         = 0x00000800,
    LabelMask               = LabelEditable | LabelMovable | LabelDeletable | LabelDetectable,
    LeftSideScroll_0        = 0x00001000,
    RightSideScroll_0       = 0x00002000,
    LeftSideScroll_1        = 0x00004000,
    RightSideScroll_1       = 0x00008000,
    LeftSideScroll_2        = 0x00010000,
    RightSideScroll_2       = 0x00020000,
    LeftSideScroll_3        = 0x00040000,
    RightSideScroll_3       = 0x00080000,
    /// <summary>
    /// SideScrollMask is 0x000FF000, the left and right scroll bits of levels 0 to 3.
    /// </summary>
    SideScrollMask          = LeftSideScroll_0 | RightSideScroll_0 | LeftSideScroll_1 | RightSideScroll_1 | LeftSideScroll_2 | RightSideScroll_2 | LeftSideScroll_3 | RightSideScroll_3,
    OverlayObject           = 0x00100000,
    TopSide                 = 0x01000000,
    BottomSide              = 0x02000000,
    Scanning                = 0x04000000,
    Panning                 = 0x08000000,
    LabelTopSwitcher        = 0x10000000,
    OccurrenceCloseButton   = 0x20000000,
    TailEdgeMask            = TailWholeEdgesMask,
    /// <summary>
    /// Custom is 0x90, the tail body and cluster body bits together.
    /// </summary>
    Custom                  = TailBody | ClusterBody,
    /// <summary>
    /// DetectableMask is 0x20000FFF: tail edges and body, cluster edges and body, the four label
    /// bits, and the close button. Scroll sides, overlay, top and bottom sides, scanning, panning
    /// and the top switcher are not in it.
    /// </summary>
    DetectableMask          = TailWholeEdgesMask | TailBody | ClusterEdgeMask | ClusterBody | LabelMask | OccurrenceCloseButton
  }
  
  internal enum ToolTipMode
  {
    None,
    EpochTail,
    ArtifactTail,
    MarkersTail,
    Scan,
    MeasureInterval,
    MediaMarker,
    Comb,
    Test
  }

  internal enum MouseCursorMode
  {
    Default,
    EntireDrag,
    EntireDragForward,
    EntireDragBackward,
    /// <summary>
    /// Pinned at 11, so no member takes 4 to 10, and later members count on from there:
    /// ScrollRight_3 is 18, TailSizeLR 19 and MeasureComb 33.
    /// </summary>
    ScrollLeft_0=11,
    ScrollRight_0,
    ScrollLeft_1,
    ScrollRight_1,
    ScrollLeft_2,
    ScrollRight_2,
    ScrollLeft_3,
    ScrollRight_3,
    TailSizeLR,
    TailSizeTB,
    TailSizeLT_RB,
    TailSizeRT_LB,
    TailTop,
    ClusterDrag,
    LabelTextDrag,
    TopSwitcher,

    LabelSet,
    LabelDeleteSearch,
    LabelDeleteDetect,
    LabelDeleteLocked,
    MeasureScan,
    MeasureRange,
    MeasureComb
  }

}
