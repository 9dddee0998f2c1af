/*
 * Builds the per-frame draw lists of occurrence sprites and forwards mouse and paint input to the
 * operation manager and the renderer. It also raises the control's notification events and starts,
 * steers and stops the background scroll worker. PrepareOccurrences walks the renderer's sprite
 * list, places each sprite horizontally, frees or re-renders its bitmap, and sorts it into the
 * back, fore and tail lists, moving OccurrenceBackgroundExtentBackX and the detected probe index
 * on the way. SwitchScrollDirection owns ScrollProcess together with the EventBreak and
 * EventStopped handles, guarded by the SwitchingDirection flag. The overlay marker properties keep
 * their values in the session parameters, and ValidateOverlayMarker clamps them to the view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Drawing.Text;

using System.Windows.Forms;
using Ralvidor.Win32API;
using Elegant.Ui;

using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.Render;
using Ralvidor.Essentials;

using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using DispStyle = Ralvidor.CommonData.OccurrenceDisplayStyle;

namespace Ralvidor.GARLARAView
{
	#region SubWindow
	public partial class PlotView : UserControl
	{
		#region Variables
		/// <summary>
		/// Each event below is raised through a matching Fire or On method further down, which
		/// first checks that a handler is attached.
		/// </summary>
		public event EventHandler EventUpdateCommands;
		public event ParametricEventHandler EventPopulateSelectors;
		public event ParametricEventHandler EventUpdateSelectors;
		public event ChannelOperationEventHandler EventChannelOperation;
		public event InfoPanelUpdateEventHandler EventInfoPanelUpdate;
		public event ComplexUpdateEventHandler EventComplexUpdate;
		public event EventHandler EventReloadData;
		public event ParametricEventHandler EventCreateUndo;
		public event ICAOperationEventHandler EventICAOperation;
		public event ExternalContextEventHandler EventExternalContext;
		public event OccurrenceOperationEventHandler EventOccurrenceRemove;
		public event DeposistoryStateChangedEventHandler EventDepositoryStateChanged;
		public event ParametricEventHandler EventUpdateMeasureOccurrence;
		public event ParametricEventHandler EventTranslateData;
		public event EventHandler EventScrollTerminated;

        #endregion
        /// <summary>
        /// Rebuilds ForeDrawList, BackDrawList and TailDrawList from Renderer.SpriteList for the
        /// current view. The lists are cleared and ObjMarkers is reset before the
        /// CanDrawOccurrences check, so a frame that cannot draw occurrences still gets empty
        /// lists. A sprite is added to each list at most once, so the sprite count is an upper
        /// bound and is used as the capacity.
        /// </summary>
        public void PrepareOccurrences()
        {
            ForeDrawList.Clear();
            ForeDrawList.Capacity = Renderer.SpriteList.Count;
            BackDrawList.Clear();
            BackDrawList.Capacity = Renderer.SpriteList.Count;
            TailDrawList.Clear();
            TailDrawList.Capacity = Renderer.SpriteList.Count;
            ObjMarkers = null;

            string openReviewItemId = Compound.SessionLink.ReviewID;
            bool reviewTally = Compound.SessionLink.ID == openReviewItemId;

            if (!CanDrawOccurrences())
            {
                return;
            }
            // probeIndex and probeMaxCollapsedOffset track the listable occurrence with the
            // largest ExpandedOffset whose offset lies before viewX + 10. A value of -1 in both
            // means none has been found yet.
            int probeIndex = -1;

            long probeMaxCollapsedOffset = -1L;
            // The edges are passed by reference to SetOccurrenceDrawEdges, which can change them.
            // The cluster loop further down still tests against the unchanged FirstBackX and
            // LastBackX.
            int firstBX = FirstBackX, lastBX = LastBackX;
            SetOccurrenceDrawEdges(ref firstBX, ref lastBX);
            int top = GetFillTop(), bottom = GetFillBottom();
            // In telescope mode 1 the fill zone reaches down to the bottom of BackArea instead of
            // stopping at GetFillBottom.
            if (TelescopeValid && Compound.SessionLink.Parameters.TelescopeMode == 1)
            {
                bottom = Renderer.BackArea.Top + Renderer.BackArea.Height;
            }
            // Bitmaps are kept for sprites whose left edge lies within this margin outside the
            // draw edges. The margin is the full BackArea width in input mode and half of it
            // otherwise, and it never falls below SleepStagesColorsMax. For example, a width of
            // 1200 outside input mode gives 600, so with edges 0 and 1200 a sprite keeps its
            // bitmap between -600 and 1800.
            int locationMargin = Renderer.BackArea.Width;
            if (!Compound.SessionLink.Parameters.Inputing)
            {
                locationMargin = Renderer.BackArea.Width / 2;
            }
            if (locationMargin < SleepStagesColorsMax)
            {
                locationMargin = SleepStagesColorsMax;
            }

            bool tailDesisted = false;
            int Index;
            // Turns the pixel position view_X into sample offset units by dividing by TimeStretch,
            // which the cluster code multiplies back to get pixels. For example, view_X 5000 with
            // TimeStretch 2.5 gives 2000.
            int viewX = Ralvidor.CommonData.CommonProc.FloorDown((int)view_X / Compound.PrimaryDataView.ScaleRace.TimeStretch);
            // Sprites below FirstUserObjectIndex are never considered here.
            for (Index = Renderer.FirstUserObjectIndex; Index < Renderer.SpriteList.Count; Index++)
            {
                Sprite Obj = (Sprite)Renderer.SpriteList[Index];
                // Only occurrence-backed sprites that are not free-form and whose status is Ok or
                // Ghost continue past these two checks.
                if (Obj.Occurrence_Link == null || ((Occurrence)Obj.Occurrence_Link).GlobalType == GlobalOccurrenceType.FreeForm)
                    continue;
                if (((Occurrence)Obj.Occurrence_Link).Status != OccurrenceStatus.Ok && ((Occurrence)Obj.Occurrence_Link).Status != OccurrenceStatus.Ghost)
                    continue;
                // captionDrawn starts true and is cleared for uncaptioned occurrences, for ghosts
                // other than spike probes, for clustered tails, and for bitmaps outside the render
                // range. Only sprites with a caption can enter the back or fore list. Captioned
                // analysis occurrences are forced to layer 1, which routes them to BackDrawList.
                bool captionDrawn = true;
                bool isItTail = false;
                if (!((Occurrence)Obj.Occurrence_Link).Captioned)
                {
                    captionDrawn = false;
                }
                else if (((Occurrence)Obj.Occurrence_Link).GlobalType == GlobalOccurrenceType.Analysis)
                {
                    Obj.Occurrence_Link.Layer = 1;
                }

                if (((Occurrence)Obj.Occurrence_Link).Status == OccurrenceStatus.Ghost && ((Occurrence)Obj.Occurrence_Link).GlobalType != GlobalOccurrenceType.SpikeProbe)
                    captionDrawn = false;

                // For a clustered tail, InternalStartIndex and InternalStopIndex are reset to -1
                // so the cluster loop rebuilds the visible cluster range from scratch. When
                // several marker occurrences have tails, ObjMarkers ends up holding the last one.
                // A total-artifact occurrence with a tail is skipped for this frame.
                if (((Occurrence)Obj.Occurrence_Link).Tail != null)
                {
                    isItTail = true;
                    if (((Occurrence)Obj.Occurrence_Link).Tail.Clustered)
                    {
                        Obj.InternalStartIndex = -1;
                        Obj.InternalStopIndex = -1;
                    }
                    if (((Occurrence)Obj.Occurrence_Link).GlobalType == GlobalOccurrenceType.Markers)
                    {
                        ObjMarkers = Obj;
                    }
                    if (((Occurrence)Obj.Occurrence_Link).GlobalType == GlobalOccurrenceType.TotalArtifact)
                    {
                        continue;
                    }
                }

                if (tailDesisted && ((Occurrence)Obj.Occurrence_Link).ServiceMode == Compound.SessionLink.Parameters.ServiceOccMode)
                    tailDesisted = false;

                // Outside input mode the collapsed offset is used, and a sprite is skipped when
                // its ExpandedOffset is -10000 or its offset passes TotalCollapsedSampleCountMax.
                // In input mode ExpandedInputOffset is used with no range check. A negative offset
                // leaves the sprite unplaced and out of every list.
                long Offset = 0;
                if (!Compound.SessionLink.Parameters.Inputing)
                {
                    Offset = ((Occurrence)Obj.Occurrence_Link).CollapsedOffset;
                    if (((Occurrence)Obj.Occurrence_Link).ExpandedOffset == -10000L)
                        continue;
                    if (Offset > Compound.SessionLink.Parameters.TotalCollapsedSampleCountMax)
                        continue;
                }
                else
                {
                    Offset = ((Occurrence)Obj.Occurrence_Link).ExpandedInputOffset;
                }

				int y;

                if (Offset >= 0)
                {
                    // Keeps the listable occurrence with the greatest ExpandedOffset among those
                    // starting before viewX + 10. Its Index becomes DetectedProbeIndex at the end,
                    // but only outside input mode.
                    if (((Occurrence)Obj.Occurrence_Link).Listable
                        && Offset < viewX + 10
                        && ((Occurrence)Obj.Occurrence_Link).ExpandedOffset > probeMaxCollapsedOffset
                        )
                    {
                        probeIndex = ((Occurrence)Obj.Occurrence_Link).Index;
                        probeMaxCollapsedOffset = ((Occurrence)Obj.Occurrence_Link).ExpandedOffset;
                    }

                    // objLeft is read from the resource right after OperationMan.UpdateObjectLeft
                    // has been given the offset.
                    OperationMan.UpdateObjectLeft(Obj, Offset);

                    int objLeft = Obj.Resource.Left;
                    // A deployed bitmap whose left edge lies outside the margin band is released.
                    // The sprite itself still goes through the checks below.
                    if (Obj.Resource.Deployed)
                    {
                        if (objLeft < firstBX - locationMargin || objLeft > lastBX + locationMargin)
                        {
                            Renderer.ObliterateGraphicResource(Obj.Resource);
                        }
                    }

                    // Sprites that start left of firstBX still pass this test, because their tail
                    // or caption can reach into view. In input mode, undefined-service-mode
                    // occurrences pass even when they start right of lastBX.
                    if (objLeft <= lastBX
                        || !tailDesisted
                            && ((Occurrence)Obj.Occurrence_Link).ServiceMode == ServiceOccurrenceMode.Undefined
                            && Compound.SessionLink.Parameters.Inputing
                        )
                    {
                        int edgeX;
                        // Bit 1 of IntervalState marks a headed tail and bit 2 a tailed one. A
                        // collapsible, collapsed tail always counts as hands-free. If none of the
                        // four flags is set, the sprite is handled as a plain occurrence. For
                        // example, a state of 0 on a non-collapsible occurrence is not treated as
                        // a tail, while a state of 2 is.
                        if (isItTail)
                        {
                            bool tailHeaded = ((((Occurrence)Obj.Occurrence_Link).Tail.IntervalState & 1) > 0);
                            bool tailTailed = ((((Occurrence)Obj.Occurrence_Link).Tail.IntervalState & 2) > 0);
                            bool tailHandsFree = false;
                            bool tailFeetFree = false;
                            if (((Occurrence)Obj.Occurrence_Link).Collapsible)
                            {
                                if (!((Occurrence)Obj.Occurrence_Link).Tail.IsCollapsed())
                                {
                                    tailHandsFree = tailHeaded;
                                    tailFeetFree = tailTailed;
                                }
                                else
                                {
                                    tailHandsFree = true;
                                }
                            }
                            if (!tailHeaded && !tailTailed && !tailHandsFree && !tailFeetFree)
                            {
                                isItTail = false;
                            }
                        }

                        // In input mode only hypnogram clusters are laid out. Any other clustered
                        // tail drops the whole sprite for this frame.
                        if (isItTail && ((Occurrence)Obj.Occurrence_Link).Tail.Clustered)
                        {
                            if (Compound.SessionLink.Parameters.Inputing && ((Occurrence)Obj.Occurrence_Link).GlobalType != GlobalOccurrenceType.Hypnogram)
                            {
                                continue;
                            }
                            int tN, tIndex;
                            long TByX;
                            tN = ((Occurrence)Obj.Occurrence_Link).Tail.Clusters.Items.Count;
                            // TByX is the left draw edge in offset units. For example, firstBX 0,
                            // PageX 3000 and TimeStretch 1.5 give 2000.
                            TByX = (long)((firstBX + ((int)PageX.Value)) / Compound.PrimaryDataView.ScaleRace.TimeStretch);
                            tIndex = -1;
                            //Current
                            if (!Compound.SessionLink.Parameters.Inputing)
                            {
                                tIndex = ((Occurrence)Obj.Occurrence_Link).Tail.Clusters.GetItemIndexForCollapsedOffset(TByX);
                                if (tIndex == -1)
                                    tIndex = 0;
                            }
                            else
                            {
                                for (int Index1 = ((Occurrence)Obj.Occurrence_Link).Tail.Clusters.Items.Count - 1; Index1 >= 0; Index1--)
                                {
                                    if (((Occurrence)Obj.Occurrence_Link).Tail.Clusters.Items[Index1].ExpandedOffsetStop < Compound.SessionLink.Parameters.LockedTotalExpandedSampleCountMax)
                                        break;
                                    tIndex = Index1;
                                    if (((Occurrence)Obj.Occurrence_Link).Tail.Clusters.Items[Index1].ExpandedInputOffsetStart <= TByX)
                                        break;
                                }
                            }

                            // tIndex stays -1 when the input-mode walk takes no cluster, and then
                            // no cluster is visited.
                            if (tIndex >= 0 && tIndex < ((Occurrence)Obj.Occurrence_Link).Tail.Clusters.Items.Count)
                            {
                                // Each cluster's start is turned into a pixel x, held in y, as
                                // offset times TimeStretch minus PageX. For example, a start of
                                // 1600 with TimeStretch 2 and PageX 3000 gives 200. Breaking at
                                // the first start beyond LastBackX treats later clusters as lying
                                // further right. A cluster whose stop lands left of FirstBackX is
                                // skipped, except when its stop is long.MaxValue. Hidden clusters
                                // are skipped outside input mode.
                                for (int ItemIndex = tIndex; ItemIndex < tN; ItemIndex++)
                                {
                                    TailCluster ExternalItem = (TailCluster)((Occurrence)Obj.Occurrence_Link).Tail.Clusters.Items[ItemIndex];

                                    if (!Compound.SessionLink.Parameters.Inputing)
                                    {
                                        if (ExternalItem.CollapsedState == TickIntervalSimpleState.Hidden)
                                        {
                                            continue;
                                        }

                                        y = (int)Ralvidor.CommonData.CommonProc.FloorDown((double)ExternalItem.CollapsedOffsetStart * Compound.PrimaryDataView.ScaleRace.TimeStretch) - (int)PageX.Value;

                                        if (y > LastBackX)
                                            break;
                                        if (ExternalItem.ExpandedOffsetStop != long.MaxValue)
                                        {
                                            if (Ralvidor.CommonData.CommonProc.FloorDown((double)ExternalItem.CollapsedOffsetStop * Compound.PrimaryDataView.ScaleRace.TimeStretch) - (int)PageX.Value < FirstBackX)
                                                continue;
                                        }
                                    }
                                    else
                                    {
                                        y = (int)Ralvidor.CommonData.CommonProc.FloorDown((double)ExternalItem.ExpandedInputOffsetStart * Compound.PrimaryDataView.ScaleRace.TimeStretch) - (int)PageX.Value;

                                        if (y > LastBackX)
                                            break;
                                        if (ExternalItem.ExpandedInputOffsetStop != long.MaxValue)
                                        {
                                            if (Ralvidor.CommonData.CommonProc.FloorDown((double)ExternalItem.ExpandedInputOffsetStop * Compound.PrimaryDataView.ScaleRace.TimeStretch) - (int)PageX.Value < FirstBackX)
                                                continue;
                                        }
                                    }

                                    // Widens the sprite's cluster range to cover every visible
                                    // cluster index. After the reset above, the first visible
                                    // cluster sets both ends.
                                    if (Obj.InternalStartIndex == -1)
                                    {
                                        Obj.InternalStartIndex = ItemIndex;
                                        Obj.InternalStopIndex = ItemIndex;
                                    }
                                    else
                                    {
                                        if (ItemIndex < Obj.InternalStartIndex)
                                            Obj.InternalStartIndex = ItemIndex;
                                        if (ItemIndex > Obj.InternalStopIndex)
                                            Obj.InternalStopIndex = ItemIndex;
                                    }

                                    // For sleep stages, tailMarginStart is the width of the
                                    // stage's service graphic, or 0 when there is no entry or no
                                    // graphic. Drawing forward, the extent moves right to y +
                                    // margin + 1 unless it already reaches that far. For example,
                                    // y 300 with width 40 gives 341, which an extent of 350 keeps
                                    // and an extent of 320 takes. Drawing backward, the extent
                                    // moves left to y. Each continue only leaves the extent alone,
                                    // because the cluster range is already updated.
                                    if (((Occurrence)Obj.Occurrence_Link).GlobalType == GlobalOccurrenceType.SleepStage)
                                    {
                                        int tailMarginStart = 0;
                                        SleepStageEntry sleepStage = GetSleepStageEntry(ExternalItem.ID);
                                        if (sleepStage != null)
                                        {
                                            GraphicResource gr = Renderer.GetServiceGraphicResource(sleepStage.SpriteIndex);
                                            if (gr != null)
                                            {
                                                tailMarginStart = gr.Width;
                                            }
                                        }
                                        if (DrawDirection >= 0)
                                        {
                                            int compWith = y + tailMarginStart + 1;
                                            if (OccurrenceBackgroundExtentBackX != null && compWith <= (int)OccurrenceBackgroundExtentBackX)
                                            {
                                                continue;
                                            }
                                            OccurrenceBackgroundExtentBackX = compWith;
                                        }
                                        else
                                        {
                                            if (y + tailMarginStart + 1 > FirstBackX)
                                            {
                                                if (OccurrenceBackgroundExtentBackX != null && y >= (int)OccurrenceBackgroundExtentBackX)
                                                {
                                                    continue;
                                                }
                                                OccurrenceBackgroundExtentBackX = y;
                                            }
                                        }
                                    }
                                }
                            }
                            // A clustered tail never draws its own caption; it is drawn through
                            // the tail list instead.
                            captionDrawn = false;
                        }
                        // edgeX becomes the right edge of the caption by adding the resource width
                        // when a caption is drawn. Otherwise it stays at objLeft.
                        edgeX = objLeft;
                        if (captionDrawn)
                        {
                            // In software rendering, a bitmap is made only when none is deployed
                            // or the occurrence is out of date. With InputScrollMode 0 in input
                            // mode, this happens only right of firstBX. Otherwise it happens
                            // within 200 pixels of either edge. If the range test fails, the
                            // caption is dropped for this frame. Setting UpToDate lets later
                            // frames reuse the bitmap.
                            if (!Renderer.IsAccelerated())
                            {
                                bool platformRendered = false;
                                if (Compound.SessionLink.Parameters.Inputing && PlotPar.InputScrollMode == 0)
                                {
                                    if (!Obj.Resource.Deployed || !((Occurrence)Obj.Occurrence_Link).UpToDate)
                                    {
                                        if (objLeft > firstBX)
                                        {
                                            platformRendered = true;
                                            ((Occurrence)Obj.Occurrence_Link).UpToDate = true;
                                        }
                                        else
                                        {
                                            captionDrawn = false;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!Obj.Resource.Deployed || !((Occurrence)Obj.Occurrence_Link).UpToDate)
                                    {
                                        if (objLeft > firstBX - 200 && objLeft < lastBX + 200)
                                        {
                                            platformRendered = true;
                                            ((Occurrence)Obj.Occurrence_Link).UpToDate = true;
                                        }
                                        else
                                        {
                                            captionDrawn = false;
                                        }
                                    }
                                }
                                // Outside input mode, EMG and EOG occurrences in the session's
                                // current service mode raise a measure update with mode 1 and
                                // refresh their title each time they reach this point. This
                                // happens before the size is measured below.
                                if (!Compound.SessionLink.Parameters.Inputing && BoundSession.Parameters.ServiceOccMode == ((Occurrence)Obj.Occurrence_Link).ServiceMode)
                                {
                                    if (((Occurrence)Obj.Occurrence_Link).ServiceMode == ServiceOccurrenceMode.EMG || ((Occurrence)Obj.Occurrence_Link).ServiceMode == ServiceOccurrenceMode.EOG)
                                    {
                                        FireUpdateMeasureOccurrence(1);
                                        Obj.Occurrence_Link.UpdateDisplayedTitle(true, false);
                                    }
                                }
                                // The old bitmap is released and the caption is measured with
                                // GraphicsOverride. The size is capped at 1000 by 1000. Vertical
                                // lines gain seven symbol widths, and notes gain five more. For
                                // example, a width of 120 with SymbolWidth 6 becomes 162, or 192
                                // for notes. Bitmap sides are rounded up to whole pixels.
                                if (platformRendered)
                                {
                                    StampFontDescription stFont = Renderer.Stamp[0];
                                    Renderer.ObliterateGraphicResource(Obj.Resource);
                                    SizeF Size = GetOccurrenceSize(Renderer.GraphicsOverride, Obj);
                                    Obj.Resource.PrimaryTextWidth = (int)Size.Width;
                                    Obj.Resource.SecondaryTextWidth = 0;
                                    SizeF size = new SizeF(Size.Width, Size.Height);
                                    if (size.Width > 1000f)
                                        size.Width = 1000f;
                                    if (size.Height > 1000f)
                                        size.Height = 1000f;
                                    if (Obj.Occurrence_Link.DispStyle == DispStyle.VerticalLine)
                                    {
                                        size.Width += stFont.SymbolWidth * 7;
                                        if (((Occurrence)Obj.Occurrence_Link).GlobalType == GlobalOccurrenceType.Notes)
                                        {
                                            size.Width += stFont.SymbolWidth * 5;
                                        }
                                    }
                                    Bitmap imTruckForeColor = new Bitmap(Ralvidor.CommonData.CommonProc.CeilUp(size.Width), Ralvidor.CommonData.CommonProc.CeilUp(size.Height));
                                    Graphics imTruckGraphics = Graphics.FromImage(imTruckForeColor);
                                    RenderOccurrence(imTruckGraphics, new Rectangle(0, 0, imTruckForeColor.Width, imTruckForeColor.Height), Obj);
                                    imTruckGraphics.Dispose();
                                    // Every style except a horizontal label is rotated 270
                                    // degrees, which swaps the bitmap's width and height before it
                                    // goes to the renderer.
                                    if (Obj.Occurrence_Link.DispStyle != DispStyle.HorizontalLabel)
                                    {
                                        imTruckForeColor.RotateFlip(RotateFlipType.Rotate270FlipNone);
                                    }
                                    Renderer.DeployGraphicResource(Obj.Resource, imTruckForeColor);
                                    imTruckForeColor.Dispose();
                                    imTruckForeColor = null;
                                }
                            }
                            else
                            {
                                // With acceleration only the resource size is set, and width and
                                // height are swapped for rotated styles to match the software
                                // rotation. A vertical line is made as tall as the view area
                                // without the footer and the seconds strip.
                                SizeF Size = GetOccurrenceSize(Renderer.GraphicsOverride, Obj);

                                if (Obj.Occurrence_Link.DispStyle != DispStyle.HorizontalLabel)
                                {
                                    float workWidth = Size.Width;
                                    Size.Width = Size.Height;
                                    Size.Height = workWidth;
                                }
                                if (Obj.Occurrence_Link.DispStyle == DispStyle.VerticalLine)
                                {
                                    Size.Height = (Renderer.ViewArea.Height - BackAreaFooterHeight - BackAreaSecondsHeight);
                                }
                                Obj.Resource.Width = Ralvidor.CommonData.CommonProc.CeilUp(Size.Width);
                                Obj.Resource.Height = Ralvidor.CommonData.CommonProc.CeilUp(Size.Height);
                            }
                            edgeX += Obj.Resource.Width;
                        }
                        // A sprite whose type is hidden, or for which UpdateObjectYZone returns
                        // false with the fill top and bottom, goes into no list this frame. Of the
                        // captioned sprites reaching firstBX, layer 1 goes to the back list, and
                        // collapsible ones also go to the fore list. All others go to the fore
                        // list only.
                        if (BoundSession.Possibilities.IsOccurenceTypeVisible(((Occurrence)Obj.Occurrence_Link).GlobalType) && OperationMan.UpdateObjectYZone(Obj, top, bottom))
                        {
                            if (captionDrawn && edgeX >= firstBX)
                            {
                                if (Obj.Occurrence_Link.Layer == 1)
                                {
                                    BackDrawList.Add(Obj);
                                    if (((Occurrence)Obj.Occurrence_Link).Collapsible)
                                        ForeDrawList.Add(Obj);
                                    // Drawing forward, the extent is pushed to eight pixels past
                                    // the caption's right edge. For example, edgeX 410 over an
                                    // extent of 400 gives 418. Drawing backward, it is pulled to
                                    // eight pixels left of objLeft.
                                    if (DrawDirection >= 0)
                                    {
                                        if (OccurrenceBackgroundExtentBackX == null || edgeX > (int)OccurrenceBackgroundExtentBackX)
                                        {
                                            OccurrenceBackgroundExtentBackX = edgeX + 1 + 7;
                                        }
                                    }
                                    else
                                    {
                                        if (OccurrenceBackgroundExtentBackX == null || objLeft < (int)OccurrenceBackgroundExtentBackX)
                                        {
                                            OccurrenceBackgroundExtentBackX = objLeft - 1 - 7;
                                        }
                                    }
                                }
                                else
                                {
                                    ForeDrawList.Add(Obj);
                                }
                            }

                            // A tail needs no caption to be listed. Outside input mode every
                            // remaining tail is listed, and in input mode only hypnogram tails
                            // are.
                            if (isItTail)
                            {
                                bool isTailSeeable = false;
                                if (!Compound.SessionLink.Parameters.Inputing)
                                {
                                    isTailSeeable = true;
                                }
                                else
                                {
                                    if (((Occurrence)Obj.Occurrence_Link).GlobalType == GlobalOccurrenceType.Hypnogram)
                                    {
                                        isTailSeeable = true;
                                    }
                                }
                                if (isTailSeeable)
                                {
                                    TailDrawList.Add(Obj);
                                }
                            }
                        }
                    }
                }
            }
            // In input mode DetectedProbeIndex keeps its previous value.
            if (!Compound.SessionLink.Parameters.Inputing)
            {
                DetectedProbeIndex = probeIndex;
            }
        }
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A move is compared with the press's place: Mono can deliver the moves queued behind a
			// press ahead of it, and a quick drag's last move would otherwise count as unmoved.
			OldMouseLocation = e.Location;
			// e.Clicks is passed through unchanged, so a double press reaches the manager with a
			// count of 2.
			OperationMan.ProcessMouseDown(e.X, e.Y, e.Button, e.Clicks);
		}

		/// <summary>
		/// A move reported at the last recorded location is dropped. The location is updated only
		/// after the move has been forwarded.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (e.Location != OldMouseLocation)
			{
				OperationMan.ProcessMouseMove(e.X, e.Y, true);
				OldMouseLocation = e.Location;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			OperationMan.ProcessMouseUp();
		}

		/// <summary>
		/// Resetting to Point.Empty makes sure the first move after the pointer comes back is
		/// forwarded, unless it lands exactly at (0, 0).
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			OldMouseLocation = Point.Empty;
		}

		/// <summary>
		/// The paint arguments are not used; Present(false) redraws from the renderer's own state.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Present(false);
		}

		/// <summary>
		/// Left empty so the base class does not erase the background before Present draws.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}
        internal void FireUpdateCommands()
        {
            if (EventUpdateCommands != null)
                EventUpdateCommands(this, new EventArgs());
        }
        /// <summary>
        /// The scope enum travels as the long parameter of ParametricEventArgs. FireUpdateSelectors
        /// below does the same.
        /// </summary>
        internal void FirePopulateSelectors(SelectorScope Scope)
        {
            if (EventPopulateSelectors != null)
                EventPopulateSelectors(this, new ParametricEventArgs((long)Scope));
        }
        internal void FireUpdateSelectors(SelectorScope Scope)
        {
            if (EventUpdateSelectors != null)
                EventUpdateSelectors(this, new ParametricEventArgs((long)Scope));
        }
        internal void FireChannelOperation(string sessionID, bool ZoomChanged)
        {
            if (EventChannelOperation != null)
                EventChannelOperation(this, new ChannelOperationEventArgs(sessionID, ZoomChanged));
        }
        /// <summary>
        /// sessionId stays null when there is no Compound or no SessionLink, so handlers must
        /// accept a null session ID.
        /// </summary>
        public void FireUpdateInfoPanels(InfoPanelType PanelType, bool UpdatePanelStatesEnabled = false, bool Forced = false)
        {
            if (EventInfoPanelUpdate != null)
            {
                string sessionId = null;
                if (Compound != null && Compound.SessionLink != null)
                {
                    sessionId = Compound.SessionLink.ID;
                }
                EventInfoPanelUpdate(this, new InfoPanelUpdateEventArgs(sessionId, PanelType, UpdatePanelStatesEnabled, Forced));
            }
        }
        public void FireComplexUpdate(PlotViewUpdateMode plotviewupdatemode, DashboardUpdateMode dashupdatemode, DerivationsUpdateMode dersupdatemode)
        {
            if (EventComplexUpdate != null)
                EventComplexUpdate(this, new ComplexUpdateEventArgs(plotviewupdatemode, dashupdatemode, dersupdatemode));
        }
        public void FireReloadData()
        {
            if (EventReloadData != null)
                EventReloadData(this, new EventArgs());
        }
        /// <summary>
        /// Mode defaults to 0 and is passed on as the event's long parameter.
        /// </summary>
        public void FireCreateUndo(int Mode = 0)
        {
            if (EventCreateUndo != null)
                EventCreateUndo(this, new ParametricEventArgs((long)Mode));
        }
        public void FireICAOperation(ICAOperation Operation, int ComponentIndex)
        {
            if (EventICAOperation != null)
                EventICAOperation(this, new ICAOperationEventArgs(Operation, ComponentIndex));
        }
        internal void FireExternalContextMenu(ExternalContextMode Mode, int OccIndex, int ChannelEnumID, long CollapsedOffset, int X, int Y)
        {
            if (EventExternalContext != null)
                EventExternalContext(this, new ExternalContextEventArgs(Mode, OccIndex, ChannelEnumID, CollapsedOffset, X, Y));
        }
        /// <summary>
        /// occurrence must not be null, because its Index is read before the handler check.
        /// </summary>
        internal void FireOccurrenceRemove(Occurrence occurrence)
        {
            int occIndex = occurrence.Index;
            if (EventOccurrenceRemove != null)
                EventOccurrenceRemove(this, new OccurrenceOperationEventArgs(OccurrenceOperationCode.Remove, occIndex));
        }
        /// <summary>
        /// A change of state OccurrenceChangedClusters is never forwarded to handlers.
        /// </summary>
        public void FireDepositoryStateChanged(DepositoryChangeState state, GlobalOccurrenceType globalType, Occurrence targetOccurrence, int Tag = 0)
        {
            if (state != DepositoryChangeState.OccurrenceChangedClusters)
            {
                if (EventDepositoryStateChanged != null)
                {
                    EventDepositoryStateChanged(this, new DeposistoryStateChangedEventArgs(state, globalType, targetOccurrence, Tag));
                }
            }
        }

        internal void FireUpdateMeasureOccurrence(int Mode)
        {
            if (EventUpdateMeasureOccurrence != null)
                EventUpdateMeasureOccurrence(this, new ParametricEventArgs((long)Mode));
        }
        /// <summary>
        /// Only stores the mode decoded from the event parameter and sets the request flag; nothing
        /// is redrawn here.
        /// </summary>
        public void OnBatteryLevelChange(object sender, ParametricEventArgs e)
        {
            PowerMode = (PowerSupplyMode)(uint)e.Param;
            PowerModeUpdateRequested = true;
        }
        /// <summary>
        /// Passes the operation and its parameters on to the operation manager unchanged.
        /// </summary>
        public void OnPerformViewOperation(object sender, ViewOperationEventArgs e)
        {
            OperationMan.PerformViewOperation(e.Parameters.Operation, e.Parameters.Param1, e.Parameters.Param, e.Parameters.Obj, e.Parameters.UpdatesEnabled);
        }
        /// <summary>
        /// A terminate request from the scroll worker becomes a TerminateScroll view operation with
        /// zero parameters, no object and updates disabled.
        /// </summary>
        public void OnScrollTerminateRequest(object sender, EventArgs e)
        {
            OperationMan.PerformViewOperation(ViewOperationEx.TerminateScroll, 0, 0, null, false);
        }
        /// <summary>
        /// Forwards the worker's own sender and arguments, not this control.
        /// </summary>
        public void OnScrollTerminated(object sender, EventArgs e)
        {
            if (EventScrollTerminated != null)
            {
                EventScrollTerminated(sender, e);
            }
        }

        public void FireTranslateData(int Count)
        {
            if (EventTranslateData != null)
                EventTranslateData(this, new ParametricEventArgs((long)Count));
        }


        #region Scroll
        /// <summary>
        /// Scrolling needs every one of these: overflowing content, visible data with emitter
        /// channels, an enabled and active control, and no input mode.
        /// </summary>
        public bool IsScrollPossible()
        {
            bool dataPresent = Compound.SessionLink.Parameters.IsVisibleDataPresent && Compound.SessionLink.Parameters.IsEmitterChannelsPresent;
            if (!Overflowing || Compound.SessionLink.Parameters.Inputing || !Enabled || !dataPresent || !Active)
                return false;
            return true;
        }
        /// <summary>
        /// A direction of 0 stops the worker. A non-zero direction starts a worker or redirects the
        /// running one. Outside input mode, a call made while another is switching yields its time
        /// slice and returns without doing anything. In input mode that guard is not applied.
        /// </summary>
        internal void SwitchScrollDirection(int DesiredDirection, bool ScrollTargetEnabled = false, bool RealTimeModeEnabled = false, long DesiredTargetViewX = 0, int SpeedBoost = 0)
        {
            if (Compound.SessionLink == null)
            {
                return;
            }
            if (!Compound.SessionLink.Parameters.Inputing && SwitchingDirection)
            {
                Thread.Sleep(0);
                return;
            }
            try
            {
                SwitchingDirection = true;
                ThreadSupportProcess Instance = ScrollProcess;
                // Stopping asks the worker to end, then waits for EventStopped in slices of
                // SleepStagesColorsMax milliseconds, pumping messages between waits. After that
                // the handlers are detached, the direction is zeroed, the worker is killed and the
                // field is cleared. If an exception is thrown, the method returns and
                // ScrollProcess is not cleared. If no worker exists, nothing happens.
                if (DesiredDirection == 0)
                {
                    if (Instance != null)
                    {
                        try
                        {
                            if (Instance.thread != null && Instance.thread.IsAlive)
                            {
                                Instance.CriticalTerminate();
                                while (Instance.thread.IsAlive)
                                {

                                    if (WaitHandle.WaitAll(new ManualResetEvent[] { EventStopped }, SleepStagesColorsMax, true))
                                        break;
                                    Application.DoEvents();
                                }
                            }
                            if (Instance != null)
                            {
                                Instance.TerminateRequest -= OnScrollTerminateRequest;
                                Instance.Terminated -= OnScrollTerminated;
                                Instance.Direction = 0;
                                Instance.Kill();
                            }
                            ScrollProcess = null;
                            return;
                        }
                        catch (Exception)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    if (Instance == null)
                    {
                        // Outside input and real-time mode, no worker is started toward an edge
                        // the view already sits at: backward at view_X 0 or less, forward at
                        // GetMaxViewX or beyond.
                        if (!Compound.SessionLink.Parameters.Inputing && !RealTimeModeEnabled)
                        {
                            if (DesiredDirection < 0)
                            {
                                if (view_X <= 0)
                                {
                                    SwitchingDirection = false;
                                    return;
                                }
                            }
                            if (DesiredDirection > 0)
                            {
                                if (view_X >= GetMaxViewX())
                                {
                                    SwitchingDirection = false;
                                    return;
                                }
                            }
                        }
                        // Each worker gets fresh, unsignaled handles, and the previous ones are
                        // disposed first. The handlers are attached before Launch, so a worker
                        // that ends at once still reports it. The target starts at the current
                        // view x and is then extended toward DesiredTargetViewX.
                        if (EventBreak != null)
                            EventBreak.Dispose();
                        if (EventStopped != null)
                            EventStopped.Dispose();
                        EventBreak = new ManualResetEvent(false);
                        EventStopped = new ManualResetEvent(false);
                        ScrollProcess = new ThreadSupportProcess(this, EventBreak, EventStopped, RealTimeModeEnabled, SpeedBoost);
                        ScrollProcess.TerminateRequest += OnScrollTerminateRequest;
                        ScrollProcess.Terminated += OnScrollTerminated;
                        ScrollProcess.Direction = DesiredDirection;
                        ScrollProcess.SetTarget(ScrollTargetEnabled, (int)(GetViewX()));
                        ScrollProcess.ExtendTarget(DesiredTargetViewX);
                        ScrollProcess.Launch();
                        return;
                    }
                    else
                    {
                        // A running worker only has its direction changed; its target and speed
                        // stay as they were.
                        if (Instance.Direction != DesiredDirection)
                        {
                            Instance.Direction = DesiredDirection;
                        }
                    }
                }
            }
            finally
            {
                // Clears the flag on every exit path, including the early returns inside the try.
                SwitchingDirection = false;
            }
        }

        /// <summary>
        /// Reads 0 when no worker exists.
        /// </summary>
        internal int ScrollDirection
        {
            get
            {
                if (ScrollProcess == null)
                    return 0;
                return ScrollProcess.Direction;
            }
        }

        #endregion

        public long LastBroadcastViewTick
        {
            get
            {
                return _lastBroadcastViewTick;
            }
            set
            {
                _lastBroadcastViewTick = value;
            }
        }
        /// <summary>
        /// -1 marks that no view tick has been broadcast since the reset.
        /// </summary>
        public void ResetLastBroadcastViewTick()
        {
            LastBroadcastViewTick = -1L;
        }

        /// <summary>
        /// Reads and writes the session parameter directly. Negative values are stored as 0.
        /// </summary>
        public int OverlayMarkerLeft
        {
            get
            {
                return Compound.SessionLink.Parameters.OverlayMarkerPos;
            }
            set
            {
                if (value < 0)
                    value = 0;
                Compound.SessionLink.Parameters.OverlayMarkerPos = value;
            }
        }
        /// <summary>
        /// Any non-zero mode reads as enabled, and setting it stores 1 or 0.
        /// </summary>
        public bool OverlayMarkerEnabled
        {
            get
            {
                return (Compound.SessionLink.Parameters.OverlayMarkerMode != 0);
            }
            set
            {
                Compound.SessionLink.Parameters.OverlayMarkerMode = value ? 1 : 0;
            }
        }
        /// <summary>
        /// Disables the marker when LockedTotalCollapsedSampleCountMax is 0. It then clamps the
        /// position to zero and to the smaller of ViewArea.Width and the floored
        /// ViewAreaWidthOverall_Precised. For example, a width of 800 with 640.7 gives 640.
        /// </summary>
        internal void ValidateOverlayMarker()
        {
            if (Compound.SessionLink.Parameters.LockedTotalCollapsedSampleCountMax == 0)
            {
                OverlayMarkerEnabled = false;
            }
            if (OverlayMarkerLeft < 0)
                OverlayMarkerLeft = 0;
            if (OverlayMarkerLeft > Renderer.ViewArea.Width)
                OverlayMarkerLeft = Renderer.ViewArea.Width;
            if (OverlayMarkerLeft > Ralvidor.CommonData.CommonProc.FloorDown(ViewAreaWidthOverall_Precised))
                OverlayMarkerLeft = Ralvidor.CommonData.CommonProc.FloorDown(ViewAreaWidthOverall_Precised);
        }
    }
	#endregion
}
