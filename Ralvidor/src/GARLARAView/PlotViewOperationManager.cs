/*
 * Turns mouse input and view commands into changes on one bound PlotView: it hit-tests occurrence
 * sprites, drags their labels, tail edges, clusters and the markers pair, scrolls and pans the
 * view, steps between occurrences and switches the active lead. ProcessMouseDown finds a feature
 * with DetectFeatureAtPoint, keeps it in CaptureFeature and the sprite in ObjCapture,
 * ProcessMouseMove applies the drag those two describe, and ProcessMouseUp commits it, fires the
 * update events and clears the drag state. PerformViewOperation runs operations given as
 * ViewOperationEx flags, and the mouse handlers call back into it for context menus, side
 * scrolling and placing occurrences. UpdateObjectLeft and RetrieveObjectYCore place sprites from
 * offsets, altitudes and the sequence layout. Locate memory and the scan cursor's sticky sequence
 * persist between calls, so results depend on earlier calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Ralvidor.Render;

using Ralvidor.ObsaNor;
using static Ralvidor.ObsaNor.Session;
using Ralvidor.ObsaNor.Depository;

using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.Essentials;

using Ralvidor.Win32API;
using OccurrenceDispStyle = Ralvidor.CommonData.OccurrenceDisplayStyle;

namespace Ralvidor.GARLARAView
{
  public partial class PlotViewOperationManager
  {
    /// <summary>
    /// Binds the manager to one plot. PerformViewOperation returns early once Destroy has cleared
    /// this reference; the other methods dereference it directly.
    /// </summary>
    public PlotViewOperationManager(PlotView BoundPlot)
    {
      this.BoundPlot = BoundPlot;
    }

    /// <summary>
    /// Drops the plot and both captured sprites so this manager no longer holds them; the drag and
    /// locate fields keep their values.
    /// </summary>
    public void Destroy()
    {
      BoundPlot = null;
      ObjCapture = null;
      ObjCaptureForEdit = null;
    }
    /// <summary>
    /// The plot whose session, renderer, sprites and scroll state this manager reads and changes.
    /// </summary>
    private PlotView BoundPlot;

    /// <summary>
    /// Shared tolerance. In LocateOccurrence it is a tick distance that decides whether the
    /// remembered last target still applies; in RetrieveObjectYCore it is the half-height in pixels
    /// of a fixed interval band; in GetSampleSequence it is the pixel difference beyond which a
    /// kept sequence counts as a miss.
    /// </summary>
    public const int OccurrenceOffsetDetectThreshold = 10;

    /// <summary>
    /// Sequence returned by the last GetSampleSequence(X, Y) call, kept so the scan cursor stays on
    /// one trace while another is only slightly closer. It is cleared when no sequence is measured
    /// and when a scan starts.
    /// </summary>
    private SampleSequence ResultSeqLast;
    /// <summary>
    /// Consecutive calls in which the kept ResultSeqLast was more than
    /// OccurrenceOffsetDetectThreshold pixels worse than the best sequence; reaching 6 lets
    /// GetSampleSequence switch to the best one.
    /// </summary>
    private int MisAttachCount;

    /// <summary>
    /// Cursor shape chosen on hover by GetFeatureCursor while nothing is being dragged.
    /// </summary>
    private MouseCursorMode CursorMode;

    internal const int MARKER_DETECT_THRESHOLD = 5;
    internal const int MARKER_TOP_DRAG_THRESHOLD = 5;
    internal const int OVERLAY_MARKER_DETECT_THRESHOLD = 5;
    /// <summary>
    /// Despite its name, RetrieveObjectYCore uses it as the widest amplitude band, in pixels, that
    /// is still replaced by a fixed band around its centre.
    /// </summary>
    internal const int TOP_SIDE_DETECT = 20;
    /// <summary>
    /// Width in pixels of the left and right strips where DetectFeatureAtPoint reports side
    /// scrolling.
    /// </summary>
    internal const int LEFT_SIDE_DETECT = 30;
    internal const int RIGHT_SIDE_DETECT = 30;
    /// <summary>
    /// Slack in pixels around an occurrence label, horizontally and vertically, for caption hits.
    /// </summary>
    internal const int TEXT_LOCATE_THRESOLD = 1;
    /// <summary>
    /// Slack in pixels around interval tail edges: an edge is hit within 5 pixels on either side of
    /// it.
    /// </summary>
    internal const int TAIL_LOCATE_THRESOLD = 5;
    /// <summary>
    /// Slack in pixels around cluster edges and around the cluster zone in DetectClusterCapture.
    /// </summary>
    internal const int CLUSTER_LOCATE_THRESOLD = 3;

    /// <summary>
    /// Bits of OccurrenceTail.IntervalState. SAMPLE_FIXED equals SAMPLE_LEFT_VISIBLE |
    /// SAMPLE_RIGHT_VISIBLE (1 | 2 = 3), so a fixed tail has both edges visible.
    /// </summary>
    private const int SAMPLE_UNDEFINED = 0;
    private const int SAMPLE_LEFT_VISIBLE = 1;
    private const int SAMPLE_RIGHT_VISIBLE = 2;
    private const int SAMPLE_FIXED = 3;
    /// <summary>
    /// Higher IntervalState bits kept apart from the visibility bits; the marker toggles and the
    /// reset in PerformViewOperation clear them.
    /// </summary>
    private const int SAMPLE_LEFT = 0x10000;
    private const int SAMPLE_RIGHT = 0x20000;

    /// <summary>
    /// Compared with the renderer's PlatformType: on this value scrolling is driven by
    /// BoundPlot.Render with a direction, otherwise through SwitchScrollDirection or SetViewX.
    /// </summary>
    private const int PLATFORM_WIN32 = 0x10000;

    /// <summary>
    /// Last mouse position of a middle-button pan; each move scrolls by the change from it and then
    /// replaces it.
    /// </summary>
    private int? EntireDragX = null;
    private int? EntireDragY = null;
    /// <summary>
    /// Grab offset of the dragged item. For clusters and labels it is mouse X minus the item's left
    /// pixel, for the overlay marker it is the marker's left minus mouse X, so the item stays put
    /// under the pointer. DragStartedX is cleared on mouse up.
    /// </summary>
    private int? DragStartedX = null;
    private int? DragStartedY = null;
    /// <summary>
    /// Sprite under the mouse or being dragged. DetectFeatureAtPoint sets it when capture is
    /// allowed, which hover detection also allows, and ProcessMouseUp clears it after committing.
    /// </summary>
    private Sprite ObjCapture;
    /// <summary>
    /// Sprite the context menu or note editor works on; set just before a menu is requested, null
    /// for the background menu.
    /// </summary>
    public Sprite ObjCaptureForEdit;
    /// <summary>
    /// What the current drag grabbed. Feature.Nothing means no drag, which is also the only state
    /// in which ProcessMouseDown reacts.
    /// </summary>
    private Feature _CaptureFeature = Feature.Nothing;
    /// <summary>
    /// Set to 1 when a markers drag starts from the top strip and to 0 for other drags; reset on
    /// mouse up.
    /// </summary>
    private int TopCaptureMode = 0;
    /// <summary>
    /// Whether the backward and forward side-scroll requests are currently held; a direction switch
    /// is requested only when one of them turns from off to on.
    /// </summary>
    private bool LeftOn;
    private bool RightOn;
    /// <summary>
    /// Direction of the last requested scroll switch: -1 backward, 0 stop, 1 forward.
    /// </summary>
    private int LastDir;

    /// <summary>
    /// Pixel step of a targeted scroll, kept as a float so it can be doubled per repeated request,
    /// up to 32, before being floored into PixelScroll_Step.
    /// </summary>
    private float FloatingPixelStep;

    /// <summary>
    /// Operation mode saved when a scroll starts and restored when it stops, together with
    /// ServiceOccModeLast and only when Memorized is set.
    /// </summary>
    private ViewOperationEx ActiveViewOperationModeLast = ViewOperationEx.None;
    /// <summary>
    /// Memory of the last LocateOccurrence jump: the offset landed on when stepping back, when
    /// stepping forward, and the sprite or cluster index. -1 means nothing is remembered, so the
    /// next step starts purely from the view position.
    /// </summary>
    private long LastPreviousOffset = -1;
    private long LastNextOffset = -1;
    private int LastLocateIndex = -1;

    /// <summary>
    /// When false, the next RealignViewPos call only stores the speed code without moving the view;
    /// RealignViewPos sets it back to true at its end.
    /// </summary>
    public bool SpeedAlignEnabled = true;

    /// <summary>
    /// Last lead position chosen by TRACE_SCHOTS; the start of the next step when no lead is
    /// active, and the lead reselected by the fallback branch of PerformViewOperation.
    /// </summary>
    private int LastActiveLeadPositionIndex = -1;

    /// <summary>
    /// A lead being dragged; starting a scroll cancels it by setting the index to -1 and clearing
    /// both coordinates.
    /// </summary>
    public int? DragLeadX;
    public int? DragLeadY;
    public int DragLeadPositionIndex = -1;

    /// <summary>
    /// Set when a scroll start saved the operation modes; the stop path restores them only when it
    /// is set.
    /// </summary>
    private volatile bool Memorized = false;
    public bool OccurrenceRequested = false;
    /// <summary>
    /// When false, the right button does not hit tail bodies, and a right click on a label opens
    /// the menu only for an editable caption.
    /// </summary>
    private bool OccurrenceMenuEnabled = true;

    /// <summary>
    /// Backing field of FreeLinkEnabled; while true, DetectLinkMode gives unrestricted occurrences
    /// the Free link mode.
    /// </summary>
    private bool _FreeLinkEnabled = true;

    /// <summary>
    /// Distance in ticks by which one marker edge is pushed past the other when a toggle or nudge
    /// would make them cross.
    /// </summary>
    private long InitialMarkerDistance = 100;
    private ServiceOccurrenceMode ServiceOccModeLast = ServiceOccurrenceMode.Cursor;

    /// <summary>
    /// Places a sprite for a collapsed offset: the vertical zone within the plot's fill area first,
    /// then the horizontal position.
    /// </summary>
    internal void UpdateObjectResource(Sprite obj, long offset)
    {
      int VeryTopY = BoundPlot.GetFillTop();
      int VeryBottomY = BoundPlot.GetFillBottom();

      UpdateObjectYZone(obj, VeryTopY, VeryBottomY);
      UpdateObjectLeft(obj, offset);
    }

    /// <summary>
    /// Converts a collapsed sample offset to the sprite's left pixel in view coordinates: offset ×
    /// TimeStretch, floored, minus PageX. For offset 1000, TimeStretch 0.5 and PageX 300 the left
    /// is 500 − 300 = 200.
    /// </summary>
    public void UpdateObjectLeft(Sprite obj, long CollapsedOffset)
    {
      int left = ((CommonProc.FloorDown(CollapsedOffset * BoundPlot.Compound.PrimaryDataView.ScaleRace.TimeStretch)) - BoundPlot.PageX.Value);

      // During input with InputScrollMode 0, an offset inside the oblivion area is drawn one view
      // width further right; CalculateOccurrenceOffsetsByCoordinate subtracts a view width when
      // mapping a mouse X past the view's right edge back to a tick.
      if (BoundPlot.Compound.SessionLink.Parameters.Inputing && BoundPlot.PlotPar.InputScrollMode == 0)
      {
        long CollapsedInput = CollapsedOffset;
        if (BoundPlot.WhithinOblivionArea(CollapsedInput, true))
        {
          left += BoundPlot.Renderer.ViewArea.Width;
        }
      }

      obj.Resource.Left = left;
    }

    /// <summary>
    /// Writes the label top and vertical zone computed by RetrieveObjectYCore into the sprite's
    /// resource and returns whether that succeeded. A null sprite returns false with nothing
    /// written.
    /// </summary>
    internal bool UpdateObjectYZone(Sprite obj, int VeryTopY, int VeryBottomY)
    {
      if (obj == null)
      {
        return false;
      }

      // These stay -1 when RetrieveObjectYCore returns before assigning them, so such a failure
      // stores -1 as ZoneTop and ZoneBottom.
      int YBase = -1;
      int Y1 = -1;
      int Y2 = -1;

      bool Result = RetrieveObjectYCore(obj, VeryTopY, VeryBottomY, ref YBase, ref Y1, ref Y2);
      // Zone values are written even on failure; only Top is forced to -1 afterwards, marking the
      // label as unplaced.
      obj.Resource.ZoneTop = Y1;
      obj.Resource.ZoneBottom = Y2;
      obj.Resource.Top = YBase;

      if (!Result)
        obj.Resource.Top = -1;

      return Result;
    }

    /// <summary>
    /// Computes, in pixels, the label's top (YBase) and the tail's vertical zone (Y1 to Y2) for a
    /// sprite's occurrence. Returns false when there is no occurrence, the fill area is empty, or a
    /// stuck occurrence finds no visible sequence. The type cases that return early skip the
    /// clamping to the fill area at the end.
    /// </summary>
    internal bool RetrieveObjectYCore(Sprite obj, int VeryTopY, int VeryBottomY, ref int YBase, ref int Y1, ref int Y2)
    {
      GraphicOccurrence Occ = obj.Occurrence_Link;
      if (Occ == null)
      {
        return false;
      }

      if (VeryTopY >= VeryBottomY)
      {
        return false;
      }

      // Default is the whole fill height with the label at its top; the Upper link mode returns
      // exactly this.
      YBase = VeryTopY;

      Y1 = VeryTopY;
      Y2 = VeryBottomY;

      // Caption-on-top occurrences take the default whatever their type and link mode.
      if (Occ.DispStyle == OccurrenceDispStyle.OccureceCaptionOnTop)
      {
        YBase = VeryTopY;

        Y1 = VeryTopY;
        Y2 = VeryBottomY;

        return true;
      }

      LabelLinkMode LinkMode = Occ.LinkMode;
      GlobalOccurrenceType GlType = Occ.GlobalType;

      switch (GlType)
      {
        // A zoned departure sits near the fill bottom: Y1 and YBase are placed the label's height
        // plus two pixels above it, and Y2 stays at the bottom.
        case GlobalOccurrenceType.Departure:
          if (Occ.Status == OccurrenceStatus.Zoned)
          {
            Y1 = VeryBottomY - obj.Resource.Height - 2;
            YBase = Y1;
            return true;
          }
          break;

        // Marker channel zone runs from two footer heights above the fill bottom down to the back
        // area's height; it returns before clamping, so Y2 may lie below VeryBottomY.
        case GlobalOccurrenceType.MarkerChannel:
          Y1 = VeryBottomY - (BoundPlot.BackAreaFooterHeight * 2);
          Y2 = BoundPlot.Renderer.BackArea.Height;
          return true;

        // Notes sit on the bottom edge, with the last label row on VeryBottomY.
        case GlobalOccurrenceType.Note:
          YBase = VeryBottomY - obj.Resource.Height + 1;
          return true;

        // Excluded captures are stacked by altitude: each altitude unit moves the band 7 pixels
        // down from a 5 pixel margin, and the band is 5 pixels tall. Altitude 2 gives YBase =
        // VeryTopY + 19 and a zone from there to VeryTopY + 24.
        case GlobalOccurrenceType.CaptureExcluded:
          YBase = VeryTopY + ((int)(Occ.Altitude * 7)) + 5;
          Y1 = YBase;
          Y2 = YBase + 5;
          return true;

        // Marker flags and zones of interest are placed as stuck to their channel whatever their
        // stored link mode; only the local copy changes.
        case GlobalOccurrenceType.MarkerFlag:
        case GlobalOccurrenceType.ZoneOfInterest:
          LinkMode = LabelLinkMode.Stick;
          break;
      }

      switch (LinkMode)
      {
        case LabelLinkMode.Upper:
            return true;

        // Label on the bottom edge, zone over the whole fill height.
        case LabelLinkMode.BottomGap:
            YBase = VeryBottomY - obj.Resource.Height + 1;
            Y1 = VeryTopY;
            return true;

        // Looks for the sequence of the occurrence's linked channel pair (UID and REF_UID) shown
        // as anamorph at a position and visible, meaning no lead is zoomed or it is the zoomed
        // lead. SeqTop stays -1 when none qualifies, which makes the call fail.
        case LabelLinkMode.Stick:
          int SeqTop = -1;
          int SeqBottom = -1;

          foreach (var Sequence in BoundPlot.Compound.PrimaryDataView.Sequences)
          {
            if ((Sequence.CompositeChannelLink.UID == Occ.Link_UID) && (Sequence.CompositeChannelLink.REF_UID == Occ.Link_RUID))
            {
              if (Sequence.CompositeChannelLink.PositionIndex != -1 && Sequence.CompositeChannelLink.DisplayType == LeadDisplayType.Anamorph)
              {
                if (!ActiveLeadZoomed || (ActiveLeadPositionIndex == Sequence.CompositeChannelLink.PositionIndex))
                {
                  // A clustered tail covers a band around the sequence's zero line, offset by the
                  // back area's top: marker flags use a half-height of |YStretch × 2000| pixels,
                  // other types half the enclosing height.
                  if (Occ.Tail != null && Occ.Tail.Clustered)
                  {
                    if (Occ.GlobalType == GlobalOccurrenceType.MarkerFlag)
                    {
                      double Height = Math.Abs(Sequence.YStretch * 2000.0);

                      SeqTop = BoundPlot.Renderer.BackArea.Top + CommonProc.FloorDown(Sequence.ZeroLine - Height);
                      SeqBottom = BoundPlot.Renderer.BackArea.Top + CommonProc.FloorDown(Sequence.ZeroLine + Height);
                    }
                    else
                    {
                      SeqTop = BoundPlot.Renderer.BackArea.Top + CommonProc.FloorDown(Sequence.ZeroLine - (Sequence.EnclosingHeight * 0.5));
                      SeqBottom = BoundPlot.Renderer.BackArea.Top + CommonProc.FloorDown(Sequence.ZeroLine + (Sequence.EnclosingHeight * 0.5));
                    }
                  }
                  else
                  {
                    // An interval service occurrence is fitted to the channel's two amplitude
                    // measurements when it has a measurement set, else to a band of
                    // ±OccurrenceOffsetDetectThreshold pixels around the zero line.
                    if (Occ.ServiceMode == ServiceOccurrenceMode.Interval)
                    {
                      bool Fixed = true;

                      // Control point is the zero line in back-area coordinates.
                      int ControlPointY = BoundPlot.Renderer.BackArea.Top + Sequence.ZeroLine;
                      //fetching amplitude values
                      if (Sequence.CompositeChannelLink.MsrSet != null)
                      {
                        // A missing measurement leaves its amplitude at 0.
                        float Amp1 = 0;
                        int idx = Sequence.CompositeChannelLink.MsrSet.GetMeasureItemIndex(MeasureID.AEPAmp1);
                        if (idx != -1) Amp1 = Sequence.CompositeChannelLink.MsrSet.items[idx].Value;

                        float Amp2 = 0;
                        idx = Sequence.CompositeChannelLink.MsrSet.GetMeasureItemIndex(MeasureID.AEPAmp2);
                        if (idx != -1) Amp2 = Sequence.CompositeChannelLink.MsrSet.items[idx].Value;

                        // Each amplitude is scaled by 1.04 to widen the band, except that the
                        // first uses 0.96 when both are positive and the second uses 0.96 when
                        // both are negative.
                        double Tolerance = 0.04;
                        double AmpTolerance1 = 1.0 + Tolerance;
                        double AmpTolerance2 = 1.0 + Tolerance;

                        if (Amp2 > 0 && Amp1 > 0)
                        {
                          AmpTolerance1 = 1.0 - Tolerance;
                        }
                        else if (Amp1 < 0 && Amp2 < 0)
                        {
                          AmpTolerance2 = 1.0 - Tolerance;
                        }

                        // The polarity setting decides which amplitude gives the top. Example,
                        // polarity not minus-up, control point 150, YStretch 2, Amp1 10, Amp2 5:
                        // SeqTop = 150 − CeilUp(5 × 2 × 1.04 = 10.4) = 139 and SeqBottom = 150 −
                        // CeilUp(10 × 2 × 0.96 = 19.2) = 130.
                        if (BoundPlot.PlotPar.PolarityMinusUp)
                        {
                          SeqTop = ControlPointY - CommonProc.CeilUp((Amp1 * Sequence.YStretch) * AmpTolerance1);
                          SeqBottom = ControlPointY - CommonProc.CeilUp((Amp2 * Sequence.YStretch) * AmpTolerance2);
                        }
                        else
                        {
                          SeqTop = ControlPointY - CommonProc.CeilUp((Amp2 * Sequence.YStretch) * AmpTolerance2);
                          SeqBottom = ControlPointY - CommonProc.CeilUp((Amp1 * Sequence.YStretch) * AmpTolerance1);
                        }

                        // A span wider than TOP_SIDE_DETECT (20 pixels) keeps the amplitude band;
                        // a narrower one is replaced by a fixed band around its centre. In the
                        // example |139 − 130| = 9, so the centre (139 + 130) / 2 = 134 gives a
                        // band from 124 to 144.
                        if (Math.Abs(SeqTop - SeqBottom) > TOP_SIDE_DETECT)
                        {
                          Fixed = false;
                        }
                        else
                        {
                          ControlPointY = (SeqTop + SeqBottom) / 2;
                        }

                      }

                      if (Fixed)
                      {
                        SeqTop = ControlPointY - OccurrenceOffsetDetectThreshold;
                        SeqBottom = ControlPointY + OccurrenceOffsetDetectThreshold;
                      }

                    }
                    else
                    {
                      // Other stuck occurrences get 0.6 of the enclosing height on each side of
                      // the zero line, without the back area's top added. Both ends below -1 make
                      // the placement fail.
                      SeqTop = CommonProc.FloorDown(Sequence.ZeroLine - (Sequence.EnclosingHeight * 0.6));
                      SeqBottom = CommonProc.FloorDown(Sequence.ZeroLine + (Sequence.EnclosingHeight * 0.6));

                      if (SeqTop < -1 && SeqBottom < -1)
                      {
                        return false;
                      }
                    }

                    // Side effect: the occurrence's stored altitude is rewritten from the band's
                    // top pixel through YToAltitude; clustered tails skip this.
                    Occ.Altitude = BoundPlot.YToAltitude(SeqTop);
                  }
                  // Only the first matching sequence is used.
                  break;
                }
              }
            }
          }
          if (SeqTop != -1)
          {
            Y1 = SeqTop;
            Y2 = SeqBottom;
            // The label sits directly above the band, its last row on SeqTop.
            YBase = SeqTop - obj.Resource.Height + 1;
          }
          else
          {
            return false;
          }
          break;

        // Free and automatic modes put the label above its altitude, and a tail, when present,
        // spans the pixels of its start and stop altitudes.
        default:
          if (Occ.Tail != null)
          {
            Y1 = BoundPlot.AltitudeToY(Occ.Tail.AltitudeStart);
            Y2 = BoundPlot.AltitudeToY(Occ.Tail.AltitudeStop);
          }

          YBase = BoundPlot.AltitudeToY(Occ.Altitude) - obj.Resource.Height + 1;
          break;
      }

    #region Limitation
      // Every value reaching this point is clamped into the fill area.
      CommonProc.Ensure(ref Y1, VeryTopY, VeryBottomY);
      CommonProc.Ensure(ref Y2, VeryTopY, VeryBottomY);
      CommonProc.Ensure(ref YBase, VeryTopY, VeryBottomY);
    #endregion Limitation

      return true;
    }

    /// <summary>
    /// Chooses how a newly placed occurrence attaches vertically from the mouse Y, and stores the
    /// choice in Occ.LinkMode except for Automatical, which is only returned. Order: Free when
    /// allowed; Upper or BottomGap near the top or bottom edge; Stick to the sequence under Y, or
    /// to the zoomed lead, when it is an emitter channel.
    /// </summary>
    private LabelLinkMode DetectLinkMode(GraphicOccurrence Occ, int Y)
    {
      // Occurrences with link restrictions or an interactive service mode can be neither free nor
      // placed in the edge modes.
      bool InteractiveRestricted = Occ.LinkRestrictions != null;
      if (Occ.ServiceMode.IsInteractive())
      {
        InteractiveRestricted = true;
      }

      if (FreeLinkEnabled && !InteractiveRestricted)
      {
        Occ.LinkMode = LabelLinkMode.Free;
        return Occ.LinkMode;
      }

      if (!InteractiveRestricted)
      {
        if (Y < BoundPlot.BackAreaComplexTopShift)
        {
          Occ.LinkMode = LabelLinkMode.Upper;
          return Occ.LinkMode;
        }
        if (Y > BoundPlot.Renderer.BackArea.Height - BoundPlot.BackAreaComplexBottomShift)
        {
          Occ.LinkMode = LabelLinkMode.BottomGap;
          return Occ.LinkMode;
        }
      }

      SampleSequence Sequence = null;

      if (ActiveLeadZoomed)
      {
        int PositionIndex = BoundPlot.BoundSession.Parameters.ActiveLeadPositionIndex;
        Sequence = BoundPlot.Compound.PrimaryDataView.GetSequenceByPosition(PositionIndex);
      }
      else
      {
        Sequence = GetSampleSequence(Y, true);
      }

      // A sequence the restrictions reject is dropped; unless the occurrence is already stuck, the
      // first allowed channel found in the view takes its place.
      if (Sequence != null && Occ.LinkRestrictions != null && !Occ.LinkRestrictions.Comply(Sequence.CompositeChannelLink.UID))
      {
        Sequence = null;

        List<Ralvidor.Essentials.UID> RestrictionsList = Occ.LinkRestrictions.GetComplyList();

        if (Occ.LinkMode != LabelLinkMode.Stick)
        {
          foreach (Ralvidor.Essentials.UID Uid in RestrictionsList)
          {
            Sequence = BoundPlot.Compound.PrimaryDataView.GetSequence(Uid, true);

            if (Sequence != null)
            {
              break;
            }
          }
        }
      }

      // Only emitter channels hold a stuck occurrence; the link UIDs are copied so
      // RetrieveObjectYCore can find the sequence again.
      if (Sequence != null && Sequence.CompositeChannelLink.UID.IsEmitter())
      {
        Occ.LinkMode = LabelLinkMode.Stick;
        Occ.Link_UID = Sequence.CompositeChannelLink.UID;
        Occ.Link_RUID = Sequence.CompositeChannelLink.REF_UID;
        return Occ.LinkMode;
      }

      // Occ.LinkMode keeps its previous value in this case.
      return LabelLinkMode.Automatical;
    }

    /// <summary>
    /// Tells whether an occurrence of TargetGlobalType is found when searching for GlobalType.
    /// Besides equal types: UnknownType matches every type except Markers, Note also matches
    /// DepartureZoneEntry and DepartureZoneExit, DemarkationLine matches StretchZoneEntry, and
    /// Probe matches StretchZoneExit.
    /// </summary>
    public bool ConformsLocateType(GlobalOccurrenceType GlobalType, GlobalOccurrenceType TargetGlobalType)
    {
      switch (GlobalType)
      {
        case GlobalOccurrenceType.UnknownType:
          if (TargetGlobalType == GlobalOccurrenceType.Markers)
            return false;
          return true;
        case GlobalOccurrenceType.Note:
          if (TargetGlobalType == GlobalOccurrenceType.Note || TargetGlobalType == GlobalOccurrenceType.DepartureZoneEntry) return true;
          if (TargetGlobalType == GlobalOccurrenceType.DepartureZoneExit) return true;
          break;
        case GlobalOccurrenceType.DemarkationLine:
          if (TargetGlobalType == GlobalOccurrenceType.DemarkationLine || TargetGlobalType == GlobalOccurrenceType.StretchZoneEntry) return true;
          break;
        case GlobalOccurrenceType.Probe:
          if (TargetGlobalType == GlobalOccurrenceType.Probe || TargetGlobalType == GlobalOccurrenceType.StretchZoneExit) return true;
          break;
        case GlobalOccurrenceType.Markers:
          if (TargetGlobalType == GlobalOccurrenceType.Markers)
            return true;
          break;
      }

      if (TargetGlobalType == GlobalType) return true;
      return false;
    }

    /// <summary>
    /// A search hit must be defined, have a valid channel link in the session, be no service
    /// occurrence and conform to the searched type.
    /// </summary>
    public bool OccurrenceValidInSearch(GraphicOccurrence Occ, GlobalOccurrenceType GlobalType)
    {
      if (Occ.Status != OccurrenceStatus.Defined) return false;
      if (!BoundPlot.BoundSession.IsLinkValid(Occ)) return false;
      if (Occ.ServiceMode != ServiceOccurrenceMode.None) return false;
      if (!ConformsLocateType(GlobalType, Occ.GlobalType))
        return false;

      return true;
    }

    /// <summary>
    /// Moves the view to an occurrence. The Backward and Forward flags pick the direction, Forward
    /// winning when both are set; without them Index names the target. Interval types step through
    /// the clusters of the first occurrence of that type, other types through the plot's sprites.
    /// Nothing happens without emitter channels or during input.
    /// </summary>
    public void LocateOccurrence(ViewOperationEx Mode, int Index = -1)
    {
      int LocateMode = 0;

      if ((Mode & ViewOperationEx.Backward) == ViewOperationEx.Backward)
      {
        LocateMode = -1;
      }
      if ((Mode & ViewOperationEx.Forward) == ViewOperationEx.Forward)
      {
        LocateMode = 1;
      }

      GlobalOccurrenceType GlobalType = GlobalOccurrenceType.UnknownType;
      bool NeedInterval = false;

      // The locate group bits map to the searched type; the four interval types need the clustered
      // occurrence holding their intervals.
      switch (Mode & ViewOperationEx.LocOccurrenceGroupMask)
      {
        case ViewOperationEx.LocOccurrenceCaptureHardwareAlignment:
        case ViewOperationEx.LocOccurrenceCaptureElectricOffset:
        case ViewOperationEx.LocOccurrenceMarkerFlag:
          GlobalType = GlobalOccurrenceType.Markers;
          break;
        case ViewOperationEx.LocOccurrenceDemarkation:
          GlobalType = GlobalOccurrenceType.DemarkationLine;
          break;
        case ViewOperationEx.LocOccurrenceProbe:
          GlobalType = GlobalOccurrenceType.Probe;
          break;
        case ViewOperationEx.LocOccurrenceDeparture:
          GlobalType = GlobalOccurrenceType.Departure;
          break;
        case ViewOperationEx.LocOccurrenceStretch:
          GlobalType = GlobalOccurrenceType.Stretch;
          break;
        case ViewOperationEx.LocOccurrenceBadEpoch:
          GlobalType = GlobalOccurrenceType.BadEpoch;
          break;
        case ViewOperationEx.LocOccurrenceNote:
          GlobalType = GlobalOccurrenceType.Note;
          break;
        case ViewOperationEx.LocOccurrenceCaptureHardware:
          GlobalType = GlobalOccurrenceType.CaptureHardware;
          NeedInterval = true;
          break;
        case ViewOperationEx.LocOccurrenceCaptureAWC:
          GlobalType = GlobalOccurrenceType.CaptureAWC;
          NeedInterval = true;
          break;
        case ViewOperationEx.LocOccurrenceCaptureExcluded:
          GlobalType = GlobalOccurrenceType.CaptureExcluded;
          NeedInterval = true;
          break;
        case ViewOperationEx.LocOccurrenceMarkerChannel:
          GlobalType = GlobalOccurrenceType.MarkerChannel;
          NeedInterval = true;
          break;
      }

      GraphicOccurrence FromOccurrence = null;

      if (NeedInterval)
      {
        // The first occurrence of the type supplies the clusters that serve as targets; without
        // one there is nothing to locate.
        FromOccurrence = BoundPlot.BoundSession.Depository.GetFirstOccurrence(GlobalType, true);
        if (FromOccurrence == null) return;
      }

      if (BoundPlot.BoundSession.Parameters.EmitterChannelCount == 0) return;
      if (BoundPlot.BoundSession.Parameters.Inputing) return;
      // All offset-to-pixel conversions here use the first race's TimeStretch.
      SampleSequenceRace Race = BoundPlot.Compound.PrimaryDataView.Races[0];

      if (FromOccurrence != null)
      {
        if (!OccurrenceValidInSearch(FromOccurrence, GlobalType))
        {
          return;
        }

        if (FromOccurrence.Tail == null) return;
        if (FromOccurrence.Tail.Clusters == null) return;

        // Tick at the view's left edge, rounded up: ViewX 401 at TimeStretch 0.5 gives 802.
        long ViewOffset = CommonProc.CeilUp(((float)BoundPlot.GetViewX().Value) / Race.TimeStretch);

        int NewPosition = 0;

        if (LocateMode == 0)
        {
          // Direct jump to cluster Index; an index outside the list does nothing.
          if (Index >= 0 && Index >= 0 && Index < FromOccurrence.Tail.Clusters.Items.Count)
          {
            long PreviousClusterOffset = FromOccurrence.Tail.Clusters.Items[Index].CollapsedOffsetStart;

            LastLocateIndex = Index;

            NewPosition = CommonProc.FloorDown(PreviousClusterOffset * Race.TimeStretch);

            BoundPlot.SetViewX(NewPosition, BroadcastMode.IncludeReceivers, true);
          }
        }
        else if (LocateMode == 1)
        {
          // Forward: the cluster after the one GetItemIndexForCollapsedOffset reports for the
          // left-edge tick.
          int Index1 = FromOccurrence.Tail.Clusters.GetItemIndexForCollapsedOffset(ViewOffset) + 1;

          if (Index1 >= 0 && Index1 < FromOccurrence.Tail.Clusters.Items.Count)
          {
            TailCluster NextItem = FromOccurrence.Tail.Clusters.Items[Index1];

            LastLocateIndex = Index1;

            NewPosition = CommonProc.CeilUp(((float)NextItem.CollapsedOffsetStart) * Race.TimeStretch);

            BoundPlot.SetViewX(NewPosition, BroadcastMode.UpdateGraphics | BroadcastMode.IncludeReceivers, true);

          }
        }
        else if (LocateMode == -1)
        {
          // Backward: the cluster reported for the left-edge tick, or the one before it when that
          // cluster was the last jump's target, so a repeated press moves on instead of staying
          // put.
          int Index1 = FromOccurrence.Tail.Clusters.GetItemIndexForCollapsedOffset(ViewOffset);

          if (LastLocateIndex == Index1) Index1--;

          if (Index1 >= 0 && Index1 < FromOccurrence.Tail.Clusters.Items.Count)
          {
            TailCluster PreviousItem = FromOccurrence.Tail.Clusters.Items[Index1];

            LastLocateIndex = Index1;

            NewPosition = CommonProc.CeilUp(((float)PreviousItem.CollapsedOffsetStart) * Race.TimeStretch);

            BoundPlot.SetViewX(NewPosition, BroadcastMode.UpdateGraphics | BroadcastMode.IncludeReceivers, true);

          }
        }
      }
      else //occurrence points
      {
        if (LocateMode == 0)
        {
          // Markers: the view is centred on the visible part of the markers interval.
          if (GlobalType == GlobalOccurrenceType.Markers)
          {
            if (BoundPlot.BoundSession.Depository.MarkersOccurrence != null)
            {
              OccurrenceTail Tail = BoundPlot.BoundSession.Depository.MarkersOccurrence.Tail;

              int RelateMode = 9;

              // RelateMode 0 centres the midpoint when both edges are visible and the interval is
              // narrower than the view, 1 centres the start, 2 centres the stop when only the
              // right edge is visible. With no edge visible it stays 9, no case matches and the
              // view goes to position 0.
              if ((Tail.IntervalState & (SAMPLE_LEFT_VISIBLE | SAMPLE_RIGHT_VISIBLE)) == (SAMPLE_LEFT_VISIBLE | SAMPLE_RIGHT_VISIBLE))
              {
                if ((Tail.CollapsedOffsetStop - Tail.CollapsedOffsetStart) * Race.TimeStretch < BoundPlot.Renderer.ViewArea.Width)
                {
                  RelateMode = 0;
                }
                else
                {
                  RelateMode = 1;
                }
              }
              else
              {
                if ((Tail.IntervalState & SAMPLE_LEFT_VISIBLE) > 0)
                {
                  RelateMode = 1;
                }
                if ((Tail.IntervalState & SAMPLE_RIGHT_VISIBLE) > 0)
                {
                  RelateMode = 2;
                }
              }

              int NewPosition = 0;

              switch (RelateMode)
              {
                case 0:
                  // Example: start 1000, stop 1400, TimeStretch 0.5, view width 800: the 200 pixel
                  // interval fits and the view is placed at 1200 × 0.5 − 400 = 200.
                  NewPosition = CommonProc.FloorDown((Tail.CollapsedOffsetStart + ((Tail.CollapsedOffsetStop - Tail.CollapsedOffsetStart) / 2.0)) * Race.TimeStretch - (BoundPlot.Renderer.ViewArea.Width / 2.0));
                  break;
                case 1:
                  NewPosition = CommonProc.FloorDown((Tail.CollapsedOffsetStart) * Race.TimeStretch - (BoundPlot.Renderer.ViewArea.Width / 2.0));
                  break;
                case 2:
                  NewPosition = CommonProc.FloorDown((Tail.CollapsedOffsetStop) * Race.TimeStretch - (BoundPlot.Renderer.ViewArea.Width / 2.0));
                  break;
              }

              BoundPlot.SetViewX(NewPosition, BroadcastMode.IncludeReceivers, true);
            }
          }
          else if (Index >= 0)
          {
            // Index is a depository index here; the jump sets the locate memory so the next
            // Backward or Forward step continues from this occurrence.
            if (BoundPlot.BoundSession.Depository.Occurrences[Index] is GraphicOccurrence)
            {
              long CollapsedOffset = ((BoundPlot.BoundSession.Depository.Occurrences[Index] as GraphicOccurrence).CollapsedOffset);
              LastPreviousOffset = CollapsedOffset;
              LastNextOffset = CollapsedOffset;
              LastLocateIndex = Index;
              int NewPosition = CommonProc.FloorDown(CollapsedOffset * Race.TimeStretch);

              BoundPlot.SetViewX(NewPosition, BroadcastMode.IncludeReceivers, true);
            }
          }
        }

        if (LocateMode == -1)
        {
          // Backward search over sprites. The breaks below rely on the sprite list being in offset
          // order.
          long ViewOffset = CommonProc.FloorDown((float)BoundPlot.GetViewX().Value / Race.TimeStretch);

          // If the view has moved more than OccurrenceOffsetDetectThreshold ticks past the last
          // backward target, the memory no longer matches the view and is dropped.
          if (ViewOffset > (LastPreviousOffset + OccurrenceOffsetDetectThreshold))
          {
            LastPreviousOffset = -1;
            LastLocateIndex = -1;
          }

          // Finds the lowest sprite index of a valid occurrence lying right of the left edge,
          // scanning down from the end. It starts at the list count, so with no such occurrence
          // the next scan starts at the last sprite.
          int FirstBehindIndex = BoundPlot.Renderer.SpriteList.Count - 1 + 1;

          for (int SpriteIndex = BoundPlot.Renderer.SpriteList.Count - 1; SpriteIndex >= BoundPlot.Renderer.FirstUserObjectIndex; SpriteIndex--)
          {
            Sprite Sprite = BoundPlot.Renderer.SpriteList[SpriteIndex];

            if (Sprite.Occurrence_Link != null && OccurrenceValidInSearch(Sprite.Occurrence_Link, GlobalType))
            {
              if (Sprite.Occurrence_Link.CollapsedOffset <= ViewOffset)
              {
                break;
              }

              FirstBehindIndex = SpriteIndex;
            }
          }

          bool PreviousPresented = false;
          int EliminationCount = -1;

          int PreIndex = FirstBehindIndex - 1;
          if (PreIndex > BoundPlot.Renderer.SpriteList.Count - 1)
          {
            PreIndex = BoundPlot.Renderer.SpriteList.Count - 1;
          }

          // Walks left from there. The first valid occurrence met checks the memory: if it is not
          // the last target, memory is dropped. The target is the first occurrence before the
          // remembered offset and at or below the remembered index, or simply the first one once
          // memory is empty.
          for (int SpriteIndex = PreIndex; SpriteIndex >= BoundPlot.Renderer.FirstUserObjectIndex; SpriteIndex--)
          {
            Sprite Sprite = BoundPlot.Renderer.SpriteList[SpriteIndex];

            if (Sprite.Occurrence_Link != null && OccurrenceValidInSearch(Sprite.Occurrence_Link, GlobalType))
            {
              if (!PreviousPresented)
              {
                if (Sprite.Occurrence_Link.CollapsedOffset != LastPreviousOffset)
                {
                  LastPreviousOffset = -1;
                  LastLocateIndex = -1;
                }
                PreviousPresented = true;
              }

              if ((LastPreviousOffset == -1 || Sprite.Occurrence_Link.CollapsedOffset < LastPreviousOffset) && (LastLocateIndex == -1 || SpriteIndex <= LastLocateIndex))
              {
                EliminationCount = SpriteIndex;
                break;
              }
            }
          }

          if (EliminationCount != -1)
          {
            Sprite NewPositionSprite = BoundPlot.Renderer.SpriteList[EliminationCount];

            // Both remembered offsets and the index take the target, so the next press in either
            // direction starts from it.
            LastPreviousOffset = NewPositionSprite.Occurrence_Link.CollapsedOffset;
            LastNextOffset = NewPositionSprite.Occurrence_Link.CollapsedOffset;
            LastLocateIndex = EliminationCount;

            // Example: a target offset of 1234 at TimeStretch 0.5 puts the view's left edge at
            // pixel 617.
            int NewPosition = CommonProc.FloorDown(((float)NewPositionSprite.Occurrence_Link.CollapsedOffset) * Race.TimeStretch);
            BoundPlot.SetViewX(NewPosition, BroadcastMode.IncludeReceivers, true);
          }
        }

        if (LocateMode == 1)
        {
          // Forward search mirrors the backward one: the left-edge tick is rounded up, and memory
          // is dropped when the view is more than the threshold before the last forward target.
          long ViewOffset = CommonProc.CeilUp((float)BoundPlot.GetViewX().Value / Race.TimeStretch);

          if (ViewOffset < (LastNextOffset - OccurrenceOffsetDetectThreshold))
          {
            LastNextOffset = -1;
            LastLocateIndex = -1;
          }

          int CurrentIndex = -1;

          // CurrentIndex becomes the last valid sprite at or left of the edge tick; the scan stops
          // at the first valid one beyond it.
          for (int SpriteIndex = BoundPlot.Renderer.FirstUserObjectIndex; SpriteIndex < BoundPlot.Renderer.SpriteList.Count; SpriteIndex++)
          {
            Sprite Sprite = BoundPlot.Renderer.SpriteList[SpriteIndex];

            if (Sprite.Occurrence_Link != null && OccurrenceValidInSearch(Sprite.Occurrence_Link, GlobalType))
            {
              if (Sprite.Occurrence_Link.CollapsedOffset > ViewOffset)
              {
                break;
              }
              CurrentIndex = SpriteIndex;
            }
          }

          bool NextPresented = false;
          int EliminationCount = -1;

          // The target is the first valid occurrence beyond both the remembered offset and the
          // remembered index; with memory dropped (both -1) that is the first valid one after
          // CurrentIndex.
          for (int SpriteIndex = CurrentIndex + 1; SpriteIndex < BoundPlot.Renderer.SpriteList.Count; SpriteIndex++)
          {
            Sprite Sprite = BoundPlot.Renderer.SpriteList[SpriteIndex];

            if (Sprite.Occurrence_Link != null && OccurrenceValidInSearch(Sprite.Occurrence_Link, GlobalType))
            {
              if (!NextPresented)
              {
                if (Sprite.Occurrence_Link.CollapsedOffset != LastNextOffset)
                {
                  LastNextOffset = -1;
                  LastLocateIndex = -1;
                }
                NextPresented = true;
              }

              if (Sprite.Occurrence_Link.CollapsedOffset > LastNextOffset && SpriteIndex > LastLocateIndex)
              {
                EliminationCount = SpriteIndex;
                break;
              }
            }
          }

          if (EliminationCount != -1)
          {
            Sprite NewPositionSprite = BoundPlot.Renderer.SpriteList[EliminationCount];

            LastNextOffset = NewPositionSprite.Occurrence_Link.CollapsedOffset;
            LastPreviousOffset = NewPositionSprite.Occurrence_Link.CollapsedOffset;
            LastLocateIndex = EliminationCount;

            // Rounded up here, like the forward edge tick, while the backward jump rounds down.
            int NewPosition = CommonProc.CeilUp(((float)NewPositionSprite.Occurrence_Link.CollapsedOffset) * Race.TimeStretch);
            BoundPlot.SetViewX(NewPosition, BroadcastMode.IncludeReceivers, true);
          }
        }
      }
    }

    /// <summary>
    /// Changes the speed code while keeping one tick fixed at a chosen view position: left edge
    /// (0), right edge (1) or a grid-snapped centre (2). The tick is read with the old TimeStretch
    /// before SpeedCode is stored and UpdateHorizontalBounds runs, and converted back to a view
    /// origin afterwards, so the same data stays at that position.
    /// </summary>
    private void RealignViewPos(SpeedCode code, bool ExternalAlignEnabled)
    {
      // During input the view is not realigned; SpeedAlignEnabled is restored at the end, so this
      // lasts one call.
      if (BoundPlot.BoundSession.Parameters.Inputing)
      {
        SpeedAlignEnabled = false;
      }

      if (SpeedAlignEnabled && ExternalAlignEnabled)
      {
        // Grid step for the centre mode: a fifth of the sampling frequency, e.g. 200 ticks at
        // 1000.
        int TimeCodeOutputFrequency = BoundPlot.Compound.PrimaryDataView.ScaleRace.DataSourceLink.SamplingFrequency / 5;

        int ViewPosX = BoundPlot.GetViewX().Value;

        int Edge = BoundPlot.PlotPar.SpeedAlignMode;

        // At the right end of the record the right edge is kept, at the very start the left edge;
        // a running scroll overrides both, keeping the left edge when scrolling forward and the
        // right edge when scrolling backward.
        if (ViewPosX + 1 >= BoundPlot.ViewXMax)
        {
          Edge = 1;
        }

        if (ViewPosX == 0)
        {
          Edge = 0;
        }

        if (BoundPlot.ScrollDirection > 0)
        {
          Edge = 0;
        }
        else if (BoundPlot.ScrollDirection < 0)
        {
          Edge = 1;
        }

        double TargetEdgeTicStamp = 0;

        switch (Edge)
        {
          case 0:
            // Example: ViewPosX 1000 at TimeStretch 0.5 is tick 2000; if the new stretch is 0.25
            // the new origin is 2000 × 0.25 = 500.
            TargetEdgeTicStamp = ViewPosX / BoundPlot.Compound.PrimaryDataView.ScaleRace.TimeStretch;
            break;
          case 1:
            TargetEdgeTicStamp = (ViewPosX + BoundPlot.Renderer.ViewArea.Width) / BoundPlot.Compound.PrimaryDataView.ScaleRace.TimeStretch;
            break;
          case 2:
            TargetEdgeTicStamp = (ViewPosX + BoundPlot.Renderer.ViewArea.Width / 2) / BoundPlot.Compound.PrimaryDataView.ScaleRace.TimeStretch;
            // Centre tick snapped down to the grid: 2150 with a step of 200 becomes 2000.
            TargetEdgeTicStamp = CommonProc.FloorDown(TargetEdgeTicStamp / TimeCodeOutputFrequency) * TimeCodeOutputFrequency;
            break;
        }

        BoundPlot.BoundSession.Parameters.SpeedCode = code;
        BoundPlot.UpdateHorizontalBounds();

        int NewOrigin = 0;

        switch (Edge)
        {
          case 0:
            NewOrigin = CommonProc.FloorDown(TargetEdgeTicStamp * BoundPlot.Compound.PrimaryDataView.ScaleRace.TimeStretch);
            break;
          case 1:
            NewOrigin = CommonProc.FloorDown(TargetEdgeTicStamp * BoundPlot.Compound.PrimaryDataView.ScaleRace.TimeStretch) - BoundPlot.Renderer.ViewArea.Width;
            break;
          case 2:
            NewOrigin = CommonProc.FloorDown(TargetEdgeTicStamp * BoundPlot.Compound.PrimaryDataView.ScaleRace.TimeStretch) - BoundPlot.Renderer.ViewArea.Width / 2;
            break;
        }

        BoundPlot.SetViewXExplicit(NewOrigin);
      }
      else
      {
        BoundPlot.BoundSession.Parameters.SpeedCode = code;
      }

      SpeedAlignEnabled = true;
    }

    /// <summary>
    /// Finds the displayed sequence whose trace at column X is vertically closest to Y, for the
    /// scan cursor. Each candidate's pixel distance goes into its YDetect (-1 when not measured)
    /// and the tick read into TicDetect. The result is sticky: a previous result within 100 pixels
    /// of the best is kept, and only six consecutive clear misses let it switch.
    /// </summary>
    internal SampleSequence GetSampleSequence(int X, int Y)
    {
      SampleSequence Result = null;

      int Detect = Int32.MaxValue;

      foreach (SampleSequence Sequence in BoundPlot.Compound.PrimaryDataView.Sequences)
      {
        Sequence.YDetect = -1;

        // Only anamorph sequences at a position are measured, and while a lead is zoomed only that
        // lead.
        if (Sequence.CompositeChannelLink.DisplayType == LeadDisplayType.Anamorph && Sequence.CompositeChannelLink.PositionIndex != -1)
        {
          if (!ActiveLeadZoomed || (Sequence.CompositeChannelLink.PositionIndex == ActiveLeadPositionIndex))
          {
            SampleSequenceRace Race = Sequence.Race;

            // Snaps X to the start of its tick and takes that tick: X 10, PageX 300 and
            // TimeStretch 0.5 give BasePixel 310, Turn 10 and tick 620.
            double BasePixel = CommonProc.FloorDown((X + BoundPlot.PageX.Value) / Race.TimeStretch) * Race.TimeStretch;
            double Turn = BasePixel - BoundPlot.PageX.Value;

            long TicDataMatrix = CommonProc.FloorDown((BoundPlot.PageX.Value + Turn) / Race.TimeStretch);

            if (TicDataMatrix < Sequence.Race.DataSourceLink.TotalCollapsedSampleCount)
            {
              int ZLineLocal = Sequence.ZeroLine;

              double XDetectReserved = Sequence.Race.SmartX_Reserved;

              // From now, a sequence has no source data from its start.
              // Therefore, a number of pixels multiplied by ppx will be added.
              // For unreceived tail -> left shift:
              int SeqBasedIndex = Sequence.CompositeChannelLink.DataIndex;
              // A sequence whose rendering starts at a later tick (RenderTicOffset) is read from
              // that tick instead.
              long Tic = Sequence.Race.RenderTicOffset - TicDataMatrix;
              if (Tic > 0)
              {
                XDetectReserved += (Race.TimeStretch) * Tic;
                TicDataMatrix += Tic;
              }

              // The zero line is moved by GShift × YStretch pixels before comparing.
              if (Sequence.CompositeChannelLink.GShift != 0)
              {
                ZLineLocal -= (int)(Sequence.CompositeChannelLink.GShift * Sequence.YStretch);
              }

              {
                CyclicDataMatrix<float> Matrix = (CyclicDataMatrix<float>)Sequence.Race.DataSourceLink.AccessMatrix();
                if (Matrix != null)
                {
                  // Only ticks inside the matrix's safe bounds are read. The matrix is cyclic: the
                  // tick wraps by Cols, each tick holds Rows values, and DataIndex picks this
                  // sequence's value.
                  if (TicDataMatrix >= Matrix.SafeBoundTickStart && TicDataMatrix < Matrix.SafeBoundTickStop)
                  {
                    int Coordinate = (int)(TicDataMatrix % Matrix.Cols * Matrix.Rows);

                    // Trace pixel is the zero line minus value × YStretch, rounded by adding 0.5
                    // before truncation; the distance is its absolute difference to Y.
                    int Detected = Math.Abs((int)(ZLineLocal - Matrix.data[Coordinate + SeqBasedIndex] * Sequence.YStretch + 0.5) - Y);
                    Sequence.YDetect = Detected;
                    Sequence.TicDetect = TicDataMatrix;

                    if (Detect > Detected) Detect = Detected;
                    // With a zoomed lead only one sequence qualifies, so the loop stops after it.
                    if (ActiveLeadZoomed) break;
                  }
                }
              }
            }

          }
        }
      }

      // Nothing measured: the sticky result is forgotten.
      if (Detect == Int32.MaxValue)
      {
        ResultSeqLast = null;
        return null;
      }

      if (ResultSeqLast != null)
      {
        // The previous sequence is kept while its distance is within 100 pixels of the best. Its
        // miss counter rises when it is more than OccurrenceOffsetDetectThreshold pixels worse and
        // resets otherwise. Example: previous at 14, best at 2: 12 > 10, so the counter rises;
        // after six such calls it is reset and the best is chosen.
        if (Math.Abs(ResultSeqLast.YDetect - Detect) < 100)
        {
          if (MisAttachCount < 6)
          {

            if (Math.Abs(ResultSeqLast.YDetect - Detect) > OccurrenceOffsetDetectThreshold)
            {
              MisAttachCount++;
            }
            else
            {
              MisAttachCount = 0;
            }

            return ResultSeqLast;
          }
          else
          {
            MisAttachCount = 0;
          }
        }
      }
      else
      {
        MisAttachCount = 0;
      }

      // The first sequence with the best distance wins ties and becomes the new sticky result.
      foreach (SampleSequence Sequence in BoundPlot.Compound.PrimaryDataView.Sequences)
      {
        if (Sequence.YDetect == Detect)
        {
          ResultSeqLast = Result = Sequence;
          break;
        }
      }

      return Result;
    }

    /// <summary>
    /// Returns the first sequence in view order whose area encloses Y, gaps between sequences
    /// counted or not as the flag says; null without a data view or positioned channels.
    /// </summary>
    internal SampleSequence GetSampleSequence(int Y, bool GapsEnabled)
    {
      if (BoundPlot.Compound.PrimaryDataView == null)
      {
        return null;
      }

      if (BoundPlot.BoundSession.Parameters.PositionedChannelCount == 0)
      {
        return null;
      }

      foreach (SampleSequence Sequence in BoundPlot.Compound.PrimaryDataView.Sequences)
      {
        if (Sequence.Encloses(Y, GapsEnabled))
        {
          return Sequence;
        }
      }

      return null;
    }

    /// <summary>
    /// Returns the depository's service occurrence for Mode, creating it from the matching service
    /// template when ForceCreate is set. Selection and any mode not listed share the selection
    /// template. A new occurrence is added to the depository and gets a sprite.
    /// </summary>
    private GraphicOccurrence EnsureServiceOccurrence(ServiceOccurrenceMode Mode, bool ForceCreate)
    {
      GraphicOccurrence Occ = BoundPlot.BoundSession.Depository.GetServiceOccurrence(Mode);

      if (Occ != null)
      {
        return Occ;
      }

      if (!ForceCreate)
      {
        return null;
      }

      OccurrenceTemplate Template = null;

      switch (Mode)
      {
        case ServiceOccurrenceMode.Measure:
          Template = BoundPlot.OccurrenceTemplateList.GetServiceItem("srvcombmsr_02", true, true, true, AddItemFlags.All);
          break;
        case ServiceOccurrenceMode.Interval:
          Template = BoundPlot.OccurrenceTemplateList.GetServiceItem("srvintervalmsr_02", true, true, true, AddItemFlags.All);
          break;
        case ServiceOccurrenceMode.Selection:
        default:
          Template = BoundPlot.OccurrenceTemplateList.GetServiceItem("srvintervalsel_02", true, true, true, AddItemFlags.All);
          break;
      }

      Occ = new GraphicOccurrence(Template, 0, 0, IntervalVisibilityState.Fixed);

      // A single space rather than null; the placing path in PerformViewOperation requests the
      // note context only for a null Text.
      Occ.Text = " ";
      Occ.Name = "service " + Mode.ToString();
      Occ.ServiceMode = Mode;
      Occ.Status = OccurrenceStatus.Service;

      AddOccurrenceToDepository(Occ);

      return Occ;
    }

    /// <summary>
    /// Returns the markers sprite: the cached BoundPlot.ObjMarkers when it is linked, else the
    /// sprite of the depository's markers occurrence, else, with ForceCreate, a new markers
    /// occurrence. The sprite found or created is cached in ObjMarkers.
    /// </summary>
    public Sprite EnsureMarkers(bool ForceCreate)
    {
      if (BoundPlot.BoundSession == null)
        return null;

      if (BoundPlot.ObjMarkers != null && BoundPlot.ObjMarkers.Occurrence_Link != null)
      {
        return BoundPlot.ObjMarkers;
      }

      Sprite markers_obj = null;

      if (BoundPlot.BoundSession.Depository.MarkersOccurrence != null)
      {
        markers_obj = BoundPlot.GetSprite(BoundPlot.BoundSession.Depository.MarkersOccurrence);

        if (markers_obj != null)
        {
          BoundPlot.ObjMarkers = markers_obj;
          return markers_obj;
        }
      }

      if (!ForceCreate)
      {
        return null;
      }

      GraphicOccurrence Occ = new GraphicOccurrence(BoundPlot.OccurrenceTemplateList.GetServiceItem("markers_02", true, true, true, AddItemFlags.All), 0, 0, IntervalVisibilityState.Undefined);
      Occ.Text = "MARKERS";
      Occ.Name = "MARKERS";
      // New markers use the BottomGap placement of RetrieveObjectYCore.
      Occ.LinkMode = LabelLinkMode.BottomGap;

      markers_obj = AddOccurrenceToDepository(Occ);

      BoundPlot.ObjMarkers = markers_obj;

      return markers_obj;
    }


    /// <summary>
    /// Adds the interval of IntervalOcc as a cluster to the clustered occurrence of GlobalType
    /// linked to the same channel pair, creating or reviving that occurrence first, and returns its
    /// sprite. IntervalOcc becomes a service occurrence afterwards.
    /// </summary>
    private Sprite EnsureOccurrence(GlobalOccurrenceType GlobalType, GraphicOccurrence IntervalOcc)
    {
      Sprite Result = null;

      Ralvidor.Essentials.UID LinkUid = IntervalOcc.Link_UID;
      Ralvidor.Essentials.UID LinkRUid = IntervalOcc.Link_RUID;

      int Index = BoundPlot.BoundSession.Depository.GetOccurrenceIndex(GlobalType, LinkUid, LinkRUid, false);
      GraphicOccurrence Occ = null;

      if (Index != -1)
      {
        Occ = BoundPlot.BoundSession.Depository.Occurrences[Index] as GraphicOccurrence;
      }

      bool IsNew = false;

      if (Occ == null)
      {
        Occ = BoundPlot.BoundSession.Depository.CreateClusteredOccurrence(GlobalType, LinkUid, LinkRUid);

        IsNew = true;
      }
      else
      {
        // An existing but undefined occurrence is reset to default attributes, stuck to its
        // channel and treated as new, so it gets a sprite and an added event.
        if (Occ.Status != OccurrenceStatus.Defined)
        {
          Occ.SetDefaultAttributes();
          Occ.LinkMode = LabelLinkMode.Stick;
          IsNew = true;
        }
        BoundPlot.BoundSession.Depository.ValidateClusteredOccurrence(Occ, false);
      }

      // After integrating the cluster the tail is snapped to the cluster bounds and the
      // occurrence's own offsets move to the tail's start.
      Occ.Tail.Clusters.IntegrateItem(IntervalOcc, 0, true);
      Occ.SnapTailToClusterBounds();
      Occ.ExpandedOffset = Occ.Tail.ExpandedOffsetStart;
      Occ.CollapsedOffset = Occ.Tail.CollapsedOffsetStart;

      if (IsNew)
      {
        Occ.BackColor = 0xFF0000FF;
        Occ.FrameColor = 0xFF0000FF;
        Occ.TextColor = 0xFF000000;

        Result = AddOccurrenceToDepository(Occ);

        BoundPlot.FireDepositoryStateChanged(DepositoryChangeState.OccurrenceAdded, Occ.GlobalType, Occ, 0);
      }
      else
      {
        Result = BoundPlot.GetSprite(Occ);
      }

      IntervalOcc.Status = OccurrenceStatus.Service;

      return Result;
    }

    /// <summary>
    /// Adds an occurrence and creates its sprite, or returns the existing sprite when it already
    /// has one. Offsets are recalculated before the sprite is made, and Count − 1 is taken as the
    /// index of the occurrence just added.
    /// </summary>
    internal Sprite AddOccurrenceToDepository(GraphicOccurrence Occ)
    {

      Sprite Result = BoundPlot.GetSprite(Occ);

      if (Result != null)
      {
        return Result;
      }

      BoundPlot.BoundSession.AddOccurrenceToDepository(Occ);

      BoundPlot.BoundSession.RecalculateOffsets();

      Sprite NewObject = BoundPlot.AddSpriteObject(BoundPlot.BoundSession.Depository.Occurrences.Count - 1);

      // Sprites are re-sorted except during input; the locate and hit-test scans walk the list in
      // its order.
      if (!(BoundPlot.BoundSession.Parameters.Inputing))
      {
        BoundPlot.Renderer.SortSprites();
      }

      return NewObject;
    }

    /// <summary>
    /// Outcome of mapping a mouse X to occurrence offsets. OutOfRec is not among the results that
    /// abort placing in PerformViewOperation.
    /// </summary>
    enum CalculateOccurrenceOffsetsResult
    {
      OK,
      OutOfRangeMin,
      OutOfRangeMax,
      OutOfScope,
      OutOfEvent,
      OutOfRec,
    }

    /// <summary>
    /// Maps view X to the occurrence's collapsed and expanded offsets. Outside input the collapsed
    /// offset comes from the page position and the expanded one from the exclude list. During input
    /// the collapsed offset is the tick under X in the live display, and the expanded offset is
    /// counted back from the current record end by the recorded samples that follow that tick in
    /// the event channel.
    /// </summary>
    private CalculateOccurrenceOffsetsResult CalculateOccurrenceOffsetsByCoordinate(GraphicOccurrence Occ, int X)
    {
      SampleSequenceRace Race = BoundPlot.Compound.PrimaryDataView.Races[0];

      if (!BoundPlot.BoundSession.Parameters.Inputing)
      {
        // Truncated tick under X: X 99, PageX 300, TimeStretch 0.5 give (99 + 300 + 1) / 0.5 =
        // 800. CollapsedOffset is assigned before the range checks.
        Occ.CollapsedOffset = (long)((X + BoundPlot.PageX.Value + 1) / Race.TimeStretch);

        if (Occ.CollapsedOffset < 0)
        {
          return CalculateOccurrenceOffsetsResult.OutOfRangeMin;
        }

        if (Occ.CollapsedOffset > BoundPlot.BoundSession.Parameters.TotalCollapsedSampleCountMax)
        {
          return CalculateOccurrenceOffsetsResult.OutOfRangeMax;
        }

        Occ.ExpandedOffset = BoundPlot.BoundSession.Depository.ExcludeIntervalList.GetExpandedOffset(Occ.CollapsedOffset, false);
        Occ.ExpandedInputOffset = -1; //expanded vacant
      }
      else
      {
        long TicCollapsed = -10000;

        int Turn = X;

        // Scroll mode 1 measures from the view origin; mode 0 measures from PageX and removes one
        // view width for points past the view's right edge, undoing the shift UpdateObjectLeft
        // adds in the oblivion area.
        if (BoundPlot.PlotPar.InputScrollMode == 1)
        {
          Turn = X + BoundPlot.GetViewX().Value + 1;

          TicCollapsed = CommonProc.FloorDown(Turn / Race.TimeStretch);

        }
        else
        {
          Turn = X + BoundPlot.PageX.Value + 1;

          if (BoundPlot.GetViewX().Value + BoundPlot.Renderer.ViewArea.Width < (BoundPlot.PageX + X))
          {
            Turn -= BoundPlot.Renderer.ViewArea.Width;
          }
        }

        // Both modes arrive here with the tick under the corrected X.
        TicCollapsed = CommonProc.FloorDown(Turn / Race.TimeStretch);

        if (TicCollapsed < 0)
        {
          return CalculateOccurrenceOffsetsResult.OutOfRangeMin;
        }

        if (TicCollapsed > BoundPlot.BoundSession.Parameters.TotalExpandedSampleCountMax)
        {
          return CalculateOccurrenceOffsetsResult.OutOfRangeMax;
        }

        Occ.CollapsedOffset = TicCollapsed;
        Occ.ExpandedInputOffset = TicCollapsed;
        // Starts at the current record end, the locked expanded total plus the recorded conserved
        // samples, and is moved back once the recorded samples after the tick are counted.
        Occ.ExpandedOffset = BoundPlot.BoundSession.Parameters.LockedTotalExpandedSampleCountMax + BoundPlot.BoundSession.Parameters.TotalRecordedConservedSampleCount;

        long RecordedBeginOffset = 0;
        bool RecordEventFound = false;
        bool EventFounded = false;
        // Without the event channel or its data source the call reports OutOfEvent; a source whose
        // matrix is not read leaves RecordEventFound false and gives OutOfRec.
        InputCompositeChannel IntInput = BoundPlot.BoundSession.Input.GetChannel(Ralvidor.Essentials.UID.EventChannel);

        if (IntInput != null)
        {
#region Execution Event
          DataSource Source = BoundPlot.BoundSession.Input.GetDataSource(IntInput.DataSourceID);

          if (Source != null)
          {
            if (Source.DataType == MatrixDataType.Int16)
            {
              CyclicDataMatrix<short> Matrix = Source.AccessMatrix() as CyclicDataMatrix<short>;
              if (Matrix != null)
              {
                // 16-bit events: the tick itself must carry the RecordingSession bit or the scan
                // stops with no record found; each later tick up to TickStop that carries it is
                // counted.
                for (long I = TicCollapsed; I < Matrix.TickStop; I++)
                {
                  // Cyclic storage: the tick wraps by WindowSamples, each tick holds Rows values,
                  // and DataIndex picks the event channel.
                  long Coordinate = (I % Source.WindowSamples * Matrix.Rows);
                  DataEvent Ev = (DataEvent)(Matrix.data[Coordinate + IntInput.DataIndex]);
                  if (I == TicCollapsed)
                  {
                    if ((Ev & DataEvent.RecordingSession) <= 0)
                    {
                      break;
                    }

                    RecordEventFound = true;
                  }
                  else
                  {
                    if ((Ev & DataEvent.RecordingSession) > 0)
                    {
                      RecordedBeginOffset++;
                    }
                  }
                }
                EventFounded = true;
              }
            }
            else if (Source.DataType == MatrixDataType.Int32)
            {
              CyclicDataMatrix<int> Matrix = Source.AccessMatrix() as CyclicDataMatrix<int>;
              if (Matrix != null)
              {
                // 32-bit events: the tick itself is counted whether or not it carries the bit, a
                // missing bit stops the scan with no record found, and later ticks with the bit
                // are counted.
                for (long I = TicCollapsed; I < Matrix.TickStop; I++)
                {
                  long Coordinate = (I % Source.WindowSamples * Matrix.Rows);
                  DataEvent Ev = (DataEvent)(Matrix.data[Coordinate + IntInput.DataIndex]);

                  if (I == TicCollapsed)
                  {
                    if ((Ev & DataEvent.RecordingSession) > 0)
                    {
                      RecordedBeginOffset++;
                      RecordEventFound = true;
                      continue;
                    }
                    else
                    {
                      RecordedBeginOffset++;
                      break;
                    }
                  }
                  else
                  {
                    if ((Ev & DataEvent.RecordingSession) > 0)
                    {
                      RecordedBeginOffset++;
                    }
                  }
                }
                EventFounded = true;
              }
            }
#endregion Execution Event
  #region Check Match
            // Reached only when the event channel's data source exists.
            if (RecordEventFound)
            {
              long FreeConservedSamples = 0;

              if (BoundPlot.BoundSession.SharedParameters.Recording)
              {
                FreeConservedSamples = BoundPlot.BoundSession.Parameters.FreeConserveSamples;
              }

              // Example: record end 10000 and 300 recorded ticks after the point, not recording:
              // expanded offset 9700. While recording the free conserved samples are subtracted as
              // well.
              long RecExpandedOffsetStart = Occ.ExpandedOffset - RecordedBeginOffset - FreeConservedSamples;
              
              Occ.ExpandedOffset = RecExpandedOffsetStart;
            }
            else
            {
              // A tick outside any recording session gets -10000, the value
              // SetOccurrenceOffsetsByCurrentRecordOffset also uses for an unset offset.
              Occ.ExpandedOffset = -10000;
              return CalculateOccurrenceOffsetsResult.OutOfRec;
            }
          }
#endregion Check Match
        }
        if (!EventFounded)
        {
          return CalculateOccurrenceOffsetsResult.OutOfEvent;
        }
      }
      return CalculateOccurrenceOffsetsResult.OK;
    }

    /// <summary>
    /// Puts an occurrence at the current end of the record. During input the offsets are set only
    /// while recording and otherwise stay -10000, and ExpandedInputOffset takes the free conserve
    /// stop. Outside input the occurrence goes to the last locked sample, its collapsed offset
    /// derived through the exclude list.
    /// </summary>
    private void SetOccurrenceOffsetsByCurrentRecordOffset(GraphicOccurrence Occ)
    {
      Occ.ExpandedOffset = -10000;
      Occ.CollapsedOffset = -10000;

      if (BoundPlot.BoundSession.Parameters.Inputing)
      {
        if (BoundPlot.BoundSession.SharedParameters.Recording)
        {
          Occ.ExpandedOffset = BoundPlot.BoundSession.Parameters.LockedTotalExpandedSampleCountMax + BoundPlot.BoundSession.Parameters.TotalRecordedConservedSampleCount;
          bool Extended = false;
          Occ.CollapsedOffset = BoundPlot.BoundSession.Depository.ExcludeIntervalList.GetCollapsedOffset(Occ.ExpandedOffset, ref Extended, false);
        }

        Occ.ExpandedInputOffset = BoundPlot.BoundSession.Parameters.FreeConserveSampleStop;
      }
      else
      {
        Occ.ExpandedOffset = BoundPlot.BoundSession.Parameters.LockedTotalExpandedSampleCountMax - 1;

        bool Extended = false;
        Occ.CollapsedOffset = BoundPlot.BoundSession.Depository.ExcludeIntervalList.GetCollapsedOffset(Occ.ExpandedOffset, ref Extended, false);
        Occ.ExpandedInputOffset = -1; //expanded vacant
      }
    }

    /// <summary>
    /// Chooses the mouse cursor for a detected feature. Tail edge pairs map to the diagonal joining
    /// them: left with top or right with bottom gives TailSizeLT_RB, left with bottom or right with
    /// top gives TailSizeRT_LB; a single horizontal edge gives TailSizeLR, a single vertical edge
    /// TailSizeTB. A feature without a mapping gets the default cursor.
    /// </summary>
    private MouseCursorMode GetFeatureCursor(Feature feature)
    {
      MouseCursorMode cursor = MouseCursorMode.Default;
      if ((int)(feature & Feature.TailEdgeMask) > 0)
      {
        if ((feature & Feature.TailEdgeLeft) > 0)
        {
          if ((feature & Feature.TailEdgeTop) > 0)
          {
            cursor = MouseCursorMode.TailSizeLT_RB;
          }
          else if ((feature & Feature.TailEdgeBottom) > 0)
          {
            cursor = MouseCursorMode.TailSizeRT_LB;
          }
          else
          {
            cursor = MouseCursorMode.TailSizeLR;
          }
        }
        else if ((feature & Feature.TailEdgeRight) > 0)
        {
          if ((feature & Feature.TailEdgeTop) > 0)
          {
            cursor = MouseCursorMode.TailSizeRT_LB;
          }
          else if ((feature & Feature.TailEdgeBottom) > 0)
          {
            cursor = MouseCursorMode.TailSizeLT_RB;
          }
          else
          {
            cursor = MouseCursorMode.TailSizeLR;
          }
        }
        else if ((feature & Feature.TailEdgeTop) > 0 || (feature & Feature.TailEdgeBottom) > 0)
        {
          cursor = MouseCursorMode.TailSizeTB;
        }
      }
      else if (feature == Feature.ClusterEdgeLeft || feature == Feature.ClusterEdgeRight)
      {
        cursor = MouseCursorMode.ClusterDrag;
      }
      else if (feature == Feature.TopSide)
      {
        cursor = MouseCursorMode.TailTop;
      }
      else if (feature == Feature.OverlayObject)
      {
        cursor = MouseCursorMode.TailSizeLR;
      }
      else if ((feature & Feature.LabelMovable) > 0)
      {
        // Labels are matched by the LabelMovable bit, since detection returns it combined with
        // other label bits.
        cursor = MouseCursorMode.LabelTextDrag;
      }
      else if (feature == Feature.LabelTopSwitcher)
      {
        cursor = MouseCursorMode.TopSwitcher;
      }
      else if (feature == Feature.LeftSideScroll_0)
      {
        cursor = MouseCursorMode.ScrollLeft_0;
      }
      else if (feature == Feature.RightSideScroll_0)
      {
        cursor = MouseCursorMode.ScrollRight_0;
      }
      else if (feature == Feature.LeftSideScroll_1)
      {
        cursor = MouseCursorMode.ScrollLeft_1;
      }
      else if (feature == Feature.RightSideScroll_1)
      {
        cursor = MouseCursorMode.ScrollRight_1;
      }
      else if (feature == Feature.LeftSideScroll_2)
      {
        cursor = MouseCursorMode.ScrollLeft_2;
      }
      else if (feature == Feature.RightSideScroll_2)
      {
        cursor = MouseCursorMode.ScrollRight_2;
      }
      else if (feature == Feature.LeftSideScroll_3)
      {
        cursor = MouseCursorMode.ScrollLeft_3;
      }
      else if (feature == Feature.RightSideScroll_3)
      {
        cursor = MouseCursorMode.ScrollRight_3;
      }

      return cursor;
    }

    /// <summary>
    /// Occurrence of the captured sprite, or null when no sprite is captured.
    /// </summary>
    public GraphicOccurrence OccurrenceCapture
    {
      get
      {
        if (ObjCapture != null)
        {
          return ObjCapture.Occurrence_Link;
        }
        return null;
      }
    }

    internal Feature CaptureFeature
    {
      get { return _CaptureFeature; }
      private set { _CaptureFeature = value; }
    }

    /// <summary>
    /// False only while a regular (non-service) occurrence is captured by a tail edge, a cluster
    /// edge or a cluster body; true otherwise, including a hover capture with no drag.
    /// </summary>
    public bool OccurrencesPrepareRequried
    {
      get
      {
        if (OccurrenceCapture != null)
        {
          if (OccurrenceCapture.ServiceMode == ServiceOccurrenceMode.None)
          {
            if ((CaptureFeature & Feature.TailWholeEdgesMask) != 0 || (CaptureFeature & Feature.ClusterEdgeMask) != 0 || (CaptureFeature & Feature.ClusterBody) != 0)
            {
              return false;
            }
          }
        }
        return true;
      }
    }

    /// <summary>
    /// Hit-tests a sprite's tail, choosing cluster or interval detection by whether the tail is
    /// clustered.
    /// </summary>
    private Feature DetectTailCapture(Sprite obj, int MX, int MY, bool TailBodyCaptureEnabled)
    {
      if (obj == null)
      {
        return Feature.Nothing;
      }

      if (obj.Occurrence_Link.Tail.Clustered)
      {
        return DetectClusterCapture(obj, MX, MY, TailBodyCaptureEnabled);
      }
      else
      {
        return DetectIntervalCapture(obj, MX, MY, TailBodyCaptureEnabled);
      }
    }

    /// <summary>
    /// Hit-tests a plain interval tail. Horizontal edges hit within TAIL_LOCATE_THRESOLD pixels
    /// when on screen and the tail moves horizontally; top and bottom edges hit within the same
    /// slack of the zone when it moves vertically. Edge bits combine, so a corner returns two. With
    /// no edge hit, TailBody is returned only when body capture is enabled and both edges are
    /// visible.
    /// </summary>
    private Feature DetectIntervalCapture(Sprite obj, int MX, int MY, bool IntervalBodyCaptureEnabled)
    {
      GraphicOccurrence Occ = obj.Occurrence_Link;
      if (Occ == null)
      {
        return Feature.Nothing;
      }

      if (Occ.Status == OccurrenceStatus.Zoned)
      {
        return Feature.Nothing;
      }

      bool LocalLeft = (Occ.Tail.IntervalState & SAMPLE_LEFT_VISIBLE) > 0;
      bool LocalRight = (Occ.Tail.IntervalState & SAMPLE_RIGHT_VISIBLE) > 0;

      if (!LocalLeft && !LocalRight)
      {
        return Feature.Nothing;
      }

      // A hidden edge counts as the record's start or end, so an interval open on one side reaches
      // that end of the data.
      long reconciled_left = Occ.Tail.CollapsedOffsetStart;
      long reconciled_right = Occ.Tail.CollapsedOffsetStop;

      if (!LocalLeft)
      {
        reconciled_left = 0;
      }

      if (!LocalRight)
      {
        reconciled_right = BoundPlot.BoundSession.Parameters.LockedTotalCollapsedSampleCountMax;
      }

      bool TopCaptured = false;
      bool MaxHorCaptured = false;

      int LeftBound = (int)(CommonProc.FloorDown(reconciled_left * BoundPlot.Compound.PrimaryDataView.Races[0].TimeStretch) - BoundPlot.PageX.Value);

      // An interval lying wholly right or left of the view cannot be hit.
      if (LeftBound > BoundPlot.Renderer.ViewArea.Width)
      {
        return Feature.Nothing;
      }

      int RightBound = (int)(CommonProc.FloorDown(reconciled_right * BoundPlot.Compound.PrimaryDataView.Races[0].TimeStretch) - BoundPlot.PageX.Value);

      if (RightBound < 0)
      {
        return Feature.Nothing;
      }

      bool TailEdgeLeft = false;
      if (LeftBound >= 0 && LeftBound <= BoundPlot.Renderer.ViewArea.Width)
      {
        if (Occ.TailHorizontallyMovable && (MX >= (LeftBound - TAIL_LOCATE_THRESOLD) && MX <= (LeftBound + TAIL_LOCATE_THRESOLD)))
        {
          TailEdgeLeft = true;
        }
      }
      else
      {
        // An off-screen edge becomes a sentinel far from any mouse X; the 2 × threshold margin
        // keeps the ± threshold arithmetic below from overflowing.
        LeftBound = int.MinValue + 2 * TAIL_LOCATE_THRESOLD;
      }

      bool TailEdgeRight = false;
      if (RightBound >= 0 && RightBound <= BoundPlot.Renderer.ViewArea.Width)
      {
        if (Occ.TailHorizontallyMovable && (MX >= (RightBound - TAIL_LOCATE_THRESOLD) && MX <= (RightBound + TAIL_LOCATE_THRESOLD)))
        {
          TailEdgeRight = true;
        }
      }
      else
      {
        RightBound = int.MaxValue - 2 * TAIL_LOCATE_THRESOLD;
      }

      // Example: bounds 100 and 300: MX 103 is within 5 of the left edge, while MX 310 lies
      // outside 95 to 305 and returns Nothing.
      if (MX > RightBound + TAIL_LOCATE_THRESOLD || MX < LeftBound - TAIL_LOCATE_THRESOLD)
      {
        return Feature.Nothing;
      }

      if (LocalLeft & LocalRight)
      {
        MaxHorCaptured = true;
      }

      // The zone from RetrieveObjectYCore must be valid before it is used vertically.
      if (!obj.VerticalZoneValid)
      {
        return Feature.Nothing;
      }

      int TailBegin = obj.Resource.ZoneTop;
      int TailEnd = obj.Resource.ZoneBottom;

      if (MY < TailBegin - TAIL_LOCATE_THRESOLD || MY > TailEnd + TAIL_LOCATE_THRESOLD)
      {
        return Feature.Nothing;
      }

      TopCaptured = true;

      bool TailEdgeTop = false;
      bool TailEdgeBottom = false;

      if (Occ.TailVerticallyMovable)
      {
        if (MY >= TailBegin - TAIL_LOCATE_THRESOLD && MY <= TailBegin + TAIL_LOCATE_THRESOLD)
        {
          TailEdgeTop = true;
        }

        if (MY >= TailEnd - TAIL_LOCATE_THRESOLD && MY <= TailEnd + TAIL_LOCATE_THRESOLD)
        {
          TailEdgeBottom = true;
        }
      }

      Feature feature = Feature.Nothing;

      if (TailEdgeTop)
      {
        feature |= Feature.TailEdgeTop;
      }
      if (TailEdgeBottom)
      {
        feature |= Feature.TailEdgeBottom;
      }
      if (TailEdgeLeft)
      {
        feature |= Feature.TailEdgeLeft;
      }
      if (TailEdgeRight)
      {
        feature |= Feature.TailEdgeRight;
      }

      if (feature == Feature.Nothing)
      {
        if (IntervalBodyCaptureEnabled)
        {
          if (TopCaptured)
          {
            if (MaxHorCaptured)
            {
              feature = Feature.TailBody;
            }
          }
        }
      }

      return feature;
    }

    /// <summary>
    /// Hit-tests a clustered tail. Inside the zone, exclusive with CLUSTER_LOCATE_THRESOLD slack,
    /// the visible clusters from InternalStartIndex to InternalStopIndex are checked in order: a
    /// left edge wins over a right edge, which wins over the body, and the first cluster with a hit
    /// ends the search. The hit cluster, or null, is stored in Clusters.ActiveCluster for the drag
    /// code.
    /// </summary>
    private Feature DetectClusterCapture(Sprite obj, int MX, int MY, bool IntervalBodyCaptureEnabled)
    {
      if (obj.Occurrence_Link == null)
      {
        return Feature.Nothing;
      }

      if (obj.Occurrence_Link.Tail == null)
      {
        return Feature.Nothing;
      }

      // Nothing can be hit when neither edges nor body are detectable.
      if (!obj.Occurrence_Link.ClusterAnyEdgeDetectable && !obj.Occurrence_Link.ClusterBodyDetectable)
      {
        return Feature.Nothing;
      }

      if (obj.Occurrence_Link.Status == OccurrenceStatus.Zoned)
      {
        return Feature.Nothing;
      }

      bool? topInside = null;
      bool captured = false;

      captured = true;

      if (!obj.VerticalZoneValid)
      {
        return Feature.Nothing;
      }

      int TailBegin = obj.Resource.ZoneTop;
      int TailEnd = obj.Resource.ZoneBottom;
      topInside = MY > TailBegin - CLUSTER_LOCATE_THRESOLD && MY < TailEnd + CLUSTER_LOCATE_THRESOLD;

      if (!topInside.Value) return Feature.Nothing;

      bool IsTopCaptured = captured && topInside.Value;

      Feature feature = Feature.Nothing;
      TailCluster LocCaptCluster = null;

      if (IsTopCaptured)
      {
        if (obj.InternalStartIndex != -1)
        {
          for (int i = obj.InternalStartIndex; i <= obj.InternalStopIndex; i++)
          {
            TailCluster Cluster = obj.Occurrence_Link.Tail.Clusters.Items[i];

            int XA = CommonProc.FloorDown(Cluster.CollapsedOffsetStart * BoundPlot.Compound.PrimaryDataView.Races[0].TimeStretch) - BoundPlot.PageX.Value;
            int XB = CommonProc.FloorDown(Cluster.CollapsedOffsetStop * BoundPlot.Compound.PrimaryDataView.Races[0].TimeStretch) - BoundPlot.PageX.Value;
            bool IngressIsTail = false;
            // A body hit needs MX strictly between the cluster's pixel bounds.
            if (obj.Occurrence_Link.ClusterBodyDetectable && (MX < XB && MX > XA)) IngressIsTail = true;

            bool LocEleft = false;

            if (obj.Occurrence_Link.ClusterLeftEdgeDetectable)
            {
              if (XA >= 0 && XA <= BoundPlot.Renderer.ViewArea.Width)
              {
                if (MX >= (XA - CLUSTER_LOCATE_THRESOLD) && MX <= (XA + CLUSTER_LOCATE_THRESOLD)) LocEleft = true;
              }
              else
              {
                // An off-screen left edge becomes a sentinel, which also keeps the stop test below
                // from firing.
                XA = int.MinValue + 2 * CLUSTER_LOCATE_THRESOLD;
              }

              // The search stops at the first cluster whose left edge lies right of the mouse
              // beyond the slack; this test runs only when left edges are detectable.
              if (MX < (XA - CLUSTER_LOCATE_THRESOLD)) break;

              if (LocEleft)
              {
                feature = Feature.ClusterEdgeLeft;
                LocCaptCluster = Cluster;
                break;
              }
            }

            bool LocElright = false;

            if (obj.Occurrence_Link.ClusterRightEdgeDetectable && !LocEleft)
            {
              if (!LocEleft && XB >= 0 && XB <= BoundPlot.Renderer.ViewArea.Width)
              {
                if (MX >= (XB - CLUSTER_LOCATE_THRESOLD) && MX <= (XB + CLUSTER_LOCATE_THRESOLD)) LocElright = true;
              }

              if (LocElright)
              {
                feature = Feature.ClusterEdgeRight;
                LocCaptCluster = Cluster;
                break;
              }
            }

            if (IngressIsTail)
            {
              feature = Feature.ClusterBody;
              LocCaptCluster = Cluster;
              break;
            }
          }
        }

        // With no cluster hit, the tail's body can still be taken when body capture is enabled.
        if (IntervalBodyCaptureEnabled && feature == Feature.Nothing)
        {
          feature = Feature.TailBody;
        }
      }

      // Written on each call that gets this far, so a miss clears a previously active cluster.
      obj.Occurrence_Link.Tail.Clusters.ActiveCluster = LocCaptCluster;

      return feature;
    }

    /// <summary>
    /// Finds what lies under the mouse and optionally records its sprite in ObjCapture. Outside
    /// input: a caption or top switcher returns at once during the sprite scan; afterwards the
    /// markers' edges or body, then an editable tail or cluster edge, then a tail or cluster body,
    /// then the overlay marker, the top strip and the side scroll strips. Nothing is detected while
    /// scrolling, without emitter channels, or during input.
    /// </summary>
    private Feature DetectFeatureAtPoint(int MX, int MY, bool AllowOccurrenceCapture, bool DetectTailBody, bool DetectCaptions)
    {
      if (!BoundPlot.Active)
      {
        return Feature.Nothing;
      }

      if (BoundPlot.Compound.PrimaryDataView == null)
      {
        return Feature.Nothing;
      }

      if (BoundPlot.PageX == null)
      {
        return Feature.Nothing;
      }

      if (BoundPlot.ScrollDirection != 0)
      {
        return Feature.Nothing;
      }

      int FillTopY = BoundPlot.GetFillTop();
      int FillBottomY = BoundPlot.GetFillBottom();

      if (BoundPlot.BoundSession.Parameters.EmitterChannelCount == 0)
      {
        return Feature.Nothing;
      }

      SampleSequenceRace Race = BoundPlot.Compound.PrimaryDataView.Races[0];

      if (!BoundPlot.BoundSession.Parameters.Inputing)
      {
        bool VerifyCaptured = true;

        // An empty record with no occurrences skips the occurrence scan.
        if (BoundPlot.BoundSession.Parameters.TotalCollapsedSampleCountMax == 0 && BoundPlot.BoundSession.Depository.Occurrences.Count == 0)
        {
          VerifyCaptured = false;
        }

        if (VerifyCaptured)
        {
          GlobalOccurrenceType DetectGlobalType = GlobalOccurrenceType.UnknownType;

          // In a locate mode for demarcations, stretches or departures only that type is hit and
          // the markers are skipped.
          switch (ActiveOperationMode & ViewOperationEx.LocOccurrenceGroupMask)
          {
            case ViewOperationEx.LocOccurrenceDemarkation:
              DetectGlobalType = GlobalOccurrenceType.DemarkationLine;
              break;
            case ViewOperationEx.LocOccurrenceStretch:
              DetectGlobalType = GlobalOccurrenceType.Stretch;
              break;
            case ViewOperationEx.LocOccurrenceDeparture:
              DetectGlobalType = GlobalOccurrenceType.Departure;
              break;
          }

        #region Probe  
          Feature MarkerFeature = Feature.Nothing;
          GraphicOccurrence MarkerOccurrence = null;

          if (DetectGlobalType == GlobalOccurrenceType.UnknownType)
          {
            MarkerOccurrence = BoundPlot.BoundSession.Depository.MarkersOccurrence;

            if (MarkerOccurrence != null)
            {
              if (BoundPlot.BoundSession.Possibilities.IsOccurenceDetectable(MarkerOccurrence))
              {
                // Markers are hit-tested first, through the cached ObjMarkers sprite.
                MarkerFeature = DetectTailCapture(BoundPlot.ObjMarkers, MX, MY, DetectTailBody);
              }
            }
          }
        #endregion Probe

          int FrontSensitivityY = 0;
          int RearSensitivityLeft = 0;

          Feature LocCaptureFeatureA = Feature.Nothing;
          Sprite LocCaptureObjectA = null;

          Feature LocCaptureFeatureB = Feature.Nothing;
          Sprite LocCaptureObjectB = null;

          // Scans sprites from the end of the list toward the first user object.
          for (int I = BoundPlot.Renderer.SpriteList.Count - 1; I >= BoundPlot.Renderer.FirstUserObjectIndex; I--)
          {
            Sprite obj = BoundPlot.Renderer.SpriteList[I];

            if (obj.Occurrence_Link != null)
            {
              if (obj.Occurrence_Link.Status == OccurrenceStatus.Defined || obj.Occurrence_Link.Status == OccurrenceStatus.Zoned)
              {
                if (DetectGlobalType == GlobalOccurrenceType.UnknownType || obj.Occurrence_Link.GlobalType == DetectGlobalType)
                {
                  if (BoundPlot.BoundSession.Possibilities.IsOccurenceDetectable(obj.Occurrence_Link) && obj.Occurrence_Link.GlobalType != GlobalOccurrenceType.Markers)
                  {
                    // Pixel of the occurrence's offset in the page, then relative to the view: the
                    // label's left edge.
                    FrontSensitivityY = CommonProc.FloorDown(obj.Occurrence_Link.CollapsedOffset * Race.TimeStretch);
                    RearSensitivityLeft = FrontSensitivityY - BoundPlot.PageX.Value;

                    // Tails are skipped once a markers edge was hit, and collapsed tails have
                    // nothing to grab.
                    if ((MarkerFeature & Feature.TailWholeEdgesMask) == 0 && obj.Occurrence_Link.Tail != null && !obj.Occurrence_Link.Tail.IsCollapsed())
                    {
                      bool DetectBody = DetectTailBody && obj.Occurrence_Link.BodyDetectable;

                      Feature Detect = DetectTailCapture(obj, MX, MY, DetectBody);

                      if (Detect != Feature.Nothing)
                      {
                        if (BoundPlot.BoundSession.Possibilities.IsOccurenceEditable(obj.Occurrence_Link))
                        {
                          // An editable tail edge becomes candidate A. A tail edge does not end
                          // the scan, so a later sprite in the scan with an edge replaces it; a
                          // cluster edge ends the scan.
                          if ((Detect & Feature.TailEdgeMask) > 0)
                          {
                            LocCaptureFeatureA = Detect;
                            LocCaptureObjectA = obj;
                          }

                          if (Detect == Feature.ClusterEdgeLeft)
                          {
                            LocCaptureFeatureA = Detect;
                            LocCaptureObjectA = obj;
                            break;
                          }
                          else if (Detect == Feature.ClusterEdgeRight)
                          {
                            LocCaptureFeatureA = Detect;
                            LocCaptureObjectA = obj;
                            break;
                          }
                        }

                        // Body hits become candidate B.
                        if (Detect == Feature.ClusterBody)
                        {
                          LocCaptureFeatureB = Detect;
                          LocCaptureObjectB = obj;
                        }

                        // Tail body: removable occurrences also report the close button. Among
                        // detectable bodies the one with the shorter expanded span wins, e.g. a
                        // 200-tick tail over a 500-tick one, so a short tail lying inside a long
                        // one can be picked.
                        if ((Detect & Feature.TayilBodyDetectMask) > 0)
                        {
                          Feature Zero = Feature.TailBody;

                          if (obj.Occurrence_Link.Removable)
                          {
                            Zero = Feature.TayilBodyDetectMask | Feature.OccurrenceCloseButton;
                          }

                          if (obj.Occurrence_Link.BodyDetectable)
                          {
                            if (LocCaptureObjectB != null)
                            {
                              Occurrence vOccurrenceLink = LocCaptureObjectB.Occurrence_Link;
                              if (vOccurrenceLink != null)
                              {
                                if (obj.Occurrence_Link.Tail.ExpandedOffsetStop - obj.Occurrence_Link.Tail.ExpandedOffsetStart < vOccurrenceLink.Tail.ExpandedOffsetStop - vOccurrenceLink.Tail.ExpandedOffsetStart)
                                {
                                  LocCaptureObjectB = obj;
                                  LocCaptureFeatureB = Zero;
                                }
                              }
                            }
                            else
                            {
                              LocCaptureObjectB = obj;
                              LocCaptureFeatureB = Zero;
                            }
                          }
                        }
                      }
                    }

                    // Caption hit: the mouse must lie within the label's width plus
                    // TEXT_LOCATE_THRESOLD.
                    if (DetectCaptions && obj.Occurrence_Link.Captioned && (MX > RearSensitivityLeft - TEXT_LOCATE_THRESOLD && MX < RearSensitivityLeft + obj.Resource.Width + TEXT_LOCATE_THRESOLD))
                    {
                      bool Ascend = false;

                      // Caption-on-top labels react anywhere within the fill area's height; others
                      // within the label's box plus the slack.
                      if (obj.Occurrence_Link.DispStyle == OccurrenceDispStyle.OccureceCaptionOnTop)
                      {
                        if (MY > FillTopY && MY < FillBottomY)
                        {
                          Ascend = true;
                        }
                      }
                      else if (MY > obj.Resource.Top - TEXT_LOCATE_THRESOLD
                          && MY <= obj.Resource.Top + obj.Resource.Height + TEXT_LOCATE_THRESOLD)
                      {
                        Ascend = true;
                      }

                      bool Relative = true;

                      // Caption-on-top stretches with an expanded tail and caption-on-top
                      // departures are not captured through their label.
                      if (obj.Occurrence_Link.GlobalType == GlobalOccurrenceType.Stretch && obj.Occurrence_Link.DispStyle == OccurrenceDispStyle.OccureceCaptionOnTop)
                      {
                        if (obj.Occurrence_Link.Tail != null && !obj.Occurrence_Link.Tail.IsCollapsed())
                        {
                          Relative = false;
                        }
                      }
                      else if (obj.Occurrence_Link.GlobalType == GlobalOccurrenceType.Departure && obj.Occurrence_Link.DispStyle == OccurrenceDispStyle.OccureceCaptionOnTop)
                      {
                        Relative = false;
                      }

                      if (Ascend)
                      {
                        if (Relative)
                        {
                          if (AllowOccurrenceCapture)
                          {
                            ObjCapture = obj;
                          }

                          // Label bits: editable occurrences add movable (unless zoned), editable
                          // and deletable, as their flags allow.
                          Feature feature = Feature.LabelDetectable;

                          if (BoundPlot.BoundSession.Possibilities.IsOccurenceEditable(obj.Occurrence_Link))
                          {
                            if (obj.Occurrence_Link.CaptionMovable && obj.Occurrence_Link.Status != OccurrenceStatus.Zoned)
                            {
                              feature |= Feature.LabelMovable;
                            }

                            if (obj.Occurrence_Link.CaptionEditable)
                            {
                              feature |= Feature.LabelEditable;
                            }

                            if (obj.Occurrence_Link.Removable)
                            {
                              feature |= Feature.LabelDeletable;
                            }
                          }

                          if (feature != Feature.Nothing)
                          {
                            return feature;
                          }
                        }
                      }

                      //top ( +/- ) switch
                      bool SwitcherFeature = false;

                      // Top switcher: a collapsible occurrence with a tail reacts above the fill
                      // area within SwitcherSize pixels right of its label's left edge.
                      if (obj.Occurrence_Link.Collapsible)
                      {
                        if (obj.Occurrence_Link.Tail != null)
                        {
                          if (MY < FillTopY && (MX > RearSensitivityLeft && MX <= RearSensitivityLeft + BoundPlot.SwitcherSize))
                          {
                            SwitcherFeature = true;
                          }
                        }
                      }

                      if (SwitcherFeature)
                      {
                        if (AllowOccurrenceCapture)
                        {
                          ObjCapture = obj;
                        }
                        return Feature.LabelTopSwitcher;
                      }

                    }
                  }
                }
              }
            }
          }

          // After the scan the markers win over other tails, then edge candidate A, then body
          // candidate B.
          if ((MarkerFeature & Feature.TailEdgeMask) > 0 || MarkerFeature == Feature.TailBody)
          {
            if (AllowOccurrenceCapture)
            {
              ObjCapture = BoundPlot.ObjMarkers;
            }

            return MarkerFeature;
          }

          if (LocCaptureObjectA != null)
          {
            if (AllowOccurrenceCapture)
            {
              ObjCapture = LocCaptureObjectA;
            }

            return LocCaptureFeatureA;
          }

          if (LocCaptureObjectB != null)
          {
            if (AllowOccurrenceCapture)
            {
              ObjCapture = LocCaptureObjectB;
            }

            return LocCaptureFeatureB;
          }
        }

        // The overlay marker reacts from OVERLAY_MARKER_DETECT_THRESHOLD pixels left of it up to,
        // but not including, the same distance right.
        if (BoundPlot.OverlayMarkerEnabled && (MX >= (BoundPlot.OverlayMarkerLeft - OVERLAY_MARKER_DETECT_THRESHOLD) && MX < (BoundPlot.OverlayMarkerLeft + OVERLAY_MARKER_DETECT_THRESHOLD)))
        {
          return Feature.OverlayObject;
        }

        // Above GetTopSideDetectY a press starts a markers drag, when markers are detectable and
        // there is data.
        if (BoundPlot.BoundSession.Possibilities.IsOccurenceTypeDetectable(GlobalOccurrenceType.Markers) && BoundPlot.BoundSession.Parameters.TotalCollapsedSampleCountMax > 0)
        {
          int top_side_detect_y = BoundPlot.GetTopSideDetectY();
          if (MY < top_side_detect_y)
            return Feature.TopSide;
        }

        // Side strips scroll only without grid snap, when side scrolling is allowed, and only
        // where the view can still move: left while ViewX > 0, right while below ViewXMax.
        if (BoundPlot.BoundSession.Parameters.ViewTickGridSnap == 0 && BoundPlot.BoundSession.Possibilities.IsFeatureDetectable(InteractiveFeature.SideScrolling) && BoundPlot.BoundSession.Parameters.TotalCollapsedSampleCountMax > 0)
        {
          if (MX < LEFT_SIDE_DETECT && BoundPlot.GetViewX() > 0)
          {
            return Feature.LeftSideScroll_3;
          }

          if (MX > (BoundPlot.Renderer.ViewArea.Width - RIGHT_SIDE_DETECT) && BoundPlot.GetViewX() < BoundPlot.ViewXMax)
          {
            return Feature.RightSideScroll_3;
          }
        }
      }
      return Feature.Nothing;
    }

    /// <summary>
    /// Starts an interaction on a press. It detects the feature under the mouse, capturing its
    /// sprite, then per feature and button starts a drag (setting CaptureFeature and calling
    /// ProcessMouseMove once with Moved false), opens the context menu, removes or toggles an
    /// occurrence. A press on empty space places the default occurrence, starts scanning or
    /// panning, or shows the background menu. Presses during a drag are ignored.
    /// </summary>
    internal void ProcessMouseDown(int X, int Y, MouseButtons Button, int Clicks)
    {
      if (!BoundPlot.Active)
      {
        return;
      }

      if (CaptureFeature == Feature.Nothing)
      {
        bool AsyncShiftPressed = Win32.AsyncShiftPressed;
        bool DetectTailBody = false;

        // A right click leaves edit mode before detection, so it is detected as in normal mode.
        if (Button == MouseButtons.Right && (ActiveOperationMode & ViewOperationEx.EDITMODE) > 0)
        {
          ActiveOperationMode = ViewOperationEx.None;
        }

        // Tail bodies are hit in edit mode, and also by the right button when the occurrence menu
        // is enabled.
        if (!OccurrenceMenuEnabled)
        {
          DetectTailBody = (ActiveOperationMode & ViewOperationEx.EDITMODE) > 0;
        }
        else
        {
          DetectTailBody = (ActiveOperationMode & ViewOperationEx.EDITMODE) > 0 || Button == MouseButtons.Right;
        }
        // Holding Shift turns caption detection off, so a tail under a label can be grabbed.
        Feature CaptureFeatureLocal = DetectFeatureAtPoint(X, Y, true, DetectTailBody, !AsyncShiftPressed);

        if ((CaptureFeatureLocal & Feature.TailEdgeMask) > 0)
        {
          if (Button == MouseButtons.Left)
          {
            TopCaptureMode = 0;
            CaptureFeature = CaptureFeatureLocal;
            // A service occurrence hides its caption while an edge is dragged; ProcessMouseUp
            // shows it again for the measure and interval modes.
            if (OccurrenceCapture.ServiceMode != ServiceOccurrenceMode.None)
            {
              OccurrenceCapture.Captioned = false;
            }
            ProcessMouseMove(X, Y, false);
          }
          else if (Button == MouseButtons.Right)
          {
            ObjCaptureForEdit = ObjCapture;
            PerformViewOperation(ViewOperationEx.LocOccurrence | ViewOperationEx.CONTEXTMENU, 0, 0, null);
          }
          else
          {
            // Other buttons fall through to the empty-space handling below.
            CaptureFeatureLocal = Feature.Nothing;
          }
        }
        else if ((CaptureFeatureLocal & Feature.ClusterEdgeMask) > 0)
        {
          if (Button == MouseButtons.Left)
          {
            TopCaptureMode = 0;

            CaptureFeature = CaptureFeatureLocal;

            ProcessMouseMove(X, Y, false);
          }
          else if (Button == MouseButtons.Right)
          {
            ObjCaptureForEdit = ObjCapture;
            PerformViewOperation(ViewOperationEx.LocOccurrence | ViewOperationEx.CONTEXTMENU, 0, 0, null);
          }
          else
          {
            CaptureFeatureLocal = Feature.Nothing;
          }
        }
        else if ((CaptureFeatureLocal & Feature.ClusterBody) > 0)
        {
          if (Button == MouseButtons.Left)
          {
            if (OccurrenceCapture != null && OccurrenceCapture.Tail != null)
            {
              TailCluster CaptureCluster = OccurrenceCapture.Tail.Clusters.ActiveCluster;

              if(CaptureCluster != null)
              {
                TopCaptureMode = 0;

                CaptureFeature = CaptureFeatureLocal;

                int ClusterLeftBound = CommonProc.FloorDown(CaptureCluster.CollapsedOffsetStart * BoundPlot.Compound.PrimaryDataView.ScaleRace.TimeStretch) - BoundPlot.PageX.Value;
                // Keeps the grab point: ProcessMouseMove computes the new cluster start from X
                // minus this offset.
                DragStartedX = X - ClusterLeftBound;

                DragStartedY = Y - ObjCapture.Resource.Top;

                ProcessMouseMove(X, Y, false);
              }
            }
          }
          else if (Button == MouseButtons.Right)
          {
            ObjCaptureForEdit = ObjCapture;
            PerformViewOperation(ViewOperationEx.LocOccurrence | ViewOperationEx.CONTEXTMENU, 0, 0, null);
          }
          else
          {
            CaptureFeatureLocal = Feature.Nothing;
          }
        }
        else if ((CaptureFeatureLocal & Feature.TayilBodyDetectMask) > 0)
        {
          // Left on the close button removes the occurrence only in edit mode; otherwise the press
          // is handled as on empty space.
          if (Button == MouseButtons.Left && (CaptureFeatureLocal & Feature.OccurrenceCloseButton) > 0)
          {
            if ((ActiveOperationMode & ViewOperationEx.EDITMODE) > 0)
            {
              if (OccurrenceCapture.Removable)
              {
                BoundPlot.FireOccurrenceRemove(OccurrenceCapture);
                BoundPlot.FireDepositoryStateChanged(DepositoryChangeState.OccurrenceRemoved, OccurrenceCapture.GlobalType, OccurrenceCapture, 0);
              }
              else
              {
                CaptureFeatureLocal = Feature.Nothing;
              }
            }
            else
            {
              CaptureFeatureLocal = Feature.Nothing;
            }
          }
          else if (Button == MouseButtons.Right)
          {
            ObjCaptureForEdit = ObjCapture;
            PerformViewOperation(ViewOperationEx.LocOccurrence | ViewOperationEx.CONTEXTMENU, 0, 0, null);
          }
          else
          {
            CaptureFeatureLocal = Feature.Nothing;
          }
        }
        else if (CaptureFeatureLocal == Feature.TopSide)
        {
          // A press in the top strip creates the markers if needed and drags one of their edges:
          // with UseRightMouseButton the left button takes the left edge and the right button the
          // right edge, otherwise the first move decides.
          Sprite ObjMarkers = EnsureMarkers(true);
          if (ObjMarkers != null)
          {
            ObjCapture = ObjMarkers;
            bool doit = false;
            if (BoundPlot.PlotPar.UseRightMouseButton)
            {
              if (Button == MouseButtons.Left)
              {
                CaptureFeature = Feature.TailEdgeLeft;
                doit = true;
              }
              else if (Button == MouseButtons.Right)
              {
                CaptureFeature = Feature.TailEdgeRight;
                doit = true;
              }
            }
            else
            {
              CaptureFeature = Feature.TailLeftRightUndetermined;
              doit = true;
            }
            if (doit)
            {
              TopCaptureMode = 1;
              ProcessMouseMove(X, Y, false);
            }
          }
        }
        else if ((CaptureFeatureLocal & Feature.SideScrollMask) > 0)
        {
          if (Button == MouseButtons.Left)
          {
            CaptureFeature = CaptureFeatureLocal;
            ProcessMouseMove(X, Y, false);
          }
        }
        else if ((CaptureFeatureLocal & Feature.DetectableMask) > 0)
        {
          if (OccurrenceCapture != null)
          {
            // In edit mode a single left click on the close button removes the occurrence.
            if ((ActiveOperationMode & ViewOperationEx.EDITMODE) > 0)
            {
              if (Clicks == 1 && Button == MouseButtons.Left)
              {
                if ((CaptureFeatureLocal & Feature.OccurrenceCloseButton) > 0)
                {
                  if (OccurrenceCapture.Removable)
                  {
                    BoundPlot.FireOccurrenceRemove(OccurrenceCapture);
                    BoundPlot.FireDepositoryStateChanged(DepositoryChangeState.OccurrenceRemoved, OccurrenceCapture.GlobalType, OccurrenceCapture, 0);
                  }
                }
              }
            }
            else
            {
              if (Clicks == 1)
              {
                // Outside edit mode a single left click on a movable label starts a label drag,
                // unless its tail is collapsed.
                if (Button == MouseButtons.Left && ((CaptureFeatureLocal & Feature.LabelMovable) > 0))
                {
                  bool IsCollapsed = false;

                  if (OccurrenceCapture.Tail != null)
                  {
                    IsCollapsed = OccurrenceCapture.Tail.IsCollapsed();
                  }

                  if (OccurrenceCapture.CaptionMovable && !IsCollapsed)
                  {
                    CaptureFeature = Feature.LabelMovable;
                    int LabelLeftBound = CommonProc.FloorDown(OccurrenceCapture.CollapsedOffset * BoundPlot.Compound.PrimaryDataView.ScaleRace.TimeStretch) - BoundPlot.PageX.Value;
                    // Grab offset from the label's left pixel, which ProcessMouseMove uses to keep
                    // the label under the pointer.
                    DragStartedX = X - LabelLeftBound;
                    DragStartedY = Y - ObjCapture.Resource.Top;
                    ProcessMouseMove(X, Y, false);
                  }
                }
                else if (!OccurrenceMenuEnabled)
                {
                  // With the occurrence menu disabled, the menu opens only on editable captions.
                  if (Button == MouseButtons.Right && ((CaptureFeatureLocal & Feature.LabelDetectable) > 0 && OccurrenceCapture.CaptionEditable))
                  {
                    ObjCaptureForEdit = ObjCapture;
                    PerformViewOperation(ViewOperationEx.LocOccurrence | ViewOperationEx.CONTEXTMENU, 0, 0, null);
                  }
                }
                else
                {
                  if (Button == MouseButtons.Right)
                  {
                    ObjCaptureForEdit = ObjCapture;
                    PerformViewOperation(ViewOperationEx.LocOccurrence | ViewOperationEx.CONTEXTMENU, 0, 0, null);
                  }
                }
              }
              else if (Button == MouseButtons.Left)
              {
                // A double click runs OCCURRENCEMOVE_EXT, which for a captured occurrence
                // collapses or expands a collapsible tail or toggles an activatable occurrence.
                PerformViewOperation(ViewOperationEx.LocOccurrence | ViewOperationEx.OCCURRENCEMOVE_EXT, 0, 0, null);
              }
            }
          }
        }
        else if (CaptureFeatureLocal == Feature.LabelTopSwitcher)
        {
          if (Button == MouseButtons.Left)
          {
            PerformViewOperation(ViewOperationEx.LocOccurrence | ViewOperationEx.OCCURRENCEMOVE_EXT, 0, 0, null);
          }
          else if (Button == MouseButtons.Right)
          {
            ObjCaptureForEdit = ObjCapture;
            PerformViewOperation(ViewOperationEx.LocOccurrence | ViewOperationEx.CONTEXTMENU, 0, 0, null);
          }
        }
        else if (CaptureFeatureLocal == Feature.OverlayObject)
        {
          if (Button == MouseButtons.Left)
          {
            CaptureFeature = Feature.OverlayObject;
            // Stored as marker minus mouse; ProcessMouseMove adds it back to X.
            DragStartedX = BoundPlot.OverlayMarkerLeft - X;
            ProcessMouseMove(X, Y, false);
          }
        }

        // Empty space, or a feature the pressed button did not use.
        if (CaptureFeatureLocal == Feature.Nothing)
        {
          if (BoundPlot.BoundSession != null)
          {
            if (Button == MouseButtons.Left)
            {
              // In an occurrence placing mode a single left click places a copy of the default
              // occurrence at the mouse.
              if ((ActiveOperationMode & ViewOperationEx.occurrence_type) > 0)
              {
                if (Clicks == 1 && BoundPlot.BoundSession.Parameters.DefaultOccurrence != null)
                {
                  PerformViewOperation(ViewOperationEx.LocOccurrence | ViewOperationEx.AUXILLIARY, X, Y, null);
                }
              }
              else
              {
                // Otherwise a left press starts the scan cursor, given cursor service mode, no
                // scrolling, no input and visible positioned data; the sticky sequence is reset
                // first.
                if (BoundPlot.ScrollDirection == 0 && BoundPlot.BoundSession.Parameters.ServiceOccMode == ServiceOccurrenceMode.Cursor && !BoundPlot.BoundSession.Parameters.Inputing)
                {
                  if (BoundPlot.BoundSession.Parameters.IsVisibleDataPresent && BoundPlot.BoundSession.Parameters.PositionedChannelCount > 0)
                  {
                    CaptureFeature = Feature.Scanning;
                    ResultSeqLast = null;
                    ProcessMouseMove(X, Y, false);
                  }
                }
              }
            }
            else if (Button == MouseButtons.Middle)
            {
              if ((ActiveOperationMode & ViewOperationEx.occurrence_type) == 0)
              {
                // The middle button pans, except in a placing mode; MediaBroadcastMode.Play is
                // broadcast now and Stop on release.
                CaptureFeature = Feature.Panning;
                EntireDragX = X;
                EntireDragY = Y;
                BoundPlot.DoBroadcastMedia(MediaBroadcastMode.Play);
              }
            }
            else if (Button == MouseButtons.Right)
            {
              // A right click on empty space opens the menu with no occurrence to edit.
              ObjCaptureForEdit = null;
              PerformViewOperation(ViewOperationEx.LocOccurrence | ViewOperationEx.CONTEXTMENU, X, Y, null);
            }
          }
        }
      }
    }

    /// <summary>
    /// Follows the mouse. A drag that ProcessMouseDown began moves what it captured: a tail edge
    /// (the markers' edges too; an undetermined side is decided by the drag direction), a
    /// cluster's edge or body, a label or the overlay marker. A side-scroll area scrolls the view,
    /// panning drags it, scanning repaints the scan cursor. With nothing captured the cursor takes
    /// the shape of the feature under the mouse. Moved is false for the call made at the press.
    /// </summary>
    internal void ProcessMouseMove(int X, int Y, bool Moved)
    {
      if (BoundPlot.BoundSession == null || !BoundPlot.PageX.HasValue)
      {
        return;
      }
      SampleSequenceRace Race = BoundPlot.Compound.PrimaryDataView.Races[0];
      TickIntervalList Excluded = BoundPlot.BoundSession.Depository.ExcludeIntervalList;
      // Tick under the mouse, clamped to the record: X 99, PageX 300, TimeStretch 0.5 give 800.
      long Tick = (long)((X + BoundPlot.PageX.Value + 1) / Race.TimeStretch);
      CommonProc.Ensure(ref Tick, 0, BoundPlot.BoundSession.Parameters.TotalCollapsedSampleCountMax);

      if (OccurrenceCapture != null && OccurrenceCapture.Tail != null && (CaptureFeature & Feature.TailLeftRightEdgesMask) > 0)
      {
        OccurrenceTail Tail = OccurrenceCapture.Tail;
        if (CaptureFeature == Feature.TailLeftRightUndetermined)
        {
          // SAMPLE_FIXED holds both visibility bits, so a tail with neither edge visible is also
          // reset to a point at the mouse.
          if (!Moved || (Tail.IntervalState & SAMPLE_FIXED) == 0)
          {
            // The press sets both edges; the first move decides which of them follows.
            Tail.CollapsedOffsetStart = Tail.CollapsedOffsetStop = Tick;
            Tail.IntervalState = SAMPLE_FIXED;
          }
          else if (Tick != Tail.CollapsedOffsetStart)
          {
            // Until the mouse leaves the press tick both edges stay there and the side stays
            // undetermined.
            CaptureFeature = Tick < Tail.CollapsedOffsetStart ? Feature.TailEdgeLeft : Feature.TailEdgeRight;
          }
        }
        if (CaptureFeature == Feature.TailEdgeLeft || CaptureFeature == Feature.TailEdgeRight)
        {
          bool Left = CaptureFeature == Feature.TailEdgeLeft;
          // An edge dragged over the other one swaps roles with it.
          if (Left && Tick > Tail.CollapsedOffsetStop)
          {
            // Example: start 100, stop 200, left edge dragged to 250: start becomes 200 and the
            // stop follows the mouse to 250 as the right edge.
            Tail.CollapsedOffsetStart = Tail.CollapsedOffsetStop;
            Left = false;
          }
          else if (!Left && Tick < Tail.CollapsedOffsetStart)
          {
            Tail.CollapsedOffsetStop = Tail.CollapsedOffsetStart;
            Left = true;
          }
          if (Left) Tail.CollapsedOffsetStart = Tick; else Tail.CollapsedOffsetStop = Tick;
          CaptureFeature = Left ? Feature.TailEdgeLeft : Feature.TailEdgeRight;
          // A dragged edge is made visible.
          Tail.IntervalState |= Left ? SAMPLE_LEFT_VISIBLE : SAMPLE_RIGHT_VISIBLE;
        }
        // Expanded offsets follow the collapsed ones through the exclude list.
        Tail.ExpandedOffsetStart = Excluded.GetExpandedOffset(Tail.CollapsedOffsetStart, false);
        Tail.ExpandedOffsetStop = Excluded.GetExpandedOffset(Tail.CollapsedOffsetStop, false);
        // The caption is laid out at the occurrence's own offset, which follows its tail's start.
        OccurrenceCapture.ExpandedOffset = Tail.ExpandedOffsetStart;
        OccurrenceCapture.CollapsedOffset = Tail.CollapsedOffsetStart;
        UpdateObjectLeft(ObjCapture, Tail.CollapsedOffsetStart);
        BoundPlot.Render(0, 0, true);
      }
      else if (OccurrenceCapture != null && OccurrenceCapture.Tail != null && OccurrenceCapture.Tail.Clusters != null &&
        ((CaptureFeature & Feature.ClusterEdgeMask) > 0 || (CaptureFeature & Feature.ClusterBody) > 0))
      {
        TailCluster Item = OccurrenceCapture.Tail.Clusters.ActiveCluster;
        if (Item == null)
        {
          return;
        }
        if ((CaptureFeature & Feature.ClusterBody) > 0 && OccurrenceCapture.ClusterBodyMovable && DragStartedX.HasValue)
        {
          // A body drag keeps the cluster's length and keeps it inside the record: length 50 in a
          // record of 1000 ticks limits the start to 0..950.
          long Length = Item.CollapsedOffsetStop - Item.CollapsedOffsetStart;
          long Start = (long)((X - DragStartedX.Value + BoundPlot.PageX.Value) / Race.TimeStretch);
          CommonProc.Ensure(ref Start, 0, BoundPlot.BoundSession.Parameters.TotalCollapsedSampleCountMax - Length);
          Item.CollapsedOffsetStart = Start;
          Item.CollapsedOffsetStop = Start + Length;
        }
        else if ((CaptureFeature & Feature.ClusterEdgeLeft) > 0 && OccurrenceCapture.ClusterLeftEdgeMovable && Tick <= Item.CollapsedOffsetStop)
        {
          // Edge moves that would pass the opposite edge are ignored; bounds are validated again
          // on release.
          Item.CollapsedOffsetStart = Tick;
        }
        else if ((CaptureFeature & Feature.ClusterEdgeRight) > 0 && OccurrenceCapture.ClusterRightEdgeMovable && Tick >= Item.CollapsedOffsetStart)
        {
          Item.CollapsedOffsetStop = Tick;
        }
        Item.ExpandedOffsetStart = Excluded.GetExpandedOffset(Item.CollapsedOffsetStart, false);
        Item.ExpandedOffsetStop = Excluded.GetExpandedOffset(Item.CollapsedOffsetStop, false);
        BoundPlot.Render(0, 0, true);
      }
      else if (OccurrenceCapture != null && CaptureFeature == Feature.LabelMovable && DragStartedX.HasValue)
      {
        // The label moves only when the new position maps to valid offsets; otherwise its sprite
        // stays where it was.
        if (CalculateOccurrenceOffsetsByCoordinate(OccurrenceCapture, X - DragStartedX.Value) == CalculateOccurrenceOffsetsResult.OK)
        {
          UpdateObjectLeft(ObjCapture, OccurrenceCapture.CollapsedOffset);
          BoundPlot.Render(0, 0, true);
        }
      }
      else if (CaptureFeature == Feature.OverlayObject && DragStartedX.HasValue)
      {
        BoundPlot.OverlayMarkerLeft = X + DragStartedX.Value;
        BoundPlot.Render(0, 0, true);
      }
      else if ((CaptureFeature & Feature.SideScrollMask) > 0)
      {
        // Repeated on each move while a side strip is held; PerformViewOperation switches
        // direction only when a side turns from off to on.
        bool Backward = (CaptureFeature & (Feature.LeftSideScroll_0 | Feature.LeftSideScroll_1 | Feature.LeftSideScroll_2 | Feature.LeftSideScroll_3)) > 0;
        PerformViewOperation(ViewOperationEx.PANE_EXT | ViewOperationEx.PERFORM_MASK | (Backward ? ViewOperationEx.BackwardLeft : ViewOperationEx.FORWARD), 0, 0, null, true);
      }
      else if (CaptureFeature == Feature.Panning && EntireDragX.HasValue)
      {
        // The record follows the mouse: a drag to the right shows earlier data.
        BoundPlot.SetViewX(BoundPlot.GetViewX().GetValueOrDefault() + EntireDragX.Value - X, BroadcastMode.IncludeReceivers, true);
        // Remembers this position so each move scrolls by the step since the previous one.
        EntireDragX = X;
        EntireDragY = Y;
      }
      else if (CaptureFeature == Feature.Scanning)
      {
        // The scan cursor is redrawn on each move.
        BoundPlot.Render(0, 0, true);
      }
      else if (CaptureFeature == Feature.Nothing)
      {
        // Hover: detection with capture allowed, so ObjCapture follows the pointer, and the cursor
        // shape is set from the feature.
        CursorMode = GetFeatureCursor(DetectFeatureAtPoint(X, Y, true, (ActiveOperationMode & ViewOperationEx.EDITMODE) > 0, true));
      }
    }

    /// <summary>
    /// Re-runs mouse handling at the current screen cursor position, converted to plot coordinates,
    /// as a real move.
    /// </summary>
    internal void ProcessMouseMove()
    {
      System.Drawing.Point mousePoint = BoundPlot.PointToClient(System.Windows.Forms.Cursor.Position);
      ProcessMouseMove(mousePoint.X, mousePoint.Y, true);
    }

    /// <summary>
    /// Ends an interaction: stops side scrolling, commits a drag of the captured occurrence and
    /// fires the matching update events, then clears the drag state and re-runs hover detection.
    /// </summary>
    internal void ProcessMouseUp()
    {
      if ((int)(CaptureFeature & Feature.SideScrollMask) > 0)
      {
        // Each call without PERFORM_MASK turns one side off; once both are off PANE_EXT requests
        // direction 0, which stops the scroll.
        PerformViewOperation(ViewOperationEx.PANE_EXT | ViewOperationEx.BackwardLeft, 0, 0, null, true);
        PerformViewOperation(ViewOperationEx.PANE_EXT | ViewOperationEx.FORWARD, 0, 0, null, true);
      }

      if (OccurrenceCapture != null)
      {
        PlotViewUpdateMode PlotScene = PlotViewUpdateMode.NONE;
        DashboardUpdateMode Dashboard = DashboardUpdateMode.NONE;

        // Measure and interval service captions return after the drag; selection captions stay
        // hidden.
        if (OccurrenceCapture.ServiceMode == ServiceOccurrenceMode.Measure || OccurrenceCapture.ServiceMode == ServiceOccurrenceMode.Interval)
        {
          OccurrenceCapture.Captioned = true;
        }
        if (OccurrenceCapture.ServiceMode == ServiceOccurrenceMode.Selection)
        {
          OccurrenceCapture.Captioned = false;
        }

        bool MarkersFired = false;

        if ((CaptureFeature & (Feature.TailEdgeLeft | Feature.TailEdgeRight)) > 0)
        {
          if (OccurrenceCapture.GlobalType == GlobalOccurrenceType.Markers)
          {
            BoundPlot.FireUpdateInfoPanels(InfoPanelType.MarkersObsolete, false, false);
            BoundPlot.FireUpdateSelectors(SelectorScope.MARKER_ALL);
          }

          // Stretches, departures and markers are re-sorted after an edge drag; demarcation lines
          // refresh the same views without re-sorting.
          if (OccurrenceCapture.GlobalType == GlobalOccurrenceType.Stretch || OccurrenceCapture.GlobalType == GlobalOccurrenceType.Departure || OccurrenceCapture.GlobalType == GlobalOccurrenceType.Markers)
          {
            BoundPlot.Renderer.SortSprites();

            PlotScene = PlotViewUpdateMode.FONTS_COLORS;
            Dashboard = DashboardUpdateMode.DEPARTS_STRETCHES;
          }
          else if (OccurrenceCapture.GlobalType == GlobalOccurrenceType.DemarkationLine)
          {
            PlotScene = PlotViewUpdateMode.FONTS_COLORS;
            Dashboard = DashboardUpdateMode.DEPARTS_STRETCHES;
          }

          // Releasing a selection turns its interval into a cluster of the zone of interest
          // occurrence, whose sprite becomes the one to edit.
          if (OccurrenceCapture.ServiceMode == ServiceOccurrenceMode.Selection && ObjCapture != null)
          {
            ObjCaptureForEdit = EnsureOccurrence(GlobalOccurrenceType.ZoneOfInterest, ObjCapture.Occurrence_Link);
          }

          DepositoryChangeState State = DepositoryChangeState.Nothing;

          if ((CaptureFeature & Feature.TailEdgeLeft) == Feature.TailEdgeLeft)
          {
            State = DepositoryChangeState.OccurrenceChangedTailLeftOffset;
          }
          else if ((CaptureFeature & Feature.TailEdgeRight) == Feature.TailEdgeRight)
          {
            State = DepositoryChangeState.OccurrenceChangedTailRightOffset;
          }

          // A tail edge event replaces the generic offset-changed event fired below.
          if (State != DepositoryChangeState.Nothing)
          {
            BoundPlot.FireDepositoryStateChanged(State, OccurrenceCapture.GlobalType, OccurrenceCapture, 0);
            MarkersFired = true;
          }
        }
        else if (((int)(CaptureFeature & Feature.ClusterEdgeMask) > 0) || ((int)(CaptureFeature & Feature.ClusterBody) > 0))
        {
          TailCluster Item = OccurrenceCapture.Tail.Clusters.ActiveCluster;

          // The active cluster is validated on release, then re-integrated only if the dragged
          // part was movable.
          Item.ValidateBounds();

          bool needFire = false;

          if (((int)(CaptureFeature & Feature.ClusterBody) > 0) && OccurrenceCapture.ClusterBodyMovable)
          {
            needFire = true;
          }
          else if (((int)(CaptureFeature & Feature.ClusterEdgeLeft) > 0) && OccurrenceCapture.ClusterLeftEdgeMovable)
          {
            needFire = true;
          }
          else if (((int)(CaptureFeature & Feature.ClusterEdgeRight) > 0) && OccurrenceCapture.ClusterRightEdgeMovable)
          {
            needFire = true;
          }

          if (needFire)
          {
            OccurrenceCapture.Tail.Clusters.IntegrateItem(Item, 0, true);

            PlotScene = PlotViewUpdateMode.FONTS_COLORS;
            Dashboard = DashboardUpdateMode.DEPARTS_STRETCHES;

            BoundPlot.FireUpdateInfoPanels(InfoPanelType.COLLAPSEDINTERVAL, false, true);
          }
        }

        if ((CaptureFeature & Feature.LabelMovable) > 0)
        {
          BoundPlot.Renderer.SortSprites();

          // A moved label's absolute time is cleared and recomputed in local mode from its new
          // offset.
          OccurrenceCapture.AbsoluteDateTime = DateTime.MinValue;
          BoundPlot.BoundSession.RecalculateOccurrenceAbsoluteTime(OccurrenceCapture, TimeRetrieveCalculationMode.LocalMode);

          Dashboard = DashboardUpdateMode.ALL_10;
        }

        if (PlotScene != PlotViewUpdateMode.NONE || Dashboard != DashboardUpdateMode.NONE)
        {
          BoundPlot.FireComplexUpdate(PlotScene, Dashboard, DerivationsUpdateMode.NONE);
        }

        if (!MarkersFired)
        {
          // Any other release with a captured occurrence, including cluster and label drags,
          // reports a generic offset change.
          BoundPlot.FireDepositoryStateChanged(DepositoryChangeState.OccurrenceChangedOffset, OccurrenceCapture.GlobalType, OccurrenceCapture, 0);
        }

        // Releases the capture; the hover detection at the end may capture another sprite.
        ObjCapture = null;
        BoundPlot.Render(0, 0, true);
      }

      // May re-arm placing for an interactive service occurrence.
      UpdateActiveOperationMode();

      if (CaptureFeature == Feature.Scanning)
      {
        CaptureFeature = Feature.Nothing;
        BoundPlot.Render(0, 0, true);
      }

      if (CaptureFeature == Feature.Panning)
      {
        BoundPlot.DoBroadcastMedia(MediaBroadcastMode.Stop);
      }

      // All drag state is cleared here, whatever was captured.
      CaptureFeature = Feature.Nothing;
      TopCaptureMode = 0;
      DragStartedX = null;
      EntireDragX = null;
      EntireDragY = null;

      if (BoundPlot.etip.Activated)
      {
        BoundPlot.etip.Hide();
      }

      // Hover detection at the current pointer position sets the cursor for what is now under it.
      ProcessMouseMove();
    }

    /// <summary>
    /// Current operation mode, stored in the session parameters; None and ignored when there is no
    /// session.
    /// </summary>
    public ViewOperationEx ActiveOperationMode
    {
      get
      {
        if (BoundPlot.BoundSession != null)
        {
          return BoundPlot.BoundSession.Parameters.ActiveOperationMode;
        }

        return ViewOperationEx.None;
      }

      set
      {
        if (BoundPlot.BoundSession != null)
        {
          BoundPlot.BoundSession.Parameters.ActiveOperationMode = value;
        }
      }
    }

    /// <summary>
    /// With no active mode and an interactive service occurrence mode, arms placing: the service
    /// occurrence is ensured, a clone becomes the default occurrence and the mode becomes paste.
    /// The next left click on empty space then moves the service occurrence through the placing
    /// path of PerformViewOperation.
    /// </summary>
    internal void UpdateActiveOperationMode()
    {

      if (BoundPlot.BoundSession == null)
      {
        return;
      }

      if (ActiveOperationMode == ViewOperationEx.None)
      {
        if (BoundPlot.BoundSession.Parameters.ServiceOccMode.IsInteractive())
        {
          GraphicOccurrence ServiceOcc = EnsureServiceOccurrence(BoundPlot.BoundSession.Parameters.ServiceOccMode, true);
          BoundPlot.BoundSession.Parameters.DefaultOccurrence = ServiceOcc.Clone() as GraphicOccurrence;

          ActiveOperationMode = ViewOperationEx.LocOccurrence | ViewOperationEx.PASTE;
        }
      }
    }

    /// <summary>
    /// True only when the session parameter equals 1.
    /// </summary>
    public bool ActiveLeadZoomed
    {
      get
      {
        if (BoundPlot.BoundSession.Parameters.ActiveLeadZoomed == 1)
        {
          return true;
        }
        return false;
      }
    }

    public int ActiveLeadPositionIndex
    {
      get
      {
        return BoundPlot.BoundSession.Parameters.ActiveLeadPositionIndex;
      }
    }

    /// <summary>
    /// Whether DetectLinkMode may use free placement; changed through the DISPLAYS_LINKMODE_TEMPL
    /// operation.
    /// </summary>
    public bool FreeLinkEnabled
    {
      get { return _FreeLinkEnabled; }
      private set { _FreeLinkEnabled = value; }
    }
    public event ViewOperationEventHandler EventSwitchScroll;

    /// <summary>
    /// Executes an operation given as ViewOperationEx flags. The first group flag present decides:
    /// PANE_EXT (continuous scrolling), PANE_SCROLL (jumps), DISPLAYS, TRACE_SCHOTS (active lead),
    /// LocOccurrence (occurrence commands); an operation with none of them steps out of the current
    /// state. Param1, Param2 and Obj carry values such as mouse coordinates, indices, ticks or an
    /// occurrence.
    /// </summary>
    internal void PerformViewOperation(ViewOperationEx Operation, long Param1 = 0, long Param2 = 0, Object Obj = null, bool UpdatesEnabled = true)
    {
      if (BoundPlot == null)
      {
        return;
      }

      if (!BoundPlot.Active)
      {
        return;
      }

#region PANE_EXT
      if ((Operation & ViewOperationEx.PANE_EXT) > 0)
      {
        if (BoundPlot.BoundSession == null)
        {
          return;
        }

        // Continuous scrolling outside input. The held state of each side is tracked in LeftOn and
        // RightOn; ScrollDirectionLocal stays null when nothing changes, so repeating a request
        // for a held side does not restart the scroll.
        if (!BoundPlot.BoundSession.Parameters.Inputing)
        {
          int? ScrollDirectionLocal = null;

          switch (Operation & ViewOperationEx.DirectionMask7)
          {
            case ViewOperationEx.BackwardLeft:

              bool vLeftOnNow = (Operation & ViewOperationEx.PERFORM_MASK) > 0;

              if (vLeftOnNow && !LeftOn)
              {
                ScrollDirectionLocal = -1;
              }

              LeftOn = vLeftOnNow;

              break;

            case ViewOperationEx.FORWARD:

              bool vRightOnNow = (Operation & ViewOperationEx.PERFORM_MASK) > 0;
              if (vRightOnNow && !RightOn)
              {
                ScrollDirectionLocal = 1;
              }

              RightOn = vRightOnNow;

              break;

            // Without a direction both sides are released.
            default:
              LeftOn = false;
              RightOn = false;
              break;
          }

          // Without FANNING, releasing both sides requests a stop.
          if ((Operation & ViewOperationEx.FANNING) == 0 && !LeftOn && !RightOn)
          {
            ScrollDirectionLocal = 0;
          }

          // A non-zero Param1 asks for a scroll toward a target that grows on each repeated
          // request; otherwise the step comes from the PANE_* flag, and PANE_REAL scrolls in real
          // time with Param2 converted to a speed boost.
          bool ScrollTargetEnabled = (Param1 != 0);
          bool RealTimeScrollEnabled = false;
          if (!ScrollTargetEnabled)
          {
            if ((Operation & ViewOperationEx.PANE_1PIX) == ViewOperationEx.PANE_1PIX)
            {
              BoundPlot.PixelScroll_Step = 1;
            }
            else if ((Operation & ViewOperationEx.PANE_2PIX) == ViewOperationEx.PANE_2PIX)
            {
              BoundPlot.PixelScroll_Step = 2;
            }
            else if ((Operation & ViewOperationEx.PANE_4PIX) == ViewOperationEx.PANE_4PIX)
            {
              BoundPlot.PixelScroll_Step = 4;
            }
            else if ((Operation & ViewOperationEx.PANE_8PIX) == ViewOperationEx.PANE_8PIX)
            {
              BoundPlot.PixelScroll_Step = 8;
            }
            else if ((Operation & ViewOperationEx.PANE_16PIX) == ViewOperationEx.PANE_16PIX)
            {
              BoundPlot.PixelScroll_Step = 16;
            }
            else if ((Operation & ViewOperationEx.PANE_REAL) == ViewOperationEx.PANE_REAL)
            {
              BoundPlot.PixelScroll_Step = 1;
              RealTimeScrollEnabled = true;
            }
          }

          if (ScrollDirectionLocal != null)
          {
            if (!BoundPlot.SwitchingDirection)
            {
              LastDir = ScrollDirectionLocal.Value;

              // Only a real change of direction is applied, and the method returns after it.
              if (ScrollDirectionLocal != BoundPlot.ScrollDirection)
              {
                long ScrollTargetViewX = 0;

                if (ScrollTargetEnabled)
                {
                  // Target scrolling starts with a step of 2 pixels and a target 50 pixels ahead.
                  FloatingPixelStep = 2;
                  BoundPlot.PixelScroll_Step = CommonProc.FloorDown(FloatingPixelStep);
                  ScrollTargetViewX = 50;
                }

                int ScrollDirectionLocal1 = LastDir;

                if ((int)BoundPlot.Renderer.PlatformType != PLATFORM_WIN32)
                {
                  // On other platforms the switch runs on the plot's UI thread through Invoke.
                  // Starting saves and clears the operation modes and drops any lead drag;
                  // stopping, when modes were saved and input is not running, restores them,
                  // re-arms service placing, renders and updates the time with a seek.
                  BoundPlot.Invoke(new MethodInvoker(() =>
                  {
                    if (ScrollDirectionLocal1 != 0)
                    {
                      ActiveViewOperationModeLast = ActiveOperationMode;
                      ServiceOccModeLast = BoundPlot.BoundSession.Parameters.ServiceOccMode;
                      ActiveOperationMode = ViewOperationEx.None;

                      if (DragLeadPositionIndex != -1)
                      {
                        DragLeadPositionIndex = -1;
                        DragLeadY = null;
                        DragLeadX = null;
                        BoundPlot.FireComplexUpdate(PlotViewUpdateMode.DEFERRED_INDIRECTS, DashboardUpdateMode.NONE, DerivationsUpdateMode.USERBUTTONS);
                      }

                      Memorized = true;
                    }

                    int boost = 0;

                    if (RealTimeScrollEnabled)
                    {
                      boost = MediaParameters.LongToSpeedBoost(Param2);
                    }

                    BoundPlot.SwitchScrollDirection(ScrollDirectionLocal1, ScrollTargetEnabled, RealTimeScrollEnabled, ScrollTargetViewX, boost);
                    if (ScrollDirectionLocal1 == 0 && Memorized && !(BoundPlot.BoundSession.Parameters.Inputing))
                    {
                      ActiveOperationMode = ActiveViewOperationModeLast;
                      BoundPlot.BoundSession.Parameters.ServiceOccMode = ServiceOccModeLast;
                      UpdateActiveOperationMode();
                      BoundPlot.Render(0, 0, true);
                      BoundPlot.UpdateTime_(true, true, true, true, BroadcastMode.UpdateGraphics | BroadcastMode.IncludeReceivers, MediaBroadcastMode.Seek, true);
                    }
                  }));
                }
                else
                {
                  // On PLATFORM_WIN32 the plot renders a step in the new direction instead.
                  BoundPlot.Render(LastDir, 0, true);
                }

                return;
              }
            }
          }
          else if (BoundPlot.ScrollProcess != null)
          {
            // A repeated request while a target scroll runs doubles the step, at most 32, and
            // extends the target by 12 steps: step 4 adds 48 pixels, 8 adds 96, 32 adds 384.
            if (BoundPlot.ScrollProcess.TargetEnabled)
            {
              FloatingPixelStep *= 2;

              if (FloatingPixelStep > 32)
              {
                FloatingPixelStep = 32;
              }

              BoundPlot.PixelScroll_Step = CommonProc.FloorDown(FloatingPixelStep);

              long ScrollTargetViewXIncreasment = BoundPlot.PixelScroll_Step * 12;

              BoundPlot.ScrollProcess.ExtendTarget(ScrollTargetViewXIncreasment);

              return;
            }
          }
        }
        else if ((Operation & ViewOperationEx.ClearSwitchings) == ViewOperationEx.ClearSwitchings)
        {
          // During input only ClearSwitchings is handled: with PERFORM_MASK it starts a one-pixel
          // scroll backward or forward, without it stops; another direction does nothing.
          BoundPlot.PixelScroll_Step = 1;
          int? Dir = null;

          if ((Operation & ViewOperationEx.PERFORM_MASK) > 0)
          {
            if ((Operation & ViewOperationEx.DirectionMask7) == ViewOperationEx.BackwardLeft)
            {
              Dir = -1;
            }
            if ((Operation & ViewOperationEx.DirectionMask7) == ViewOperationEx.FORWARD)
            {
              Dir = 1;
            }
          }
          else
          {
            Dir = 0;
          }

          if (Dir != null)
          {
            int ScrollDirectionLocal = Dir.Value;
            BoundPlot.Invoke(new MethodInvoker(() =>
                    {
                      // Starting a scroll during input clears the operation mode and any lead drag
                      // without firing an update.
                      if (ScrollDirectionLocal != 0)
                      {
                        ActiveOperationMode = ViewOperationEx.None;

                        DragLeadPositionIndex = -1;
                        DragLeadY = null;
                        DragLeadX = null;
                      }

                      BoundPlot.SwitchScrollDirection((int)Dir, false, false, 0, 0);
                    }));
          }
        }
      }
#endregion PANE_EXT

#region PANE_SCROLL
      else if ((Operation & ViewOperationEx.PANE_SCROLL) > 0)
      {
        // View jumps outside input; Dir is -1 for backward, 1 for forward, 0 otherwise.
        if (!BoundPlot.BoundSession.Parameters.Inputing)
        {
          ViewOperationEx Mask = (Operation & ViewOperationEx.DirectionMask24);
          int Dir = 0;

          if ((Operation & ViewOperationEx.BackwardLeft) > 0)
          {
            Dir = -1;
          }
          else if ((Operation & ViewOperationEx.FORWARD) > 0)
          {
            Dir = 1;
          }

          // With SPS_3_MAX a MSEC_50 request becomes a tick jump of Param2 scaled by
          // MasterSamplingFrequency / 1000: 250 at 2000 gives 500 ticks.
          if ((Operation & ViewOperationEx.SPS_3_MAX) > 0 && Mask == ViewOperationEx.MSEC_50)
          {
            Mask = ViewOperationEx.TICK_USER;
            Param2 = (Param2 * BoundPlot.Compound.SessionLink.Parameters.MasterSamplingFrequency) / 1000;
          }

          switch (Mask)
          {
            // FULL_WINDOW goes to the end or the start of the data; DISP_WINDOW moves by one view
            // width.
            case ViewOperationEx.FULL_WINDOW: BoundPlot.SetViewX(Dir > 0 ? (int)BoundPlot.ViewAreaWidthOverall_Precised : 0, BroadcastMode.IncludeReceivers, true); break;
            case ViewOperationEx.DISP_WINDOW: BoundPlot.SetViewX(BoundPlot.GetViewX() + Dir * BoundPlot.Renderer.ViewArea.Width, BroadcastMode.UpdateGraphics | BroadcastMode.IncludeReceivers, true); break;
            case ViewOperationEx.PANE_AUTO:
              if ((int)BoundPlot.Renderer.PlatformType == PLATFORM_WIN32)
              {
                BoundPlot.PixelScroll_Step = 4;
                BoundPlot.Render(Dir, 0, true);
              }
              else
              {
                BoundPlot.SetViewX(BoundPlot.GetViewX() + Dir, BroadcastMode.IncludeReceivers, true);
              }
              break;
            case ViewOperationEx.MSEC_50:
              if (Dir != 0)
              {
                // Moves by MasterSamplingFrequency ticks in pixels: 500 ticks at TimeStretch 0.5
                // is 250 pixels.
                double vPxViewPerSec = BoundPlot.BoundSession.Parameters.MasterSamplingFrequency * BoundPlot.Compound.PrimaryDataView.ScaleRace.TimeStretch;
                BoundPlot.SetViewX((int)(BoundPlot.GetViewX() + Dir * vPxViewPerSec), BroadcastMode.UpdateGraphics | BroadcastMode.IncludeReceivers, true);
              }
              break;
            case ViewOperationEx.TICK_USER:

              // Param2 is an absolute tick with COMBO_ABSOLUTE, otherwise relative to the current
              // ViewTick; the result is clamped to the record, and a clamped value is also stored
              // as LastBroadcastViewTick.
              long TicColl = Param2;

              if ((Operation & ViewOperationEx.COMBO_ABSOLUTE) == 0)
              {
                TicColl = BoundPlot.BoundSession.Parameters.ViewTick + Param2;
              }

              if (TicColl < 0)
              {
                TicColl = 0;
                BoundPlot.LastBroadcastViewTick = TicColl;
              }

              if (TicColl > BoundPlot.BoundSession.Parameters.TotalCollapsedSampleCountMax)
              {
                TicColl = BoundPlot.BoundSession.Parameters.TotalCollapsedSampleCountMax;
                BoundPlot.LastBroadcastViewTick = TicColl;
              }

              BoundPlot.BoundSession.Parameters.ViewTick = TicColl;

              // Left alignment needs both COMBO_ABSOLUTE and COMBO_LEFTALIGN and only sets the
              // origin, rounded down. Otherwise the origin is rounded up, the plot rendered and
              // the time updated with a seek but no broadcast.
              bool LeftAligned = (Operation & (ViewOperationEx.COMBO_ABSOLUTE | ViewOperationEx.COMBO_LEFTALIGN)) == (ViewOperationEx.COMBO_ABSOLUTE | ViewOperationEx.COMBO_LEFTALIGN);
              BroadcastMode Broadcast = BroadcastMode.UpdateGraphics | BroadcastMode.IncludeReceivers;

              Broadcast = BroadcastMode.None;

              if (!LeftAligned)
              {
                int ViewXLocal = CommonProc.CeilUp(TicColl * BoundPlot.Compound.PrimaryDataView.ScaleRace.TimeStretch);
                BoundPlot.SetViewXExplicit(ViewXLocal);
                BoundPlot.Render(0, 0, true);

                BoundPlot.UpdateTime_(false, true, true, true, Broadcast, MediaBroadcastMode.Seek, true);
              }
              else
              {
                int ViewXLocal = CommonProc.FloorDown(TicColl * BoundPlot.Compound.PrimaryDataView.ScaleRace.TimeStretch);
                BoundPlot.SetViewXExplicit(ViewXLocal);
              }

              break;
          }
        }
      }
#endregion PANE_SCROLL

#region DISPLAYS
      else if ((Operation & ViewOperationEx.DISPLAYS) > 0)
      {
        // SCHOTS_WHOLE refreshes the layout with captions, SCHOTS_SPEEDROUND applies the speed
        // code in Param1 through RealignViewPos, and DISPLAYS_LINKMODE_TEMPL turns free linking
        // off with COMBO_STUBFIRE and on without it.
        if ((Operation & ViewOperationEx.SCHOTS_WHOLE) > 0)
        {
          BoundPlot.FireComplexUpdate(PlotViewUpdateMode.LAYOUT, DashboardUpdateMode.NONE, DerivationsUpdateMode.SCHOT_CAPTIONS);

        }
        else if ((Operation & ViewOperationEx.SCHOTS_SPEEDROUND) > 0)
        {
          SpeedCode Speed = (SpeedCode)((int)(Param1));
          bool ExternalAlignEnabled = true;

          RealignViewPos(Speed, ExternalAlignEnabled);
        }
        else if ((Operation & ViewOperationEx.DISPLAYS_LINKMODE_TEMPL) > 0)
        {
          bool SavedParam = FreeLinkEnabled;
          FreeLinkEnabled = (Operation & ViewOperationEx.COMBO_STUBFIRE) == 0;
          if (FreeLinkEnabled != SavedParam)
          {
            // Mouse handling is re-run only when the setting changed.
            ProcessMouseMove();
          }
        }
      }
#endregion DISPLAYS

#region TRACE_SCHOTS
      else if ((Operation & ViewOperationEx.TRACE_SCHOTS) > 0)
      {
        // Selects the active lead. With COMBO_STUBFIRE and no direction flag Param1 is the
        // position; with a direction it steps from the active lead, or the last one, to the next
        // position that has a channel, wrapping around. Without COMBO_STUBFIRE the lead is cleared
        // and unzoomed.
        int DetectedProbePosition = (int)Param1;
        int ActiveLeadZoomedLast = BoundPlot.BoundSession.Parameters.ActiveLeadZoomed;

        if ((Operation & ViewOperationEx.COMBO_STUBFIRE) > 0)
        {
          if ((Operation & ViewOperationEx.BackwardLeft) > 0)
          {
            if (ActiveLeadPositionIndex != -1)
            {
              DetectedProbePosition = ActiveLeadPositionIndex - 1;
            }
            else if (LastActiveLeadPositionIndex != -1)
            {
              DetectedProbePosition = LastActiveLeadPositionIndex - 1;
            }
            else
            {
              DetectedProbePosition = 0;
            }

            // At most PositionedChannelCount steps: with 4 positions and lead 0, backward goes to
            // -1, wraps to 3, and if 3 has no channel moves on to 2.
            int Counter = 0;
            do
            {
              if (DetectedProbePosition < 0)
              {
                DetectedProbePosition = BoundPlot.BoundSession.Parameters.PositionedChannelCount - 1;
              }

              // Positions without a channel in the active view are skipped.
              if (BoundPlot.BoundSession.ActiveView.GetChannelByPosition(DetectedProbePosition) != null)
              {
                break;
              }
              DetectedProbePosition--;
              Counter++;
            }
            while (Counter < BoundPlot.BoundSession.Parameters.PositionedChannelCount);
          }
          else if ((Operation & ViewOperationEx.FORWARD) > 0)
          {
            if (ActiveLeadPositionIndex != -1)
            {
              DetectedProbePosition = ActiveLeadPositionIndex + 1;
            }
            else if (LastActiveLeadPositionIndex != -1)
            {
              DetectedProbePosition = LastActiveLeadPositionIndex + 1;
            }
            else
            {
              DetectedProbePosition = 0;
            }

            int Counter = 0;
            do
            {
              if (DetectedProbePosition >= BoundPlot.BoundSession.Parameters.PositionedChannelCount)
              {
                DetectedProbePosition = 0;
              }

              if (BoundPlot.BoundSession.ActiveView.GetChannelByPosition(DetectedProbePosition) != null)
              {
                break;
              }
              DetectedProbePosition++;
              Counter++;
            }
            while (Counter < BoundPlot.BoundSession.Parameters.PositionedChannelCount);
          }

          // The chosen position is remembered for the next step and for reselection.
          if (DetectedProbePosition != -1)
          {
            LastActiveLeadPositionIndex = DetectedProbePosition;
          }

          // SequenceAnamorph zooms the chosen lead and SequencePopUp unzooms it; without either
          // the zoom state stays.
          if ((Operation & ViewOperationEx.SequenceAnamorph) > 0)
          {
            BoundPlot.BoundSession.Parameters.ActiveLeadZoomed = 1;
          }
          else if ((Operation & ViewOperationEx.SequencePopUp) > 0)
          {
            BoundPlot.BoundSession.Parameters.ActiveLeadZoomed = 0;
          }
        }
        else
        {
          BoundPlot.BoundSession.Parameters.ActiveLeadZoomed = 0;
          DetectedProbePosition = -1;
        }

        if (DetectedProbePosition != -1)
        {
          // A position outside the channel range means no active lead.
          if (DetectedProbePosition < 0 || (DetectedProbePosition > BoundPlot.BoundSession.Parameters.PositionedChannelCount - 1))
          {
            DetectedProbePosition = -1;
          }
        }

        BoundPlot.BoundSession.Parameters.ActiveLeadPositionIndex = DetectedProbePosition;

        if (UpdatesEnabled)
        {
          // The lead layout is forced to update when the zoom state changed.
          bool ForceLeadsLayoutUpdate = BoundPlot.BoundSession.Parameters.ActiveLeadZoomed != ActiveLeadZoomedLast;

          BoundPlot.FireChannelOperation(BoundPlot.BoundSession.ID, ForceLeadsLayoutUpdate);
        }
      }
#endregion TRACE_SCHOTS

#region LocOccurrence
      else if ((Operation & ViewOperationEx.LocOccurrence) > 0)
      {
        // FANNING locates occurrences, with Param1 as the index for direct jumps.
        if ((Operation & ViewOperationEx.FANNING) > 0)
        {
          int Index = (int)Param1;

          LocateOccurrence(Operation, Index);
        }
        else if ((Operation & ViewOperationEx.OCCURRENCEMOVE_EXT) > 0)
        {
          ViewOperationEx OccGlobalType = (Operation & ViewOperationEx.LocOccurrenceGroupMask);

          // Marker commands: HardwareAlignment toggles the left marker, ElectricOffset the right
          // one, and both together toggle an interval over the whole record.
          if (OccGlobalType == ViewOperationEx.LocOccurrenceCaptureHardwareAlignment || OccGlobalType == ViewOperationEx.LocOccurrenceCaptureElectricOffset || OccGlobalType == ViewOperationEx.LocOccurrenceMarkerFlag)
          {
            bool On_SideLeftMarker = (Operation & ViewOperationEx.LocOccurrenceCaptureHardwareAlignment) == ViewOperationEx.LocOccurrenceCaptureHardwareAlignment;
            bool On_SideRightMarker = (Operation & ViewOperationEx.LocOccurrenceCaptureElectricOffset) == ViewOperationEx.LocOccurrenceCaptureElectricOffset;

            if (On_SideLeftMarker || On_SideRightMarker)
            {
              Sprite Sp = EnsureMarkers(true);
              if (Sp != null)
              {
                OccurrenceTail Tail = Sp.Occurrence_Link.Tail;

                if (On_SideLeftMarker && !On_SideRightMarker)
                {
                  if ((Tail.IntervalState & SAMPLE_LEFT_VISIBLE) == 0)
                  {
                    // A newly shown left marker goes SamplingFrequency / 2 ticks right of the
                    // view's left edge: ViewX 400 at TimeStretch 0.5 and frequency 1000 gives 800
                    // + 500 = 1300. If it reaches the visible right marker, that one is pushed
                    // InitialMarkerDistance ticks past it.
                    int vViewX = BoundPlot.GetViewX().Value;
                    Tail.CollapsedOffsetStart = (long)((vViewX / BoundPlot.Compound.PrimaryDataView.ScaleRace.TimeStretch) + (BoundPlot.Compound.PrimaryDataView.ScaleRace.DataSourceLink.SamplingFrequency / 2));
                    if ((Tail.IntervalState & SAMPLE_RIGHT_VISIBLE) > 0 && (Tail.CollapsedOffsetStart >= Tail.CollapsedOffsetStop))
                    {
                      Tail.CollapsedOffsetStop = Tail.CollapsedOffsetStart + InitialMarkerDistance;
                    }
                    Tail.IntervalState |= SAMPLE_LEFT_VISIBLE;
                  }
                  else
                  {
                    // A visible left marker is hidden.
                    Tail.IntervalState &= ~SAMPLE_LEFT_VISIBLE;
                  }
                  Tail.IntervalState &= ~SAMPLE_LEFT;
                }
                else if (On_SideRightMarker && !On_SideLeftMarker)
                {
                  if ((Tail.IntervalState & SAMPLE_RIGHT_VISIBLE) == 0)
                  {
                    int vViewX = BoundPlot.GetViewX().Value;
                    // A newly shown right marker goes SamplingFrequency / 2 ticks left of the
                    // view's right edge, clamped to the record; a visible left marker it reaches
                    // is moved InitialMarkerDistance ticks before it.
                    Tail.CollapsedOffsetStop = (long)((vViewX + BoundPlot.Renderer.ViewArea.Width) / BoundPlot.Compound.PrimaryDataView.ScaleRace.TimeStretch - (BoundPlot.Compound.PrimaryDataView.ScaleRace.DataSourceLink.SamplingFrequency / 2));
                    CommonProc.Ensure(ref Tail.CollapsedOffsetStop, 0, BoundPlot.BoundSession.Parameters.TotalCollapsedSampleCountMax);
                    if ((Tail.IntervalState & SAMPLE_LEFT_VISIBLE) > 0 && (Tail.CollapsedOffsetStop <= Tail.CollapsedOffsetStart))
                    {
                      Tail.CollapsedOffsetStart = Tail.CollapsedOffsetStop - InitialMarkerDistance;
                    }
                    Tail.IntervalState |= SAMPLE_RIGHT_VISIBLE;
                  }
                  else
                  {
                    Tail.IntervalState &= ~SAMPLE_RIGHT_VISIBLE;
                  }
                  Tail.IntervalState &= ~SAMPLE_RIGHT;
                }
                else
                {
                  // Both: if both markers already span the whole record they are hidden, otherwise
                  // they are set to span it and shown.
                  bool Off = true;

                  if ((Tail.IntervalState & SAMPLE_LEFT_VISIBLE) > 0 &&
                      (Tail.IntervalState & SAMPLE_RIGHT_VISIBLE) > 0 &&
                      Tail.CollapsedOffsetStart == 0 &&
                      Tail.CollapsedOffsetStop == BoundPlot.Compound.PrimaryDataView.Races[0].DataSourceLink.TotalCollapsedSampleCount)
                  {
                    Tail.IntervalState &= ~SAMPLE_LEFT_VISIBLE;
                    Tail.IntervalState &= ~SAMPLE_RIGHT_VISIBLE;
                    Off = false;
                  }

                  if (Off)
                  {
                    Tail.CollapsedOffsetStart = 0;
                    Tail.CollapsedOffsetStop = BoundPlot.Compound.PrimaryDataView.Races[0].DataSourceLink.TotalCollapsedSampleCount;
                    Tail.IntervalState |= SAMPLE_LEFT_VISIBLE;
                    Tail.IntervalState |= SAMPLE_RIGHT_VISIBLE;
                  }

                  Tail.IntervalState &= ~SAMPLE_LEFT;
                  Tail.IntervalState &= ~SAMPLE_RIGHT;
                }

              #region Restriction
                // The interval is shifted as a whole back into the record, keeping its length
                // where it fits, then each end is clamped: 950..1050 with a maximum of 1000
                // becomes 900..1000.
                if (Tail.CollapsedOffsetStop > BoundPlot.BoundSession.Parameters.TotalCollapsedSampleCountMax)
                {
                  long MoveOverTail = Tail.CollapsedOffsetStop - BoundPlot.BoundSession.Parameters.TotalCollapsedSampleCountMax;

                  Tail.CollapsedOffsetStop -= MoveOverTail;
                  Tail.CollapsedOffsetStart -= MoveOverTail;
                }

                if (Tail.CollapsedOffsetStart < 0)
                {
                  long MoveOverTail = -Tail.CollapsedOffsetStart;

                  Tail.CollapsedOffsetStop += MoveOverTail;
                  Tail.CollapsedOffsetStart += MoveOverTail;
                }

                CommonProc.Ensure(ref Tail.CollapsedOffsetStart, 0, BoundPlot.BoundSession.Parameters.TotalCollapsedSampleCountMax);
                CommonProc.Ensure(ref Tail.CollapsedOffsetStop, 0, BoundPlot.BoundSession.Parameters.TotalCollapsedSampleCountMax);
              #endregion Restriction

                Tail.ExpandedOffsetStart = BoundPlot.BoundSession.Depository.ExcludeIntervalList.GetExpandedOffset(Tail.CollapsedOffsetStart, false);
                Tail.ExpandedOffsetStop = BoundPlot.BoundSession.Depository.ExcludeIntervalList.GetExpandedOffset(Tail.CollapsedOffsetStop, false);
              }

              // Views, selectors, commands and info panels are refreshed and a tail state change
              // is reported for the markers.
              BoundPlot.FireComplexUpdate(PlotViewUpdateMode.PIXEL_MATRIX_LINK | PlotViewUpdateMode.FONTS_COLORS, DashboardUpdateMode.ALL_10, DerivationsUpdateMode.USERBUTTONS);
              BoundPlot.FireUpdateSelectors(SelectorScope.MARKER_ALL);
              BoundPlot.FireUpdateCommands();
              BoundPlot.FireUpdateInfoPanels(InfoPanelType.MarkersObsolete, false, false);
              BoundPlot.FireDepositoryStateChanged(DepositoryChangeState.OccurrenceChangedTailState, GlobalOccurrenceType.Markers, BoundPlot.BoundSession.Depository.MarkersOccurrence, 0);

            }
          }
          else if (OccurrenceCapture != null)
          {
            // For a captured occurrence, a collapsible tail is collapsed or expanded unless the
            // depository ignores user collapse states; otherwise an activatable occurrence is
            // toggled.
            if (OccurrenceCapture.Collapsible)
            {
              OccurrenceTail tail = OccurrenceCapture.Tail;

              if (tail != null && !BoundPlot.BoundSession.Depository.IgnoreUserCollapsedState)
              {
                GlobalIntervalVisibilityState Destination = (tail.IsCollapsed()) ? GlobalIntervalVisibilityState.Expand : GlobalIntervalVisibilityState.Collapse;

                // Ctrl held, read from the high bit of GetAsyncKeyState, inverts the third
                // argument passed to SetIndividualIntervalVisibilityState.
                bool Switch = (Win32.GetAsyncKeyState((int)Keys.ControlKey) & 0x8000) != 0 ? true : false;

                if (BoundPlot.BoundSession.Depository.SetIndividualIntervalVisibilityState(OccurrenceCapture, Destination, !Switch, true))
                {
                  // Data are reloaded only when SetIndividualIntervalVisibilityState returns true.
                  BoundPlot.FireReloadData();
                }

                BoundPlot.FireDepositoryStateChanged(DepositoryChangeState.OccurrenceChangedTailState, OccurrenceCapture.GlobalType, OccurrenceCapture, 0);

              }

            }
            else if (OccurrenceCapture.Activetable)
            {
              OccurrenceCapture.Active = !OccurrenceCapture.Active;
              // An active occurrence moves to layer 0, an inactive one to layer 1.
              OccurrenceCapture.Layer = OccurrenceCapture.Active ? 0 : 1;
              BoundPlot.FireComplexUpdate(PlotViewUpdateMode.PIXEL_MATRIX_LINK | PlotViewUpdateMode.LAYERS, DashboardUpdateMode.ALL_10, DerivationsUpdateMode.USERBUTTONS);
            }
          }
        }
        else if ((Operation & ViewOperationEx.TailYCrisping) > 0)
        {
          // TailYCrisping nudges the visible marker edges named by the flags one tick backward or
          // forward, without creating markers, under the same crossing and range rules as the
          // toggles.
          bool On_SideLeftMarker = (Operation & ViewOperationEx.LocOccurrenceCaptureHardwareAlignment) == ViewOperationEx.LocOccurrenceCaptureHardwareAlignment;
          bool On_SideRightMarker = (Operation & ViewOperationEx.LocOccurrenceCaptureElectricOffset) == ViewOperationEx.LocOccurrenceCaptureElectricOffset;

          int CalcVal = 0;
          if ((Operation & ViewOperationEx.BackwardLeft) > 0)
          {
            CalcVal = -1;
          }
          if ((Operation & ViewOperationEx.FORWARD) > 0)
          {
            CalcVal = 1;
          }

          if (On_SideLeftMarker || On_SideRightMarker)
          {
            Sprite Sp = EnsureMarkers(false);
            if (Sp != null)
            {
              OccurrenceTail Tail = Sp.Occurrence_Link.Tail;

              if (On_SideLeftMarker && (Tail.IntervalState & SAMPLE_LEFT_VISIBLE) != 0)
              {
                Tail.CollapsedOffsetStart += CalcVal;
                CommonProc.Ensure(ref Tail.CollapsedOffsetStart, 0, BoundPlot.BoundSession.Parameters.TotalCollapsedSampleCountMax);
                if ((Tail.IntervalState & SAMPLE_RIGHT_VISIBLE) > 0 && (Tail.CollapsedOffsetStart >= Tail.CollapsedOffsetStop))
                {
                  Tail.CollapsedOffsetStop = Tail.CollapsedOffsetStart + InitialMarkerDistance;
                }
                Tail.IntervalState |= SAMPLE_LEFT_VISIBLE;
              }

              if (On_SideRightMarker && (Tail.IntervalState & SAMPLE_RIGHT_VISIBLE) != 0)
              {
                Tail.CollapsedOffsetStop += CalcVal;
                CommonProc.Ensure(ref Tail.CollapsedOffsetStop, 0, BoundPlot.BoundSession.Parameters.TotalCollapsedSampleCountMax);
                if ((Tail.IntervalState & SAMPLE_LEFT_VISIBLE) > 0 && (Tail.CollapsedOffsetStop <= Tail.CollapsedOffsetStart))
                {
                  Tail.CollapsedOffsetStart = Tail.CollapsedOffsetStop - InitialMarkerDistance;
                }
                Tail.IntervalState |= SAMPLE_RIGHT_VISIBLE;
              }
            #region Restriction
              if (Tail.CollapsedOffsetStop > BoundPlot.BoundSession.Parameters.TotalCollapsedSampleCountMax)
              {
                long MoveOverTail = Tail.CollapsedOffsetStop - BoundPlot.BoundSession.Parameters.TotalCollapsedSampleCountMax;

                Tail.CollapsedOffsetStop -= MoveOverTail;
                Tail.CollapsedOffsetStart -= MoveOverTail;
              }

              if (Tail.CollapsedOffsetStart < 0)
              {
                long MoveOverTail = -Tail.CollapsedOffsetStart;

                Tail.CollapsedOffsetStop += MoveOverTail;
                Tail.CollapsedOffsetStart += MoveOverTail;
              }

              CommonProc.Ensure(ref Tail.CollapsedOffsetStart, 0, BoundPlot.BoundSession.Parameters.TotalCollapsedSampleCountMax);
              CommonProc.Ensure(ref Tail.CollapsedOffsetStop, 0, BoundPlot.BoundSession.Parameters.TotalCollapsedSampleCountMax);
            #endregion Restriction

              Tail.ExpandedOffsetStart = BoundPlot.BoundSession.Depository.ExcludeIntervalList.GetExpandedOffset(Tail.CollapsedOffsetStart, false);
              Tail.ExpandedOffsetStop = BoundPlot.BoundSession.Depository.ExcludeIntervalList.GetExpandedOffset(Tail.CollapsedOffsetStop, false);

              BoundPlot.FireComplexUpdate(PlotViewUpdateMode.PIXEL_MATRIX_LINK, DashboardUpdateMode.NONE, DerivationsUpdateMode.NONE);
              BoundPlot.FireUpdateCommands();
              BoundPlot.FireUpdateInfoPanels(InfoPanelType.MarkersObsolete, false, false);

              // The event names the left offset when the left marker was nudged, even if the right
              // one moved too.
              DepositoryChangeState State = DepositoryChangeState.Nothing;

              if (On_SideLeftMarker)
              {
                State = DepositoryChangeState.OccurrenceChangedTailLeftOffset;
              }
              else if (On_SideRightMarker)
              {
                State = DepositoryChangeState.OccurrenceChangedTailRightOffset;
              }

              if (State != DepositoryChangeState.Nothing)
              {
                GlobalOccurrenceType MarkerType = GlobalOccurrenceType.Markers;

                BoundPlot.FireDepositoryStateChanged(State, MarkerType, BoundPlot.BoundSession.Depository.MarkersOccurrence, 0);
              }
            }
          }
        }

#region occurrence_type
        else if ((Operation & ViewOperationEx.occurrence_type) > 0)
        {
          ViewOperationEx Mask = (Operation & ViewOperationEx.occurrence_type);

          // Places a new occurrence made from a copy of the session's default occurrence.
          if (Mask == ViewOperationEx.STRETCH || Mask == ViewOperationEx.DEPARTURE || Mask == ViewOperationEx.AUXILLIARY)
          {
            if (BoundPlot.BoundSession.Parameters.DefaultOccurrence == null)
            {
              return;
            }

            GraphicOccurrence NewOcc = BoundPlot.BoundSession.Parameters.DefaultOccurrence.Clone() as GraphicOccurrence;

            // An interactive service mode reuses its single service occurrence: the clone's
            // offsets, altitude and attributes are copied into it, it becomes defined and its
            // caption is hidden.
            if (NewOcc.ServiceMode.IsInteractive())
            {
              GraphicOccurrence ServiceOccLocal = EnsureServiceOccurrence(NewOcc.ServiceMode, true);

              ServiceOccLocal.CollapsedOffset = NewOcc.CollapsedOffset;
              ServiceOccLocal.ExpandedOffset = NewOcc.ExpandedOffset;
              ServiceOccLocal.Altitude = NewOcc.Altitude;
              ServiceOccLocal.Attributes = NewOcc.Attributes;
              ServiceOccLocal.Status = OccurrenceStatus.Defined;
              ServiceOccLocal.Captioned = false;

              NewOcc = ServiceOccLocal;
            }

            NewOcc.AbsoluteDateTime = DateTime.MinValue;

            CalculateOccurrenceOffsetsResult OffsetsResult = CalculateOccurrenceOffsetsResult.OK;

            bool NeedRecalculate = false;

            // AUXILLIARY places at the mouse (Param1, Param2) and picks the link mode from Y;
            // STRETCH places at the current end of the record, switching an automatic demarcation
            // line to Upper. A mask matching neither test keeps the offsets cloned from the
            // default occurrence.
            if ((Mask & ViewOperationEx.AUXILLIARY) == ViewOperationEx.AUXILLIARY)
            {
              int X = (int)Param1;
              int Y = (int)Param2;
              OffsetsResult = CalculateOccurrenceOffsetsByCoordinate(NewOcc, X);
              NewOcc.Altitude = BoundPlot.YToAltitude(Y);

              DetectLinkMode(NewOcc, Y);

              NeedRecalculate = true;
            }
            else if ((Mask & ViewOperationEx.STRETCH) == ViewOperationEx.STRETCH)
            {
              if (NewOcc.GlobalType == GlobalOccurrenceType.DemarkationLine && NewOcc.LinkMode == LabelLinkMode.Automatical)
              {
                NewOcc.LinkMode = LabelLinkMode.Upper;
              }

              SetOccurrenceOffsetsByCurrentRecordOffset(NewOcc);

              NeedRecalculate = true;
            }

            // A position outside the record or without event data aborts placing; OutOfRec does
            // not.
            if (OffsetsResult == CalculateOccurrenceOffsetsResult.OutOfRangeMax
                || OffsetsResult == CalculateOccurrenceOffsetsResult.OutOfRangeMin
                || OffsetsResult == CalculateOccurrenceOffsetsResult.OutOfEvent
                || OffsetsResult == CalculateOccurrenceOffsetsResult.OutOfScope)
            {
              return;
            }

            bool ForceHintPosition = false;
            bool DefVal = true;

            // The tail takes the occurrence's altitude at both ends. A zero-length tail, or any
            // service occurrence, is collapsed onto the occurrence's offsets; a preset length is
            // kept.
            if (NewOcc.Tail != null)
            {
              NewOcc.Tail.AltitudeStart = NewOcc.Altitude;
              NewOcc.Tail.AltitudeStop = NewOcc.Altitude;
              if (NewOcc.Tail.ExpandedOffsetStart == NewOcc.Tail.ExpandedOffsetStop || NewOcc.ServiceMode != ServiceOccurrenceMode.None)
              {
                NewOcc.Tail.CollapsedOffsetStart = NewOcc.CollapsedOffset;
                NewOcc.Tail.CollapsedOffsetStop = NewOcc.CollapsedOffset;
                NewOcc.Tail.ExpandedOffsetStart = NewOcc.ExpandedOffset;
                NewOcc.Tail.ExpandedOffsetStop = NewOcc.ExpandedOffset;
              }
              else
              {
                DefVal = false;
              }

              // Non-marker tails get both edges visible. A zero-length one placed outside input
              // gets the right and bottom tail edges as the capture feature, and its new sprite
              // becomes ObjCapture.
              if (NewOcc.GlobalType != GlobalOccurrenceType.Markers)
              {
                NewOcc.Tail.IntervalState = SAMPLE_FIXED;
                if (DefVal && !BoundPlot.BoundSession.Parameters.Inputing)
                {
                  ForceHintPosition = true;
                  CaptureFeature = Feature.TailEdgeRight | Feature.TailEdgeBottom;
                }
              }
              else
              {
                NewOcc.Tail.IntervalState = SAMPLE_UNDEFINED;
              }
            }

            Sprite NewSprite = AddOccurrenceToDepository(NewOcc);

            if (ForceHintPosition)
            {
              ObjCapture = NewSprite;
            }

            ExternalContextMode CallExternalContext = ExternalContextMode.None;

            // A non-marker occurrence without text requests the note context for it after
            // placement.
            if (NewOcc.GlobalType != GlobalOccurrenceType.Markers && NewOcc.Text == null)
            {
              ObjCaptureForEdit = NewSprite;
              CallExternalContext = ExternalContextMode.Note;
            }

            // A new probe becomes the detected probe and the time display is updated.
            if (NewOcc.GlobalType == GlobalOccurrenceType.Probe)
            {
              BoundPlot.DetectedProbeIndex = NewOcc.Index;
              BoundPlot.UpdateTime_(true, false, true, true, BroadcastMode.None, MediaBroadcastMode.None, true);
            }

            // Placing ends the operation mode; when the note context is shown,
            // UpdateActiveOperationMode runs afterwards and may re-arm service placing.
            ActiveOperationMode = ViewOperationEx.None;

            if (NeedRecalculate)
            {
              BoundPlot.PrepareOccurrences();
            }

            // Service occurrences are not rendered here.
            if (NewOcc.ServiceMode == ServiceOccurrenceMode.None)
            {
              BoundPlot.Render(0, 0, true);
            }

            // Mouse handling re-runs so the cursor matches what now lies under it.
            ProcessMouseMove();

            DashboardUpdateMode DashboardModes = DashboardUpdateMode.NONE;

            if (!(BoundPlot.Compound.SessionLink.Parameters.Inputing))
            {
              DashboardModes = DashboardUpdateMode.ALL_10;
            }

            if (DashboardModes != DashboardUpdateMode.NONE)
            {
              BoundPlot.FireComplexUpdate(PlotViewUpdateMode.NONE, DashboardModes, DerivationsUpdateMode.NONE);
            }

            BoundPlot.FireUpdateCommands();
            BoundPlot.FireUpdateSelectors(SelectorScope.OCCURRENCE_TYPES);

            if (CallExternalContext != ExternalContextMode.None)
            {
              if (ObjCaptureForEdit != null)
              {
                BoundPlot.ShowContextMenu(CallExternalContext, (int)Param1, (int)Param2);
                UpdateActiveOperationMode();
                ProcessMouseMove();
              }
            }

            BoundPlot.FireDepositoryStateChanged(DepositoryChangeState.OccurrenceAdded, NewOcc.GlobalType, NewOcc, 0);
          }
          else if (Mask == ViewOperationEx.CATALOG)
          {
            // CATALOG clears the mode, hides the service occurrences and re-arms; unless the
            // service mode is the cursor, the catalog operation itself becomes the active mode.
            // The view is redrawn only if something was hidden.
            ActiveOperationMode = ViewOperationEx.None;
            bool Hinged = BoundPlot.BoundSession.Depository.HideServiceOccurrences();
            UpdateActiveOperationMode();

            if (BoundPlot.BoundSession.Parameters.ServiceOccMode != ServiceOccurrenceMode.Cursor)
            {
              ActiveOperationMode = Operation;
            }

            if (Hinged)
            {
              BoundPlot.Render(0, 0, true);
              ProcessMouseMove();
            }
          }
          else if (Mask == ViewOperationEx.PASTE)
          {
            // PASTE arms placing; the next left click on empty space places the default
            // occurrence.
            ActiveOperationMode = Operation;
            ProcessMouseMove();
          }
          else if (Mask == ViewOperationEx.PASTE_EXTERNAL)
          {
            if (Obj != null)
            {
              // PASTE_EXTERNAL adds the occurrence passed in Obj; other objects are ignored.
              GraphicOccurrence vNewPasteOccurrence = Obj as GraphicOccurrence;

              if (vNewPasteOccurrence != null)
              {
                AddOccurrenceToDepository(vNewPasteOccurrence);
                BoundPlot.FireDepositoryStateChanged(DepositoryChangeState.OccurrenceAdded, vNewPasteOccurrence.GlobalType, vNewPasteOccurrence, 0);
              }
            }
          }
        }
#endregion occurrence_type

        else if ((Operation & ViewOperationEx.EDITMODE) > 0)
        {
          // EDITMODE operations are stored as the active mode.
          ActiveOperationMode = Operation;
        }
        else if ((Operation & ViewOperationEx.CONTEXTMENU) > 0)
        {
          // Shows the context menu at (Param1, Param2); callers set ObjCaptureForEdit before
          // requesting it.
          BoundPlot.ShowContextMenu(ExternalContextMode.None, (int)Param1, (int)Param2);
        }
      }
#endregion LocOccurrence

      else
      {
        // Without a group flag the operation steps out of the current state, one level per call. A
        // running scroll is stopped first, for an empty operation outside input.
        if (BoundPlot.ScrollDirection != 0)
        {
          if (Operation == ViewOperationEx.None)
          {
            if (!(BoundPlot.BoundSession.Parameters.Inputing))
            {
              PerformViewOperation(ViewOperationEx.PANE_EXT, 0, 0, null, true);
              return;
            }
          }
        }

        // Next an active mode is left; leaving paste or catalog also returns the service mode to
        // the cursor and hides the service occurrences.
        if (ActiveOperationMode != ViewOperationEx.None)
        {
          if ((ActiveOperationMode & ViewOperationEx.LocOccurrence) > 0 && (ActiveOperationMode & ViewOperationEx.occurrence_type) > 0)
          {
            ViewOperationEx ActiveType = ActiveOperationMode & ViewOperationEx.occurrence_type;

            if (ActiveType == ViewOperationEx.PASTE || ActiveType == ViewOperationEx.CATALOG)
            {
              if (BoundPlot.BoundSession.Parameters.ServiceOccMode != ServiceOccurrenceMode.Cursor)
              {
                BoundPlot.BoundSession.Parameters.ServiceOccMode = ServiceOccurrenceMode.Cursor;
                BoundPlot.BoundSession.Depository.HideServiceOccurrences();
              }
            }
          }

          ActiveOperationMode = ViewOperationEx.None;
          UpdateActiveOperationMode();
          BoundPlot.Render(0, 0, true);
          ProcessMouseMove();

          BoundPlot.FireUpdateCommands();
          return;
        }

        // Unless TurnToZones is set: a zoomed or active lead is released, since TRACE_SCHOTS
        // without COMBO_STUBFIRE clears it; else visible markers are hidden; else the last lead,
        // or 0 when out of range, is selected again, because COMBO_STUBFIRE without a direction
        // takes Param1 as the position.
        if ((Operation & ViewOperationEx.TurnToZones) == 0)
        {
          if (ActiveLeadZoomed)
          {
            PerformViewOperation(ViewOperationEx.TRACE_SCHOTS | ViewOperationEx.SequencePopUp, 0, 0, null, true);
          }
          else if (ActiveLeadPositionIndex != -1)
          {
            PerformViewOperation(ViewOperationEx.TRACE_SCHOTS | ViewOperationEx.SequencePopUp, 0, 0, null, true);
          }
          else
          {
            bool AuxiliariesReseted = false;
            if (BoundPlot.BoundSession.Depository.MarkersOccurrence != null)
            {
              OccurrenceTail Tail = BoundPlot.BoundSession.Depository.MarkersOccurrence.Tail;
              if ((Tail.IntervalState & SAMPLE_LEFT_VISIBLE) > 0 || (Tail.IntervalState & SAMPLE_RIGHT_VISIBLE) > 0)
              {
                AuxiliariesReseted = true;
                Tail.IntervalState &= ~SAMPLE_LEFT_VISIBLE;
                Tail.IntervalState &= ~SAMPLE_RIGHT_VISIBLE;
                Tail.IntervalState &= ~SAMPLE_LEFT;
                Tail.IntervalState &= ~SAMPLE_RIGHT;
                BoundPlot.FireComplexUpdate(PlotViewUpdateMode.PIXEL_MATRIX_LINK, DashboardUpdateMode.NONE, DerivationsUpdateMode.NONE);
                BoundPlot.FireUpdateCommands();
                BoundPlot.FireUpdateInfoPanels(InfoPanelType.ALL, false, false);
                BoundPlot.FireDepositoryStateChanged(DepositoryChangeState.OccurrenceChangedTailState, GlobalOccurrenceType.Markers, BoundPlot.BoundSession.Depository.MarkersOccurrence, 0);
              }
            }

            if (!AuxiliariesReseted)
            {
              int ProbeCnt = LastActiveLeadPositionIndex;

              if (LastActiveLeadPositionIndex < 0 || LastActiveLeadPositionIndex >= BoundPlot.BoundSession.Parameters.PositionedChannelCount)
              {
                ProbeCnt = 0;
              }

              if (BoundPlot.BoundSession.Parameters.PositionedChannelCount > 0)
              {
                PerformViewOperation(ViewOperationEx.TRACE_SCHOTS | ViewOperationEx.COMBO_STUBFIRE | ViewOperationEx.SequencePopUp, ProbeCnt);
              }
            }
          }
        }

      }
    }
  }
}
