/*
 * Drives the plot's horizontal position and repainting. It converts between the pixel offset
 * view_X and sample ticks, where TimeStretch is pixels per tick, and keeps the session's ViewTick
 * in step with view_X. Scroll-bar events set view_X, then either queue a deferred scroll position
 * or render at once, and UpdateTime_ then works out which selectors, info panels, dashboard parts
 * and derivations need a refresh and fires those updates along with position and media broadcasts.
 * Render is the paint core: a full repaint that recomputes each race's start offset (SmartX) and
 * tick count, or forward and backward steps that draw only the strip a PixelScroll_Step uncovers.
 * SyncToMedia and DoBroadcastMedia map between the view and an external media position, optionally
 * through an overlay marker offset.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Ralvidor;
using Ralvidor.Essentials;
using Ralvidor.Parameters;
using Ralvidor.Render;
using Ralvidor.Win32API;
using Ralvidor.CommonData;
using XnaColor = Microsoft.Xna.Framework.Color;
using Ralvidor.ObsaNor;

namespace Ralvidor.GARLARAView
{
    public partial class PlotView : UserControl
    {
        /// <summary>
        /// Returns the tick stored in the session parameters without recomputing it, so it can lag
        /// view_X until UpdateFloatingViewTick runs.
        /// </summary>
        public long ViewCollapsedTickStart
        {
            get
            {
                return Compound.SessionLink.Parameters.ViewTick;
            }
        }

        /// <summary>
        /// Width of the visible area expressed in ticks, using ViewXToTic on the renderer's pixel
        /// width.
        /// </summary>
        public long ViewCollapsedTickWidth
        {
            get
            {
                return ViewXToTic(Renderer.ViewArea.Width);
            }
        }

        /// <summary>
        /// Converts the current pixel offset to a tick by dividing by the first race's TimeStretch
        /// and passing the result through CeilUp; a missing offset counts as 0. For example, view X
        /// 300 at TimeStretch 0.5 gives tick 600.
        /// </summary>
        long GetViewTick()
        {
            SampleSequenceRace raceSummary = Compound.PrimaryDataView.Races[0];
            return CommonProc.CeilUp(GetViewX().GetValueOrDefault() / raceSummary.TimeStretch);
        }

        /// <summary>
        /// While input is running, the view tick is pinned to the recorded sample count so it
        /// points at the newest data; otherwise it is derived from the pixel offset. Without a
        /// session nothing changes.
        /// </summary>
        public void UpdateFloatingViewTick()
        {
            if (Compound.SessionLink == null)
                return;
            
            if (!Compound.SessionLink.Parameters.Inputing)
                Compound.SessionLink.Parameters.ViewTick = GetViewTick();
            else
                Compound.SessionLink.Parameters.ViewTick = Compound.SessionLink.Parameters.TotalRecordedTranslatedSampleCount;
        }

        /// <summary>
        /// Outside input mode it fills Overall with the total collapsed sample count, Begin with
        /// viewTic_float, and End with Begin plus the visible width in ticks; during input it
        /// returns the bounds as constructed.
        /// </summary>
        public ScrollPositionBoundsDual GetScrollBoundsDual()
        {
            ScrollPositionBoundsDual Result = new ScrollPositionBoundsDual();

            if (!Compound.SessionLink.Parameters.Inputing)
            {
                Result.Overall = (long)Compound.PrimaryDataView.ScaleRace.DataSourceLink.TotalCollapsedSampleCount;
                Result.Begin = viewTic_float;

                // Visible width in ticks: 800 px at TimeStretch 2 gives 400, so Begin 1000 yields
                // End 1400. This uses View_List[0].ScaleRace, the same basis Render uses for
                // viewTic_float.
                double RenderedRangeWidth = (double)Renderer.ViewArea.Width / Compound.View_List[0].ScaleRace.TimeStretch;
                Result.End = Result.Begin + RenderedRangeWidth;
            }

            return Result;
        }
         
        /// <summary>
        /// Scrolling, thumb drags and end of scroll move the view and re-render; Dragged and
        /// EndDragged only broadcast the media position. A null argument is ignored.
        /// </summary>
        public void OnScrollStatusChange(object sender, ScrollStatusChangeEventArgs e)
        {
            if (e == null) return;

            if ((e.Status == ScrollStatus.EndScroll) || (e.Status == ScrollStatus.Scrolling) || e.Status == ScrollStatus.ThumbDragged)
            {
                double RenderedRangeWidth = (double)Renderer.ViewArea.Width / Compound.View_List[0].ScaleRace.TimeStretch;
                // The scroll bar's Begin is applied only when its Page equals the current visible
                // width in ticks within AlmostEqual tolerance; otherwise view_X keeps its value
                // and the render below uses it as it is.
                if (CommonProc.AlmostEqual(e.Page, RenderedRangeWidth))
                {
                    // Tick to pixel: Begin 1000 at TimeStretch 0.5 gives X 500, truncated to int
                    // for view_X.
                    double X = e.Begin * Compound.PrimaryDataView.Races[0].TimeStretch;
                    view_X = (int)X;
                }

                bool Immediate = true;
                // With the delayed queue enabled and the scroll finished, the visible tick range
                // [f1, f2) is checked against the matrix's safe bounds. Example: view_X 2000,
                // width 800, TimeStretch 2 gives f1 1000 and f2 1400; safe bounds 0..1500 render
                // at once, while safe bounds 0..1200 queue a ScrollPos and skip the immediate
                // render.
                if (SysPar.FrameDelayedQueueEnabled && e.Status == ScrollStatus.EndScroll)
                {
                    // Requires the session input to be an ObsaNor.Composite; with any other type
                    // the cast throws.
                    var MatchedMatrix = ((ObsaNor.Composite)Compound.SessionLink.Input).GetDataRelatedDataSource().AccessMatrix();
                    if (MatchedMatrix != null && QueueTask != null)
                    {
                        double f1 = (double)view_X / Compound.PrimaryDataView.ScaleRace.TimeStretch;
                        double f2 = ((double)view_X + (double)Renderer.ViewArea.Width) / Compound.PrimaryDataView.ScaleRace.TimeStretch; ;
                        if (!(f1 >= (double)MatchedMatrix.SafeBoundTickStart && f2 < (double)MatchedMatrix.SafeBoundTickStop))
                        {
                            QueueTask.Add(new ScrollPos((int)view_X));
                            Immediate = false;
                        }
                    }
                }
                if (Immediate)
                {
                    // Pending queued scroll positions are discarded before drawing at the current
                    // view_X.
                    if (QueueTask != null) QueueTask.Clear();
                    // Direction 0 takes Render's full-repaint path.
                    this.Render(0, 0);
                }
                // Refreshes the view tick, selectors and info panels, forced, with a slow position
                // broadcast and fast-frame media mode; scroller update is off here.
                UpdateTime_(true, false, true, true, BroadcastMode.Slow, MediaBroadcastMode.FrameFast, true);
            }
            else
            {
                // Dragged maps to FrameSlow and EndDragged to FrameFastSlow; any other status
                // leaves None, which DoBroadcastMedia ignores.
                MediaBroadcastMode Mode = MediaBroadcastMode.None;
                if (e.Status == ScrollStatus.Dragged)
                    Mode = MediaBroadcastMode.FrameSlow;
                else if (e.Status == ScrollStatus.EndDragged)
                    Mode = MediaBroadcastMode.FrameFastSlow;
                DoBroadcastMedia(Mode);
            }
        }

        /// <summary>
        /// Collects update bits into plot-view, dashboard, derivation and info-panel masks, then
        /// fires at most one info-panel update, one complex update and one command rescan at the
        /// end. Most work is gated on the whole-second position changing, the active probe
        /// changing, or Forced. It returns without effect when Compound or its session is null.
        /// </summary>
        public void UpdateTime_(
            bool ViewTickUpdateEnabled,
            bool ScrollerUpdateEnabled,
            bool SelectorsUpdateEnabled,
            bool InfoPanelsUpdateEnabled,
            BroadcastMode BroadcastMode,
            MediaBroadcastMode Mode,
            bool Forced)
        {
            // Masks start empty and are only OR'd below; if all three stay zero, FireComplexUpdate
            // is skipped.
            PlotViewUpdateMode PlotViewMode = 0;
            DashboardUpdateMode DashboardMode = 0;
            DerivationsUpdateMode DerivationsMode = 0;

            if (Compound == null)
                return;
            if (Compound.SessionLink == null)
                return;

            if (ViewTickUpdateEnabled)
                UpdateFloatingViewTick();

            double MasterSamplingFrequency = Compound.SessionLink.Parameters.MasterSamplingFrequency;
            int FloorDownSecond = 0;
            // Whole-second position of the view: during live input without recording it is
            // recomputed from view_X; otherwise it comes from the stored ViewTick and is clamped
            // at 0. For example, ViewTick 12000 at 1000 Hz gives second 12.
            if (Compound.SessionLink.Parameters.Inputing && !Compound.SessionLink.SharedParameters.Recording)   // recording watch without single instant readings
                FloorDownSecond = CommonProc.FloorDown(GetViewTick() / MasterSamplingFrequency);
            else
            {
                FloorDownSecond = CommonProc.FloorDown(Compound.SessionLink.Parameters.ViewTick / MasterSamplingFrequency);
                if (FloorDownSecond < 0)
                    FloorDownSecond = 0;
            }

            bool SomethingNew = false;

            // SomethingNew is set only when the second differs from the last call, so moves within
            // the same second do not trigger the gated updates unless the probe changed or Forced
            // is set.
            if (FloorDownSecond != LastViewSecond)
            {
                LastViewSecond = FloorDownSecond;
                SomethingNew = true;
            }

            // Its boolean result gates the same updates a second change does.
            bool Changed = Compound.SessionLink.SetActiveProbeIndex_(DetectedProbeIndex);

            // Called on every pass; the returned scope bits select panels and update modes further
            // down.
            InfoValuesScope Valuesmask = Compound.SessionLink.RescanInfoValues(true);

            InfoPanelType PanelsMask = InfoPanelType.None;
            
            bool RequiredRescanSignalNames = false;
            // Review mode, when no input is running: selectors, broadcasts, derivations, panels
            // and scroller are refreshed only when something changed or Forced is set.
            if (!Compound.SessionLink.Parameters.Inputing)
            {
                if (SomethingNew || Changed || Forced)
                {
                    if (SelectorsUpdateEnabled)
                        FireUpdateSelectors(SelectorScope.Ring);        //unconditionally

                    if (BroadcastMode != BroadcastMode.None)
                    {
                        if (SomethingNew || Forced)
                        {
                            // The first broadcast only records a baseline tick, because
                            // LastBroadcastViewTick starts at -1 there. Later ones send the delta
                            // and absolute position in milliseconds: last tick 2000 and now 5000
                            // at 1000 Hz send delta 3000 ms and absolute 5000 ms.
                            if (EventPositionBroadcast != null)
                            {
                                if (LastBroadcastViewTick > -1)
                                {
                                    long DeltaMillisecond = (long)((Compound.SessionLink.Parameters.ViewTick - LastBroadcastViewTick) * 1000.0 / (double)Compound.SessionLink.Parameters.MasterSamplingFrequency);
                                    long Millisecond = (long)(Compound.SessionLink.Parameters.ViewTick * 1000.0 / (double)Compound.SessionLink.Parameters.MasterSamplingFrequency);
                                    EventPositionBroadcast(this, new BroadcastEventArgsEx(DeltaMillisecond, Millisecond, BroadcastMode, 0));
                                    LastBroadcastViewTick = Compound.SessionLink.Parameters.ViewTick;
                                }
                                else
                                    LastBroadcastViewTick = CommonProc.FloorDown(Compound.SessionLink.Parameters.ViewTick);
                            }
                            DoBroadcastMedia(Mode);      // Для синхронизации в регистрации по маркеру / пороку
                        }
                    }

                    PlotViewMode = 0;

                    DerivationsMode =
                        DerivationsUpdateMode.Sum |
                        DerivationsUpdateMode.Percent;
                    
                    PanelsMask |= InfoPanelType.SignalOutRanges | InfoPanelType.SignalAverageRatio;

                    if (ScrollerUpdateEnabled)
                        DashboardMode |= DashboardUpdateMode.Scroller;

                    // In biofeedback exams a probe change adds the ControlPolygons bit, which
                    // later adds the ControlPolygons panel.
                    if (ObsaNor.SessionExaminationModeExtentions.IsBiofeedback(Compound.SessionLink.Parameters.ExamMode))
                    {
                        if (Changed)
                            Valuesmask |= InfoValuesScope.ControlPolygons;
                    }
                }
            }
            else   // Recording watch
            {
                if ((SomethingNew || Changed) || Forced)
                {
                    if (SelectorsUpdateEnabled)
                    {
                        SelectorScope Sm = SelectorScope.Ring;
                        // The Power scope is added only when more than five seconds of samples
                        // exist (2500 at 500 Hz). Even then it is added only on every tenth
                        // second, when Forced, or when PowerModeUpdateRequested is set. For
                        // example, second 30 updates power and second 31 does not; the request
                        // flag is cleared once served.
                        if (Compound.SessionLink.Parameters.TotalExpandedSampleCountMax > 5 * Compound.SessionLink.Parameters.MasterSamplingFrequency)
                        {
                            if ((this.LastViewSecond % 10 == 0) || Forced || PowerModeUpdateRequested)
                            {
                                Sm |= SelectorScope.Power;
                                PowerModeUpdateRequested = false;
                            }
                        }
                        FireUpdateSelectors(Sm);
                        
                        // A forced selector update also triggers a command rescan at the end.
                        if (Forced)
                            RequiredRescanSignalNames = true;
                    }
                }

                // In the recording branch these scope checks run on every call, not only when the
                // second or probe changed.
                if ((Valuesmask & (InfoValuesScope.InfoPanel_ViewSignalAverage | InfoValuesScope.InfoPanel_ViewRange | InfoValuesScope.InfoPanel_ViewSignalRange)) > 0)
                    DerivationsMode |=
                        DerivationsUpdateMode.Sum |
                        DerivationsUpdateMode.Percent;

                if ((Valuesmask & InfoValuesScope.Credit) > 0)
                    DashboardMode |= DashboardUpdateMode.Credit;
                if ((Valuesmask & InfoValuesScope.ActiveSelectors) > 0)
                {
                    PlotViewMode |= PlotViewUpdateMode.Minmax;
                    DerivationsMode |= DerivationsUpdateMode.Meter;

                    RequiredRescanSignalNames = true;
                }
            }

            // FrameDuringView and the event bits below override the caller's
            // InfoPanelsUpdateEnabled and force the panel update.
            if ((Valuesmask & InfoValuesScope.FrameDuringView) > 0)
            {
                PanelsMask |= InfoPanelType.FrameDuringView;
                InfoPanelsUpdateEnabled = true;
            }

            if ((Valuesmask & (InfoValuesScope.EventMarginalVolume | InfoValuesScope.EventMarginalCount | InfoValuesScope.EventInstantVolume)) > 0)
            {
                DerivationsMode |=
                    DerivationsUpdateMode.Sum |
                    DerivationsUpdateMode.Percent;
                PanelsMask |= InfoPanelType.EventData;
                InfoPanelsUpdateEnabled = true;
            }

            if ((Valuesmask & InfoValuesScope.ControlPolygons) > 0)
                PanelsMask |= InfoPanelType.ControlPolygons;

            // Panels refresh only when the mask is non-empty and updating is enabled.
            if (PanelsMask != InfoPanelType.None)
            {
                if (InfoPanelsUpdateEnabled) FireUpdateInfoPanels(PanelsMask, false, false);
            }

            if (PlotViewMode != 0 || DashboardMode != 0 || DerivationsMode != 0)
                FireComplexUpdate(PlotViewMode, DashboardMode, DerivationsMode);

            if (RequiredRescanSignalNames)
                FireUpdateCommands(); 
        }

        /// <summary>
        /// Converts view_X to a collapsed tick, clamps negatives to 0, maps it through
        /// ExcludeIntervalList.GetExpandedOffset when a list exists, then formats the seconds. A
        /// null view_X throws at .Value.
        /// </summary>
        public string GetTimeDescription()
        {
            long F = CommonProc.FloorDown(view_X.Value / Compound.PrimaryDataView.ScaleRace.TimeStretch);

            if (F < 0)
                F = 0;

            long Tic = F;
            if (Compound.SessionLink.Depository.ExcludeIntervalList != null)
                Tic = Compound.SessionLink.Depository.ExcludeIntervalList.GetExpandedOffset(F, false);
            
            return CommonProc.ShowTimeOffset(Compound.SessionLink.Parameters.TicksToSeconds(Tic), ShowTimeOptions.PadBegin | ShowTimeOptions.Fraction | ShowTimeOptions.Millisecond);
        }

        /// <summary>
        /// Moves the view so CollapsedOffset is shown. Without an overlay marker, that tick goes to
        /// the left edge. With a marker and SyncMarkerEnabled, the marker itself moves when the
        /// view is already at the end moving forward or at the start moving backward. In every
        /// other case the view scrolls so the target sits under the marker.
        /// </summary>
        public void SyncToMedia(long CollapsedOffset, bool SyncMarkerEnabled, int Direction)
        {
            // Refreshes ViewTick from view_X before it is read below.
            UpdateFloatingViewTick();
            if (Compound.SessionLink == null)
                return;

            long ViewTick = Compound.SessionLink.Parameters.ViewTick; 

            ValidateOverlayMarker();

            long TargetTick = CollapsedOffset;
            double TimeStretch = Compound.PrimaryDataView.ScaleRace.TimeStretch;

            if (OverlayMarkerEnabled)
            {
                bool SyncFailed = false;
                if (SyncMarkerEnabled)
                {
                    // Marker pixel position: target 5000, ViewTick 4800 and TimeStretch 2 give
                    // OverlayMarkerLeft 400.
                    if (view_X >= ViewXMax && Direction > 0)    // зарисована на конец диаграммы
                    {
                        OverlayMarkerLeft = (int)((TargetTick - Compound.SessionLink.Parameters.ViewTick) * TimeStretch);
                        ValidateOverlayMarker();
                    }
                    else if (view_X == 0 && Direction < 0)      // зарисована к началу диаграммы
                    {
                        OverlayMarkerLeft = (int)((TargetTick - Compound.SessionLink.Parameters.ViewTick) * TimeStretch);
                        ValidateOverlayMarker();
                    }
                    else  // иначе нам негде разместить маркер и остается расположить так, что можно
                        SyncFailed = true;
                }
                else
                    SyncFailed = true;

                if(SyncFailed)
                {
                    // The target is shifted back by the marker's offset in ticks, so after
                    // scrolling the target tick lands under the marker rather than at the left
                    // edge.
                    TargetTick -= ViewXToTic(OverlayMarkerLeft);
                    SetViewXExplicit((int)(TargetTick * TimeStretch));
                }
            }
            else
            {
                SetViewXExplicit((int)(TargetTick * TimeStretch));
            }
        }

        public event MediaBroadcastEventHandler EventMediaBroadcast;
        public void OnMediaBroadcast(object sender, MediaBroadcastEventArgs Args)
        {

        }

        /// <summary>
        /// Returns early for mode None, when nothing is subscribed, or when no collapsed samples
        /// exist. Otherwise it sends the view tick, or the tick under the overlay marker when one
        /// is enabled, clamped to LockedTotalCollapsedSampleCountMax.
        /// </summary>
        internal void DoBroadcastMedia(MediaBroadcastMode mode)
        {
            if (mode == MediaBroadcastMode.None)
                return;

            if (EventMediaBroadcast != null)
            {
                if (Compound.SessionLink.Parameters.TotalCollapsedSampleCountMax == 0)
                    return;

                ValidateOverlayMarker();

                // Syncs ViewTick with view_X so the broadcast offset reflects the current scroll
                // position.
                UpdateFloatingViewTick();

                long CollapsedOffset = Compound.SessionLink.Parameters.ViewTick;
                if (OverlayMarkerEnabled)
                    CollapsedOffset = ViewXToTic((int)(view_X + OverlayMarkerLeft));

                if (CollapsedOffset > Compound.SessionLink.Parameters.LockedTotalCollapsedSampleCountMax)
                    CollapsedOffset = Compound.SessionLink.Parameters.LockedTotalCollapsedSampleCountMax;

                MediaBroadcastEventArgs ev = new MediaBroadcastEventArgs(mode, CollapsedOffset);
                EventMediaBroadcast(this, ev);
            }
        }

        public void ReceiveMediaBroadcast(long CollapsedOffset, bool BroadcastEnabled)
        {
        }

        public double ViewAreaWidthOverall_Precised { get; private set; }

        /// <summary>
        /// RequestedDrawDirection is 0 for a full repaint, 1 to step forward and -1 to step back by
        /// PixelScroll_Step. ResetConditions above 0 snaps to the newest data during input, and 2
        /// also redraws the secondary watermark surface. A missing renderer draws the invalid area,
        /// a renderer that is not ready is reset, and an inactive control only presents; each of
        /// these returns without painting.
        /// </summary>
        public void Render(int RequestedDrawDirection, int ResetConditions, bool PresentEnabled = true)
        {
            if (Renderer == null || !Renderer.Initialized)
            {
                DrawInvalidArea();
                return;
            }

            if (GetRendererState() != RendererState.Ready)
            {
                ResetRenderer();
                return;
            }

            if (!this.Active)
            {
                Present(false);
                return;
            }

            double Inc, N_X, ViewTic_Overall_sec;            
            long StartView, TotalTic;
            int? _view_X;
            double saveX, Sm;

            // The full path runs for the pending reset marker 9, a reversal of the previous
            // direction, grid snapping, an explicit 0, or when nothing overflows outside input. On
            // a reversal in overflowing review mode it then falls through to draw the requested
            // step.
            if (DrawDirection == 9 || DrawDirection == -RequestedDrawDirection || ViewTickGridSnap != 0 || RequestedDrawDirection == 0 || (!Overflowing && !Compound.SessionLink.Parameters.Inputing))
            {
                if (ViewTickGridSnap != 0)
                    RequestedDrawDirection = 0;

                if (RequestedDrawDirection == 0 && DrawDirection == 0)     // по ClientView.OnPaint
                    ReadModeGuide = ObsaNor.DataReadMode.Begin;

                if (DrawDirection == 9)
                {
                    DrawDirection = 0;
                    ResetConditions = 2; //INCREDIBLE КОСТЫЛЬ! Мне нужен сброс SmartX, и только при сбросе Scales, почему-то работал признак 2, соответственно, плюс к нему равносилен перерисовке,
                                         // но обязательно после получения запрошенного объема данных!
                }

                RecalculateProperties();

                OptimizedPolylineLocal = false;
                // Polyline optimization applies only when enabled, off mobile renderers, and below
                // 0.34 px per tick, which is roughly three or more ticks per pixel.
                if ((PlotPar.PolylineOptimization) && (Renderer.PlatformType != RendererType.Mobile)
                    && (Compound.PrimaryDataView.ScaleRace.TimeStretch < 0.34))
                    OptimizedPolylineLocal = true;
                // A null offset counts as 0; when the data does not overflow in review mode and
                // DropEnabled is set, the view is pinned to the start.
                if (view_X == null)
                    view_X = 0;
                if (!Overflowing && !Compound.SessionLink.Parameters.Inputing && DropEnabled)
                    view_X = 0;

                // During input TotalTic is the last sample index (count minus one, at least 0). In
                // InputScrollMode 1 the right edge follows it: 10001 samples at TimeStretch 0.1
                // with width 800 give view_X 1000 - 800 = 200. Otherwise a reset puts the last
                // sample at the left edge.
                if (Compound.SessionLink.Parameters.Inputing)
                {
                    ViewTic_Overall_sec = 0;
                    TotalTic = Compound.SessionLink.Parameters.TotalExpandedSampleCountMax - 1;
                    if (TotalTic < 0)
                        TotalTic = 0;
                                        
                    if (PlotPar.InputScrollMode == 1)
                    {
                        ViewTic_Overall_sec = TotalTic;
                        view_X = (int)(ViewTic_Overall_sec * Compound.PrimaryDataView.ScaleRace.TimeStretch) - Renderer.ViewArea.Width;
                        PageX = view_X;
                    }
                    else if (ResetConditions > 0)
                    {
                        ViewTic_Overall_sec = TotalTic;
                        view_X = (int)(ViewTic_Overall_sec * Compound.PrimaryDataView.ScaleRace.TimeStretch);
                        PageX = view_X;
                    }
                    viewTic_float = view_X.Value / Compound.View_List[0].ScaleRace.TimeStretch;
                }
                else
                {
                    // Grid snap: the tick at view_X is divided by ViewTickGridSnap, passed through
                    // FloorDown, multiplied back, and view_X is recomputed from that tick so both
                    // stay on the grid.
                    if (ViewTickGridSnap != 0)
                    {
                        Inc = CommonProc.FloorDown(view_X.Value / Compound.View_List[0].ScaleRace.TimeStretch / ViewTickGridSnap) * ViewTickGridSnap;
                        view_X = (CommonProc.FloorDown(Inc * Compound.View_List[0].ScaleRace.TimeStretch));
                        PageX = view_X;
                        viewTic_float = Inc;
                    }
                    else
                    {
                        // Without snapping PageX equals view_X, so diff_View in the loop below is
                        // 0.
                        PageX = view_X;
                        viewTic_float = view_X.Value / Compound.View_List[0].ScaleRace.TimeStretch;
                    }
                }

                // Clearing these caches makes background, record, watermark and scale drawing
                // restart from scratch.
                VacantGeneralBackX = null;
                VacantRecord_BackX = null;
                VacantWaterMark_BackX = null;
                LastScaleTic = null;
                LastScaleSecondTic = null;
                // For each row, N_X is the right border relative to PageX. Each race starts at the
                // pixel of the tick at or before PageX, so X1 is zero or negative, and gets enough
                // ticks to reach N_X plus one. Example: PageX 1000, TimeStretch 2, width 800 gives
                // X1 0, saveX 800, 400 ticks and RenderTicCount 401. The race with Index 0 then
                // resets N_X to where its last tick falls, so the other races stop at the same
                // border.
                foreach (ViewCompound row_plotView in Compound.View_List)
                {
                    int? diff_View = view_X - PageX;
                    int ww = Renderer.ViewArea.Width;
                    int? rightBorder = diff_View + ww;

                    N_X = rightBorder.Value;
                    saveX = 0;
                    foreach (SampleSequenceRace plot in row_plotView.Races)
                    {
                        double StartViewX = (long)CommonProc.FloorDown(PageX.Value / plot.TimeStretch) * plot.TimeStretch;

                        double X1 = StartViewX - PageX.Value;

                        saveX = N_X - X1;
                        if (saveX > 0)
                        {
                            plot.RenderTicCount = CommonProc.CeilUp(saveX / plot.TimeStretch) + 1;
                            if (plot.Index == 0)      //must have executed for each row, but rows are anchored graphically
                            {
                                saveX = ((plot.RenderTicCount - 1) * plot.TimeStretch);
                                N_X = X1 + saveX;
                            }
                        }

                        plot.SmartX = X1;
                    }
                }
                
                // The static layer (background, footer, watermarks, axis, scale) is redrawn into
                // graphic context 1 over the pixel range 0 to 10000.
                if(ResetConditions == 2 && WatermarkSecondarySurfaceMode)
                {
                    Renderer.CaptureGraphicContext(1);
                    FirstBackX = 0;
                    LastBackX = 10000;
                    LastScaleTic = null;
                    LastScaleSecondTic = null;
                    DrawBackground(false);
                    DrawFooterBar(0, false);
                    DrawViewWaterMarks();
                    DrawAxis();
                    DrawScale();
                    Renderer.ReleaseGraphicContext(1);
                }

                DrawDirection = 0;
                // In input mode 0 after a reset, the frame is drawn, then SmartX and the caches
                // are zeroed so the next forward step starts from a clean origin.
                if (PlotPar.InputScrollMode == 0 && Compound.SessionLink.Parameters.Inputing && ResetConditions > 0)
                {
                    Redraw_Core(false, true);

                    foreach (ViewCompound row_plotView in Compound.View_List)       // Iterate forced next Scroll down. 
                    {
                        foreach (SampleSequenceRace plot in row_plotView.Races)
                        {
                            plot.SmartX = 0;
                        }
                    }
                    VacantGeneralBackX = null;
                    VacantRecord_BackX = null;
                    VacantWaterMark_BackX = null;
                    LastScaleTic = null;
                    LastScaleSecondTic = null;
                }
                else
                {
                    Redraw_Core(true, true);
                }

                // Outside overflowing review mode the full path presents and ends here; in
                // overflowing review mode ScrollProcess redraws statically and execution continues
                // to the directional step.
                if (Compound.SessionLink.Parameters.Inputing || (!Compound.SessionLink.Parameters.Inputing && !Overflowing))
                {
                    Present(true); //Если пришло время обновить экран, то само OnPaint не будет вызываться, а мы наружно это сделаем.
                    return;
                }
                else if (!Compound.SessionLink.Parameters.Inputing)
                {
                    if (ScrollProcess != null) ScrollProcess.StaticRedraw();
                }
            }

            // Forward step, reading data from the end. During input each race in a row gets
            // TotalTic minus the tick at PageX + ScaleRace.SmartX: 5000 minus 4800 gives 200
            // ticks. It draws only when the primary row has at least two ticks, then aligns the
            // right edge of the view with the new SmartX.
            if (RequestedDrawDirection == 1)
            {
                ReadModeGuide = ObsaNor.DataReadMode.End;

                DrawDirection = 1;
                OptimizedPolylineLocal = false;
                if (Compound.SessionLink.Parameters.Inputing)
                {
                    foreach (ViewCompound row_plotView in Compound.View_List)       // Важно перескроллить всех, ибо она иногда отъезжает
                    {
                        #region TicEstim
                        foreach (SampleSequenceRace plot in row_plotView.Races)
                        {
                            plot.RenderTicCount = 0;
                        }
                        TotalTic = Compound.SessionLink.Parameters.TotalExpandedSampleCountMax;
                        StartView = CommonProc.FloorDown((PageX.Value + row_plotView.ScaleRace.SmartX) / row_plotView.ScaleRace.TimeStretch);
                        row_plotView.ScaleRace.RenderTicCount = (int)(TotalTic - StartView);
                        foreach (SampleSequenceRace plot in row_plotView.Races)
                        {
                            plot.RenderTicCount = row_plotView.ScaleRace.RenderTicCount;
                        }
                        #endregion
                    }
                    if (Compound.PrimaryDataView.ScaleRace.RenderTicCount >= 2)
                    {
                        Redraw_Core(true, true);
                        var t = PageX + CommonProc.FloorDown(Compound.PrimaryDataView.ScaleRace.SmartX);
                        view_X = t - Renderer.ViewArea.Width;
                        viewTic_float = view_X.Value / Compound.View_List[0].ScaleRace.TimeStretch;
                    }
                }
                else      // New algorithm which defines the visually rendered range "walk-though" all visible abscissas.
                {
                    // Review mode forward: the target border is the current right edge plus
                    // PixelScroll_Step, and each race draws from its SmartX up to it. Example:
                    // relative view 400, step 20 and width 800 give N_X 1220; SmartX 1200 at
                    // TimeStretch 2 gives 11 ticks, and the Index 0 race sets N_X to 1220. When
                    // the Index 0 race has nothing to draw, the rest of the row is skipped.
                    bool Refill = false;
                    foreach (ViewCompound row_plotView in Compound.View_List)
                    {
                        #region TicEstim
                        foreach (SampleSequenceRace plot in row_plotView.Races)
                        {
                            plot.RenderTicCount = 0;
                        }

                        _view_X = view_X - PageX;
                        int ps = PixelScroll_Step;
                        int p = Renderer.ViewArea.Width;
                        int? rightBorder = _view_X + ps + p;
                        N_X = rightBorder.Value;
                        Sm = 0;
                        foreach (SampleSequenceRace plot in row_plotView.Races)
                        {
                            Sm = N_X - plot.SmartX;
                            if (Sm > 0)
                            {
                                plot.RenderTicCount = CommonProc.CeilUp(Sm / plot.TimeStretch) + 1;
                                if (plot.RenderTicCount > 0)
                                    Refill = true;
                                if (plot.Index == 0)
                                {
                                    Sm = ((plot.RenderTicCount - 1) * plot.TimeStretch);
                                    N_X = plot.SmartX + Sm;
                                }
                            }
                            else
                            {
                                if (plot.Index == 0)
                                    break;
                            }
                        }
                        #endregion
                    }
                    // Redraw runs only when at least one race got ticks to draw.
                    if (Refill)
                    {
                        Redraw_Core(true, true);
                    }

                    // The offset advances by the step but is capped at GetMaxViewX, so the last
                    // page stops at the data end.
                    view_X = view_X + PixelScroll_Step;

                    {
                        long MaxViewX = GetMaxViewX();
                        if (view_X > MaxViewX)
                            view_X = (int)MaxViewX;
                        viewTic_float = view_X.Value / Compound.View_List[0].ScaleRace.TimeStretch;
                    }
                    
                }    
            }

            // Backward step, reading data in reverse; the region below realigns SmartX only when
            // the previous direction was not backward.
            if (RequestedDrawDirection == -1)
            {
                ReadModeGuide = ObsaNor.DataReadMode.Reverse;

                #region Synchronize fractional headers, before go backward
                if (DrawDirection != -1)
                {
                    foreach (ViewCompound row_plotView in Compound.View_List)
                    {
                        // Смотрим на следующую сетку, проводим корреляцию как ниже по тику первым
                        foreach (SampleSequenceRace plot in row_plotView.Races)
                        {
                            plot.SmartX = plot.SmartX_Reserved;    //Внимание! Нельзя опираться на эту переменную в SmartX после чтения данных!
                            if (plot.SmartX == 0)
                                continue;               // Чтобы не выходить за пределы вектора
                            // The Index 0 race advances exactly one tick, while the other races
                            // advance until they are not left of the row's scale race.
                            if (plot.Index == 0)
                            {
                                plot.SmartX += plot.TimeStretch;
                                continue;
                            }
                            while (plot.SmartX < row_plotView.ScaleRace.SmartX)
                                plot.SmartX += plot.TimeStretch;
                        }
                    }
                }
                #endregion
                
                {
                    DrawDirection = -1;
                    OptimizedPolylineLocal = false;

                    bool Refill = false;
                    // The left border is the current left edge minus PixelScroll_Step, and each
                    // race draws from its SmartX back to it. Example: relative view 400 and step
                    // 20 give N_X 380; SmartX 400 at TimeStretch 2 gives 11 ticks, and the Index 0
                    // race sets N_X back to 380.
                    foreach (ViewCompound row_plotView in Compound.View_List)       
                    {
                        #region TicEstim
                        foreach (SampleSequenceRace plot in row_plotView.Races)
                        {
                            plot.RenderTicCount = 0;
                        }
                        _view_X = view_X - PageX;
                        int ps = PixelScroll_Step;
                        N_X = (_view_X - ps).Value;
                        Sm = 0;
                        foreach (SampleSequenceRace plot in row_plotView.Races)
                        {
                            Sm = plot.SmartX - N_X;
                            if (Sm > 0)
                            {
                                plot.RenderTicCount = CommonProc.CeilUp(Sm / plot.TimeStretch) + 1;
                                if (plot.RenderTicCount > 0)
                                    Refill = true;
                                if (plot.Index == 0)
                                {
                                    Sm = ((plot.RenderTicCount - 1) * plot.TimeStretch);
                                    N_X = plot.SmartX - Sm;
                                }
                            }
                            else
                            {
                                if (plot.Index == 0)
                                    break;
                            }
                        }
                        #endregion
                    }
                    if (Refill)
                    {
                        Redraw_Core(true, true);
                    }

                    // The offset moves back by the step and is clamped at 0, and viewTic_float is
                    // recomputed from the result.
                    view_X = view_X - PixelScroll_Step;
                    if (view_X < 0)
                        view_X = 0;
                    viewTic_float = view_X.Value / Compound.View_List[0].ScaleRace.TimeStretch;
                }
            }


            // InstantRender presents the frame at once; otherwise Invalidate lets WinForms repaint
            // the control on its next paint cycle.
            if (PresentEnabled)
            {
                if (PlotPar.InstantRender)
                    Present(true);
                else
                    this.Invalidate();
            }
        }
    }
}
