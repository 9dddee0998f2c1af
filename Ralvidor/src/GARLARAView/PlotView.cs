/*
 * Converts between sample ticks, view X pixels and vertical altitude, steps through printed page
 * intervals, and paints the chart's background layers through the shared Renderer: the fill,
 * occurrence highlights, watermark tiles, and zero-axis or grid lines. A tick offset is scaled by
 * the primary data view's TimeStretch into view X, PageX is subtracted to get back-area X, and
 * that X is clamped to the FirstBackX..LastBackX strip being repainted. Every drawing method reads
 * FirstBackX, LastBackX, PageX and the fill band from GetFillTop/GetFillBottom, so they use
 * whatever values were set before the call. Highlights are painted unclustered first, then
 * clustered, then markers. Watermark painting records how far it has covered in
 * VacantWaterMark_BackX, so repeated redraws in one direction start where the last one stopped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Remoting.Contexts;
using System.Threading;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;
using Ralvidor.Render;

namespace Ralvidor.GARLARAView {
    [Synchronization(true)]
    public partial class PlotView : UserControl {
        private const double POSMAX = 100000d;
        /// <summary>
        /// Size of area at top of chart taken up by seconds scale.
        /// </summary>
        private int BackAreaSecondsHeight;
        private const double DataTopShiftPercent = 1.5;
        private const double DataTopShiftPercentWithoutSeconds = 2.1;
        private const double DataBottomShiftPercent = 1.5;
        public const double TopSideDetectPercent = 1.5;
        /// <summary>
        /// Uses the seconds-scale height when one is reserved; otherwise uses 1.5% of the view
        /// height, e.g. a 600-pixel view gives 9 after FloorDown.
        /// </summary>
        public int GetTopSideDetectY() {
            if (BackAreaSecondsHeight > 0) { return BackAreaSecondsHeight; }
            return CommonProc.FloorDown(((this.Renderer.ViewArea.Height) * TopSideDetectPercent) / 100);
        }
        /// <summary>
        /// The general and watermark text share stamp font 0, so changing one index alone separates
        /// them.
        /// </summary>
        public const int GeneralFontStampIndex = 0;
        public const int WaterMarkFontStampIndex = 0;
        /// <summary>
        /// Stamp font index of second indication.
        /// </summary>
        public const int SecondsFontStampIndex = 1;
        /// <summary>
        /// Index of font used to display pulse-oxy.
        /// </summary>
        public const int PulseOxyFontStampIndex = 2;
        /// <summary>
        /// Style.Element entries are read by fixed index in this file: 0 as the background and
        /// neutral color, 4 as the grayscale print frame color, 6 for grid lines, 7 for the axis
        /// mode and color, and 20 for the marker color and mode.
        /// </summary>
        public DataPlotParameters PlotPar;
        public SystemParameters SysPar;
        public InputDefaultParameters InputDefPar;
        public TuningParameters TunePar;
        public PrintParameters PrintPar;
        public bool TestModeEnabled;
        public OccurrenceTemplateLibrary OccurrenceTemplateList;
        public int PrintViewX_Current;
        public int PrintTotalPages;
        /// <summary>
        /// Page tick intervals used by GetFirstViewX and GetNextViewX; null or empty makes both
        /// report -1.
        /// </summary>
        public List<TickInterval> PrintIntervalList;
        private ObsaNor.Session _session;
        public SignalWaveDetector WaveDetector;
        private long NumberScale = 0;
        private long ClearScale_int = 0;
        private double GlobalGridScale = 0;
        private int GridSubdivisions;
        internal Cursor CursorLabelSet;
        internal Cursor CursorLabelSearch;
        internal Cursor CursorLabelDetect;
        internal Cursor CursorLabelLocked;
        internal Cursor CursorMeasureScan;
        internal Cursor CursorMeasureRange;
        internal Cursor CursorMeasureComb;
        internal Cursor CursorClusterMove;
        private const int DirCursorCount = 4;
        private DataEvent EventMask;
        public Bitmap OccurrenceSkinBmp;
        private const int EdgeDrawThreshold = 7;
        private int CurrentActiveViewHashCode;
        private string WaterMarkSpriteText;
        private const int SleepStageSpriteBaseFontSize = 18;
        private bool PowerModeUpdateRequested = false;
        internal ThreadSupportProcess ScrollProcess;
        internal bool SwitchingDirection = false;
        private ManualResetEvent EventBreak;
        private ManualResetEvent EventStopped;
        private long _lastBroadcastViewTick;
        const int SleepStagesColorsMax = 100;
        List<SleepStageEntry> IndexedSleepStageList;
        public RendererBase Renderer;
        private const int ResolutionMax = 4096;
        public bool Overflowing;
        private bool OptimizedPolylineLocal;
        private const int EventLevelsMax = 8;
        private DataEventStyle[] eventStyle;
        private int EventBaseHeight;
        private int EventBaseHeightHalf;
        private uint RecColor;
        private long ViewTickGridSnap = -1;
        private double lasttimestretch;
        ScrollPositionBoundsDual telescopeBounds;
        public int BackAreaComplexTopShift { get; private set; }
        public int BackAreaComplexBottomShift { get; private set; }
        public int BackAreaFooterHeight { get; private set; }
        DelayedQueue<ScrollPos> QueueTask;
        SynchronizationContext QueueContext;
        /// <summary>
        /// Its sign picks which side DrawWaterMark trims and records: zero or positive means
        /// painting moves right, negative means it moves left.
        /// </summary>
        private Int32 DrawDirection;
        private int? view_X;
        private double viewTic_float;
        /// <summary>
        /// Returns the view X of the first page interval's start, or -1 when there is no interval
        /// list or it is empty.
        /// </summary>
        public long GetFirstViewX() {
            if (PrintIntervalList == null) {
                return -1;
            } else {
                if (PrintIntervalList.Count > 0) {
                    return TicToViewX(PrintIntervalList[0].Start);
                } else {
                    return -1;
                }
            }
        }
        /// <summary>
        /// Finds the interval that holds CurrentViewX and returns the next page's X. If the page
        /// fits inside that interval, this is CurrentViewX + CurrentViewWidth. If it would
        /// overflow, it is the start of the following interval, or -1 when none follows. Example
        /// with intervals at view X 0..1000 and 1500..3000: X 800 with width 300 overflows, so the
        /// width is cut to 200 and 1500 is returned. X 800 with width 100 and ViewXEdge 0 returns
        /// 900.
        /// </summary>
        public long GetNextViewX(long CurrentViewX, long ViewXEdge, ref long CurrentViewWidth) {
            if (PrintIntervalList == null) { return -1; }
            var lastpage = false;
            var nextX = CurrentViewX + CurrentViewWidth;
            for (var i = 0; i < PrintIntervalList.Count; i++) {
                var item = PrintIntervalList[i];
                var nextstart = TicToViewX(item.Start);
                var nextend = TicToViewX(item.Stop);
                if (CurrentViewX >= nextstart && CurrentViewX < nextend) {//При наличии перекрытий нужно учитывать не только начало.
                    //Если текущая страница превышает границу региона
                    var RegionSwitchShift = false;
                    // CurrentViewWidth is passed by ref, so the caller's page width is shortened
                    // to end exactly at the interval boundary.
                    if (CurrentViewX + CurrentViewWidth > nextend) {
                        RegionSwitchShift = true;
                        CurrentViewWidth = (int)(nextend - CurrentViewX);
                    }
                    if (ViewXEdge > 0) { //Определить попадаем ли мы при сдвиге вправо на указанный отступ в соседний регион.
                        if (CurrentViewX + CurrentViewWidth + ViewXEdge > nextend) {
                            RegionSwitchShift = true;
                        }
                    }
                    if (!RegionSwitchShift) {
                        break;
                    } else {
                        // An overflowing page in the last interval marks the final page, which
                        // makes the method return -1.
                        if (i + 1 < PrintIntervalList.Count) {
                            nextX = (int)TicToViewX(PrintIntervalList[i + 1].Start);
                            break;
                        } else {
                            lastpage = true;
                            break;
                        }
                    }
                }
            }
            // When no interval contains CurrentViewX, the loop ends without a match and the plain
            // CurrentViewX + CurrentViewWidth is returned.
            if (lastpage) {
                return -1;
            }
            return nextX;
        }
        /// <summary>
        /// Returns the Y value of the top of the fill area on the screen.
        /// </summary>
        public int GetFillTop() {
            return Renderer.BackArea.Top + BackAreaSecondsHeight;
        }
        /// <summary>
        /// Bottom of the fill band: the back area's bottom edge minus the footer, so fills stop
        /// above the footer.
        /// </summary>
        public int GetFillBottom() {
            return Renderer.BackArea.Top + Renderer.BackArea.Height - BackAreaFooterHeight;
        }
        /// <summary>
        /// Returns the middle of the active area in the coordinates of the "display page."
        /// </summary>
        internal int GetRenderAreaHalf() {
            // Midpoint between the complex top and bottom shifts, in back-area coordinates.
            // Example: height 600, top shift 40, bottom shift 60 gives 500 * 0.5 + 40 = 290.
            return (int)((this.Renderer.BackArea.Height - BackAreaComplexTopShift - BackAreaComplexBottomShift) * 0.5) + BackAreaComplexTopShift;
        }
        /// <summary>
        /// Converts Altitude (expressed in maximum amplitude units) to Y coordinates
        /// </summary>
        internal int AltitudeToY(int Alt) {
            // Altitude runs 0..10000 over the span between the seconds scale and the footer.
            // Example: ViewArea height 600, footer 40, seconds 60 gives a span of 500, so Alt 5000
            // maps to Top + 250 + 60.
            var Span = this.Renderer.ViewArea.Height - BackAreaFooterHeight - BackAreaSecondsHeight;
            return Renderer.BackArea.Top + Span * Alt / 10000 + BackAreaSecondsHeight;
        }
        /// <summary>
        /// Inverse of AltitudeToY, but it uses BackArea.Height for the span and does not subtract
        /// BackArea.Top. Results are clamped to 0..10000. Example: span 500, seconds 60, Y 310
        /// gives 250 * 10000 / 500 = 5000.
        /// </summary>
        internal int YToAltitude(int Y) {
            var span = this.Renderer.BackArea.Height - BackAreaFooterHeight - BackAreaSecondsHeight;
            int alt = (Y - BackAreaSecondsHeight) * 10000 / span;
            if (alt < 0) { alt = 0; }
            if (alt > 10000) { alt = 10000; }
            return alt;
        }
        /// <summary>
        /// Tick 0 returns 0 directly. Other ticks are scaled by the first race's TimeStretch: tick
        /// 1001 at stretch 0.5 gives 500.5 before FloorDown.
        /// </summary>
        public long TicToViewX(long Tic) {
            if (Tic == 0) { return 0; }
            var race = this.Compound.PrimaryDataView.Races[0];
            return CommonProc.FloorDown(Tic * race.TimeStretch);
        }
        public double TicToViewXFloating(double Tic) {
            var race = this.Compound.PrimaryDataView.Races[0];
            return Tic * race.TimeStretch;
        }
        /// <summary>
        /// The reverse conversion divides by ScaleRace.TimeStretch rather than
        /// Races[0].TimeStretch, so a round trip only matches when both stretches agree.
        /// </summary>
        public long ViewXToTic(long ViewX) {
            return CommonProc.FloorDown(ViewX / this.Compound.PrimaryDataView.ScaleRace.TimeStretch);
        }
        
        #region Read-only decorative area
        /// <summary>
        /// Non-exact variant of WhithinOblivionArea, used when a range test is enough.
        /// </summary>
        private bool WithinOblivionArea(long offset) {
            if (WhithinOblivionArea(offset, Exact: false)) { return true; }
            return false;
        }
        /// <summary>
        /// Reports whether tick offset lies in the area left of the current page position while
        /// data is being input. Outside input, or with InputScrollMode 1, it returns false. The
        /// back strip plus PageX gives pixel bounds x1..x2, which may be pulled left by one view
        /// width and are then converted to ticks. Exact mode tests ticStop &lt;= offset &lt;
        /// ticPos; otherwise it tests ticStart &lt;= offset &lt; ticPos.
        /// </summary>
        public bool WhithinOblivionArea(long offset, bool Exact) {
            if (!Compound.SessionLink.Parameters.Inputing || this.PlotPar.InputScrollMode == 1) { return false; }
            bool ret = false;
            int x1 = FirstBackX + this.PageX.Value;
            int x2 = LastBackX + this.PageX.Value;
            int viewX1 = GetViewX().Value;
            bool viewX1OverLeft = false;
            int viewX2 = viewX1 + Renderer.ViewArea.Width;
            if (viewX1 < this.FirstBackX + this.PageX) { viewX1OverLeft = true; }
            bool viewX2OverRight = false;
            if (viewX2 < this.LastBackX + this.PageX) { viewX2OverRight = true; }
            // Exact mode shifts each bound on its own flag, while the non-exact branch shifts both
            // bounds only when both flags are set.
            if (Exact) {
                if (viewX1OverLeft) {
                    x1 -= Renderer.ViewArea.Width;
                }
                if (viewX2OverRight) {
                    x2 -= Renderer.ViewArea.Width;
                }
            } else {
                if (viewX2OverRight && viewX1OverLeft) {
                    x1 -= Renderer.ViewArea.Width;
                    x2 -= Renderer.ViewArea.Width;
                }
            }
            // Pixel bounds become ticks by dividing by the first race's TimeStretch. Example:
            // stretch 2, x1 1200 and PageX 2000 give ticStart 600 and ticPos 1000.
            var race = Compound.PrimaryDataView.Races[0];
            var ticStart = CommonProc.FloorDown(x1 / race.TimeStretch);
            var ticStop = CommonProc.FloorDown(x2 / race.TimeStretch);
            var ticPos = CommonProc.FloorDown(this.PageX.Value / race.TimeStretch);
            var startWithin = false;
            if (offset >= ticStart) { startWithin = true; }
            var stopWithin = false;
            if (offset >= ticStop) { stopWithin = true; }
            var posWithin = false;
            if (offset < ticPos) { posWithin = true; }
            if (Exact) {
                if (stopWithin && posWithin) { ret = true; }
            } else {
                if (startWithin && posWithin) { ret = true; }
            }
            return ret;
        }
        #endregion
        /// <summary>
        /// Printing without a colored background skips the fill entirely, leaving the paper white.
        /// </summary>
        private void DrawBackground(bool Transparent) {
            if (Renderer.PlatformType == RendererType.Print && !PrintPar.ColorBackground) {
                return;
            }
            int FillTop = GetFillTop();
            int FillBottom = GetFillBottom();
            uint BackColor = PlotPar.Style.Element[0].Col.ToUint();
            if (Transparent) {
                // Clearing the top byte keeps the RGB value and zeroes the high byte that the
                // alpha-aware fill modes read.
                BackColor &= 0xffffff;
            }
            Renderer.SetBrush(BackColor, ColorCombinationMode.Uniform);
            // Only a strip narrower than the view, or any print, is filled rectangle by rectangle;
            // a full-width redraw on screen uses Purge instead.
            if (LastBackX - FirstBackX < Renderer.ViewArea.Width || (Renderer.PlatformType == RendererType.Print)) {
                Renderer.Fill(Renderer.BackArea.Left + FirstBackX, FillTop, Renderer.BackArea.Left + LastBackX, FillBottom);
            } else {
                Renderer.Purge();
            }
        }
        /// <summary>
        /// X1 and X2 are back-area relative; the renderer's left edge is added here, and the brush
        /// already set by the caller is used.
        /// </summary>
        private void DrawBackgroundPortion(int X1, int X2, int Y1, int Y2) {
            Renderer.Fill(Renderer.BackArea.Left + X1, Y1, Renderer.BackArea.Left + X2, Y2);
        }
        /// <summary>
        /// Horizontal limits, relative to the back area, of the strip being repainted; every
        /// highlight, watermark and axis line is clamped to them.
        /// </summary>
        private int FirstBackX;
        private int LastBackX;
        private int? VacantGeneralBackX;
        private int? VacantRecord_BackX;
        /// <summary>
        /// Back-area X up to which watermark tiles have already been painted; null means nothing is
        /// painted yet.
        /// </summary>
        private int? VacantWaterMark_BackX;
        private int? LastScaleTic;
        private long? LastScaleSecondTic;
        private int? OccurrenceBackgroundExtentBackX;
        internal long RequestRenderTicCount;
        internal DataReadMode ReadModeGuide;
        private const int BackgroundPortionMin = 7;
        /// <summary>
        /// Artifacts return their frame color unchanged and leave ColorMode as the caller set it.
        /// Every other occurrence sets ColorMode, and its color is either given a fixed high byte
        /// (advanced alpha blending) or dissolved toward the background color.
        /// </summary>
        private uint GetBackgroundPortionColor(GraphicOccurrence Occ, ref ColorCombinationMode ColorMode) {
            var color = 0x0u;
            var frameColor = Occ.FrameColor;
            if (Occ.GlobalType == GlobalOccurrenceType.ObjectArtifact) {
                return (frameColor); //непрозрачный
            }
            if (Occ.GlobalType == GlobalOccurrenceType.ObjectMarkers) {
                // Markers take their color from style element 20 instead of the occurrence's own
                // frame color.
                frameColor = PlotPar.Style.Element[20].Col.ToUint();
            }
            var dissolve = 0x14;
            ColorMode = ColorCombinationMode.Blended;
            // In print, grayscale swaps in style element 4 with a dissolve of 5, and the mode is
            // forced to Uniform for both color and grayscale.
            if (Renderer.PlatformType == RendererType.Print) {
                if (PrintPar.GrayScale) {
                    frameColor = PlotPar.Style.Element[4].Col.ToUint();
                    dissolve = 5;// грубый перевод
                }
                ColorMode = ColorCombinationMode.Uniform; //печать наклонной подсветки чересчур трудоемка при неприменимости фильтра
            } else {
                if (WatermarkSecondarySurfaceMode) {
                    ColorMode = ColorCombinationMode.BlendedOnTransparent;
                }
            }
            // With alpha blending available, the top byte is replaced by 0x30, or 0x4a for the
            // occurrence currently captured by OperationMan.
            if (Renderer.AdvancedAlphaBlending) {
                var overalphabackground = 0x30000000u;
                if (OperationMan.OccurrenceCapture == Occ) {
                    overalphabackground = 0x4a000000;
                } //it won't work for print since it requires an alpha blending mode
                color = (frameColor & 0xffffff) | overalphabackground;
            } else {
                // Without alpha blending, the captured occurrence is dissolved with 0x1e instead
                // of 0x14, but only when the capture includes the Custom feature.
                if ((OperationMan.OccurrenceCapture == Occ) && ((OperationMan.CaptureFeature & Feature.Custom) > 0)) {
                    dissolve = 0x1e;
                }
                // The dissolve target is the plot background, or opaque white when printing
                // without a colored background, so the tint matches what is actually under it.
                var neutralcolor = PlotPar.Style.Element[0].Col.ToUint();
                if (Renderer.PlatformType == RendererType.Print && !PrintPar.ColorBackground) {
                    neutralcolor = 0xffffffff;
                }
                color = GraphicUtility.GetDissolveColor(frameColor, neutralcolor, dissolve, false);
            }
            return color;
        }
        /// <summary>
        /// Nothing is drawn when occurrences are disabled or TailDrawList is empty.
        /// </summary>
        private void DrawBackgroundHighlights() {
            if (!CanDrawOccurrences()) { return; }
            if (this.TailDrawList.Count == 0) { return; }
            int FillTop = GetFillTop();
            int FillBottom = GetFillBottom();
            // Unclustered tails are painted first and clustered ones second, so clustered
            // highlights end up on top.
            DrawBackgroundHighlights(TailDrawList, false, FillTop, FillBottom);
            DrawBackgroundHighlights(TailDrawList, true, FillTop, FillBottom);
            // The markers highlight is drawn last, and only when both low bits of its
            // IntervalState are set (value & 3 == 3).
            if (Compound.SessionLink.Depository.MarkersOccurrence != null && (Compound.SessionLink.Depository.MarkersOccurrence.Tail.IntervalState & 3) == 3) {
                DrawBackGroundHighlights(ObjMarkers, false, FillTop, FillBottom);
            }
        }
        /// <summary>
        /// Markers are excluded here because DrawBackgroundHighlights paints them separately after
        /// both passes.
        /// </summary>
        private void DrawBackgroundHighlights(List<Sprite> SpriteList, bool DrawClustered, int TopY, int BottomY) {
            foreach (var obj in SpriteList) {
                if (obj.Occurrence_Link != null) {
                    if (obj.Occurrence_Link.GlobalType != GlobalOccurrenceType.ObjectMarkers) {
                        DrawBackGroundHighlights(obj, DrawClustered, TopY, BottomY);
                    }
                }
            }
        }
        /// <summary>
        /// Filters one sprite: it needs an occurrence with a tail matching the requested cluster
        /// pass, Active status, a visible type, Highlight on, and a valid vertical zone. It then
        /// either paints each cluster of a clustered tail or one span for an unclustered tail, in
        /// back-area X clamped to FirstBackX..LastBackX.
        /// </summary>
        private void DrawBackGroundHighlights(Sprite obj, bool DrawClustered, int TopY, int BottomY) {
            //Occurrence Sprite - < Tail > - Highlight
            if (obj == null) { return; }
            if (obj.Occurrence_Link == null) { return; }
            if (obj.Occurrence_Link.Tail == null) { return; }
            if (obj.Occurrence_Link.Tail.Clustered != DrawClustered) { return; }
            if (obj.Occurrence_Link.Status != OccurrenceStatus.Active) { return; }
            if (!BoundSession.Possibilities.IsOccurenceTypeVisible(obj.Occurrence_Link.GlobalType)) { return; }
            if (!obj.Occurrence_Link.Highlight) { return; }
            // For unclustered tails, IntervalState bit 1 and bit 2 decide visibility. A
            // collapsible tail that is collapsed passes regardless of those bits.
            if (!obj.Occurrence_Link.Tail.Clustered) {
                var highlight = (obj.Occurrence_Link.Tail.IntervalState & 1) > 0;
                var higher = (obj.Occurrence_Link.Tail.IntervalState & 2) > 0;
                bool highlightcollapsed = false;
                bool highercollapsed = false;
                if (obj.Occurrence_Link.Collapsible) {
                    if (!obj.Occurrence_Link.Tail.IsCollapsed()) {
                        highlightcollapsed = highlight;
                        highercollapsed = higher;
                    } else {
                        highlightcollapsed = true;
                    }
                }
                if (!highlight && !higher && !highlightcollapsed && !highercollapsed) { return; }
            }
            // The zone rows are read from the sprite's resource only after this check; artifacts
            // in print replace them below.
            if (!obj.VerticalZoneValid) { return; }
            int Y1 = obj.Resource.ZoneTop;
            int Y2 = obj.Resource.ZoneBottom;
            var ColorMode = ColorCombinationMode.Blended;
            var GradientColor = GetBackgroundPortionColor(obj.Occurrence_Link, ref ColorMode);
            Renderer.SetBrush(GradientColor, ColorMode);
            // A clustered tail with InternalStartIndex -1 has no clusters in range and draws
            // nothing.
            if (obj.Occurrence_Link.Tail.Clustered) {
                if (obj.InternalStartIndex != -1) {
                    // Walks only the clusters from InternalStartIndex to InternalStopIndex
                    // inclusive, converting each one's offsets to back-area X.
                    for (var i = obj.InternalStartIndex; i <= obj.InternalStopIndex; i++) {//внутренние фрагменты со сдвинутой границей.
                        TailCluster current = obj.Occurrence_Link.Tail.Clusters.Items[i];
                        int begin;
                        int end;
                        // Outside input mode, collapsed offsets are used and fully collapsed
                        // clusters (CollapsedState 1) are skipped. During input, expanded input
                        // offsets are used instead.
                        if (!Compound.SessionLink.Parameters.Inputing) {
                            if (current.CollapsedState == 1) { continue; } //целиком за кадром, не следует рисовать
                            var offsetstart = current.CollapsedOffsetStart;
                            var offsetstop = current.CollapsedOffsetStop;
                            // Swapping guards against reversed collapsed offsets, so begin is
                            // never to the right of end.
                            if (offsetstart > offsetstop) {
                                offsetstart = current.CollapsedOffsetStop; 
                                offsetstop = current.CollapsedOffsetStart;
                            }
                            begin = CommonProc.FloorDown(offsetstart * Compound.PrimaryDataView.ScaleRace.TimeStretch) - PageX.Value;
                            // A cluster starting past the right edge ends the whole method, not
                            // just this cluster, so later clusters in the range are not visited.
                            if (begin > LastBackX) {
                                 return;  
                            }
                            // long.MaxValue marks an open-ended cluster; its end is taken from the
                            // overall view width rather than from an offset.
                            if(current.ExpandedOffsetStop != long.MaxValue) {
                                end = CommonProc.FloorDown(offsetstop * Compound.PrimaryDataView.ScaleRace.TimeStretch) - this.PageX.Value;
                                if (end < this.FirstBackX) {
                                    continue;
                                }
                            } else {
                                end = CommonProc.CeilUp(this.ViewAreaWidthOverall_Precised);
                            }
                        } else {
                            // During input the same rules apply to the expanded input offsets, and
                            // an open end becomes int.MaxValue, which the clamp below cuts to
                            // LastBackX.
                            begin = CommonProc.FloorDown(current.ExpandedInputOffsetStart * Compound.PrimaryDataView.ScaleRace.TimeStretch) - this.PageX.Value;
                            if (begin > LastBackX) {  
                                return;
                            }
                            if(current.ExpandedInputOffsetStop != long.MaxValue) {
                                end = CommonProc.FloorDown(current.ExpandedInputOffsetStop * Compound.PrimaryDataView.ScaleRace.TimeStretch) - PageX.Value;
                                if (end < this.FirstBackX) { 
                                    continue;
                                }
                            } else {
                                end = int.MaxValue;
                            }
                        }
                        // The unclamped start is kept so a stage label or sprite stays anchored to
                        // the true cluster start even when the fill is clipped at FirstBackX.
                        var displaybegin = begin;
                        if (begin < FirstBackX) {
                            begin = FirstBackX;
                        }
                        if (end > LastBackX) {
                            end = LastBackX;
                        }
                        // Event clusters get no fill, sleep stages and artifacts are drawn by
                        // their own cases, and all other types fall through to the plain zone fill
                        // after the switch.
                        switch (obj.Occurrence_Link.GlobalType) {
                            case GlobalOccurrenceType.ObjectEvent:
                                continue;
                            case GlobalOccurrenceType.ObjSleepStagePortion:
                                // A cluster whose stage entry no longer exists is skipped instead
                                // of drawn with stale data.
                                var stageentry = GetSleepStageEntry(current.ID);
                                if (stageentry == null) { // В случае удаления группы событий. группы нет, а спрайты ещё не перестроены.
                                    continue;
                                }
                                // Strip height is SleepStagesHighlightHeight scaled by the
                                // renderer's ScaleFactor, and the stage's own color replaces the
                                // brush color.
                                var height = CommonProc.FloorDown(this.SleepStagesHighlightHeight * this.Renderer.ScaleFactor);
                                GradientColor = stageentry.Color.ToUint();
                                if (stageentry.SpriteIndex != -1) {
                                    if (Renderer.PlatformType == RendererType.Print) {
                                        System.Drawing.Color basecolor = stageentry.Color.ToColor();
                                        if (PrintPar.GrayScale) {
                                            basecolor = System.Drawing.Color.Gray;
                                        }
                                        // Printing draws with GDI+ directly: the renderer's
                                        // context 0 is released first and recaptured after
                                        // drawing, so the two do not draw at the same time.
                                        Renderer.ReleaseGraphicContext(0);
                                        using (var clip = new System.Drawing.Region(Renderer.BackArea))
                                            Renderer.GraphicsOverride.Clip = clip;
#pragma warning disable CA1416 // Validate platform compatibility
                                        // A small right triangle sits at the stage start on the
                                        // bottom edge: a vertical leg of height/2, a base of
                                        // height/2, then the stage's short name in bold 18 point
                                        // above it.
                                        var arrowbody = new System.Drawing.Drawing2D.GraphicsPath();
                                        arrowbody.AddPolygon(new Point[] {
                                            new Point(Renderer.BackArea.Left + begin, BottomY - height / 2),
                                            new Point(Renderer.BackArea.Left + begin + height / 2, BottomY),
                                            new Point(Renderer.BackArea.Left + begin, BottomY) });
                                        var stampfont = Renderer.Stamp[0];
                                        System.Drawing.Brush basebrush = new System.Drawing.SolidBrush(basecolor);
                                        Renderer.GraphicsOverride.FillPath(basebrush, arrowbody);
                                        // The font name comes from the pulse-oximetry style font,
                                        // and the text is measured so its bottom sits on BottomY.
                                        using (Font sleepstagesecondarystamp = new Font(PlotPar.Style.GetElementFont(DataPlotElementFontType.PulseOxymetryFontIndex).Name, 18, FontStyle.Bold)) {
                                            var shorttext = stageentry.IdentificationNameShort;
                                            var size = Renderer.GraphicsOverride.MeasureString(shorttext, sleepstagesecondarystamp);
                                            Renderer.GraphicsOverride.DrawString(stageentry.IdentificationNameShort,
                                                sleepstagesecondarystamp, basebrush, Renderer.BackArea.Left + displaybegin, BottomY - size.Height, stampfont.StringFormat);
                                        }
                                        basebrush.Dispose();
                                        arrowbody.Dispose();
                                        Renderer.GraphicsOverride.ResetClip();
#pragma warning restore CA1416 // Validate platform compatibility
                                        Renderer.CaptureGraphicContext(0);
                                        continue;
                                    } else {
                                        // On screen, a vertical gradient strip is drawn from the
                                        // clamped begin to end. The stage sprite is pasted at the
                                        // unclamped start only if part of it lies inside the strip
                                        // and it is deployed.
                                        var ForePen = PlotPar.Style.Element[0].Col.ToUint();
                                        Renderer.SetPen(ForePen, ColorCombinationMode.Blended, PenLineStyle.Solid);
                                        Renderer.SetBrush(GradientColor, ColorCombinationMode.Blended);
                                        Renderer.FillGradient(Renderer.BackArea.Left + begin, BottomY - height, Renderer.BackArea.Left + end, BottomY, GradientFillMode.Vertical);
                                        var res = Renderer.GetServiceGraphicResource(stageentry.SpriteIndex);
                                        if (res == null || displaybegin + res.Width < FirstBackX || displaybegin >= LastBackX) {
                                            continue;
                                        }
                                        if (!res.Deployed) {
                                            continue;
                                        }
                                        // The sprite is lifted by half the unscaled highlight
                                        // height above the bottom edge.
                                        Renderer.PasteGraphicResource(res,
                                            Renderer.BackArea.Left + displaybegin,
                                            BottomY - res.Height - this.SleepStagesHighlightHeight / 2);
                                    }
                                }
                                continue;
                            case GlobalOccurrenceType.ObjectArtifact:
                                if (Renderer.PlatformType == RendererType.Print) {
                                    // In print, the artifact band is repositioned by altitude.
                                    // With ScaleFactor 1 and Altitude 2, linq is 7 and renderlinq
                                    // is 4.76, so Y1 = TopY + FloorDown(18.76) and the band is
                                    // about 4.76 pixels tall.
                                    var linq = 7d * this.Renderer.ScaleFactor;
                                    var renderlinq = linq * 0.68;
                                    Y1 = TopY + CommonProc.FloorDown((obj.Occurrence_Link.Altitude * linq + renderlinq));
                                    Y2 = CommonProc.FloorDown(Y1 + renderlinq);
                                }
                                // In test mode, odd cluster indexes are drawn 20 pixels lower so
                                // neighbouring clusters can be told apart.
                                if (TestModeEnabled) {
                                    if (i % 2 == 1) {
                                        Renderer.Fill(Renderer.BackArea.Left + begin, Y1 + 20, Renderer.BackArea.Left + end, Y2 + 20);
                                    } else {
                                        Renderer.Fill(Renderer.BackArea.Left + begin, Y1 + 0, Renderer.BackArea.Left + end, Y2);
                                    }
                                } else {
                                    Renderer.Fill(Renderer.BackArea.Left + begin, Y1 + 0, Renderer.BackArea.Left + end, Y2);
                                }
                                continue;

                        }
                        // Default cluster fill uses the whole vertical zone of the sprite.
                        Renderer.Fill(Renderer.BackArea.Left + begin, Y1, Renderer.BackArea.Left + end, Y2);
                    }
                    // Clustered tails finish here; the unclustered path below is not reached for
                    // them.
                    return;
                }
            } else {
                // Unclustered artifacts and sleep stages are not filled. Markers are filled only
                // on screen, outside input, when a markers occurrence exists and style element 20
                // has mode 1.
                var Draw = false;
                switch (obj.Occurrence_Link.GlobalType) {
                    case GlobalOccurrenceType.ObjectMarkers:
                        if (!Compound.SessionLink.Parameters.Inputing && Renderer.PlatformType != RendererType.Print && Compound.SessionLink.Depository.MarkersOccurrence != null && this.PlotPar.Style.Element[20].Mode == 1) {
                            Draw = true;
                        }
                        break;
                    case GlobalOccurrenceType.ObjSleepStagePortion:
                    case GlobalOccurrenceType.ObjectArtifact:
                        break;
                    default:
                        Draw = true;
                        break;
                }
                if (Draw) {
                    // A start at or beyond TotalCollapsedSampleCountMax lies past the recorded
                    // data, so nothing is drawn. A stop beyond it is clamped to that maximum.
                    var oS = obj.Occurrence_Link.Tail.CollapsedOffsetStart;
                    if (oS >= Compound.SessionLink.Parameters.TotalCollapsedSampleCountMax) {
                        return;
                    }
                    int begin = CommonProc.FloorDown(oS * Compound.PrimaryDataView.ScaleRace.TimeStretch) - this.PageX.Value;
                    if (begin > LastBackX) {
                        return;
                    }
                    var oE = obj.Occurrence_Link.Tail.CollapsedOffsetStop;
                    if (oE >= Compound.SessionLink.Parameters.TotalCollapsedSampleCountMax) {
                        oE = Compound.SessionLink.Parameters.TotalCollapsedSampleCountMax;
                    }
                    int end = CommonProc.FloorDown(oE * Compound.PrimaryDataView.ScaleRace.TimeStretch) - this.PageX.Value;
                    if (end < FirstBackX) {
                        return;
                    }
                    if (begin < FirstBackX) {
                        begin = FirstBackX;
                    }
                    if (end > LastBackX) {
                        end = LastBackX;
                    }
                    // After clamping, an occurrence that ends exactly at FirstBackX still gets a
                    // one-pixel-wide fill, because begin equals end.
                    if (end >= begin) {
                        DrawBackgroundPortion(begin, end, Y1, Y2);
                    }
                }
            }
        }
        /// <summary>
        /// Watermarks are skipped in print, during input, and when WaterMarkMode is 0.
        /// </summary>
        private void DrawViewWaterMarks() {
            var resindex = Renderer.WaterMarkGraphicResourceIndex;
            if (Renderer.PlatformType == RendererType.Print) {
                return; //пока избежать интерполяции 
            }
            if (!Compound.SessionLink.Parameters.Inputing && (Compound.SessionLink.Parameters.WaterMarkMode != 0)) {
                DrawWaterMark(Renderer.BackArea.Left + FirstBackX, Renderer.BackArea.Left + LastBackX, resindex);
            }
        }
        /// <summary>
        /// Avoids repainting tiles already drawn in this direction. Example: painted up to 500
        /// while moving right, a request for 300..900 draws only 500..900 and records 900. Moving
        /// left, X2 is trimmed instead and X1 is recorded.
        /// </summary>
        private void DrawWaterMark(int X1, int X2, int ResourceIndex) {
            if (DrawDirection >= 0) {
                if (VacantWaterMark_BackX != null && X1 < VacantWaterMark_BackX) {
                    X1 = VacantWaterMark_BackX.Value;
                }
                DrawWaterMarkSection(X1, X2, ResourceIndex);
                VacantWaterMark_BackX = X2;
            } else {
                if (VacantWaterMark_BackX != null && X2 > VacantWaterMark_BackX) {
                    X2 = VacantWaterMark_BackX.Value;
                }
                DrawWaterMarkSection(X1, X2, ResourceIndex);
                VacantWaterMark_BackX = X1;
            }
        }
        /// <summary>
        /// Paints two staggered rows of the watermark resource, each tiled horizontally every
        /// StampPitch pixels and repeated vertically every third of the fill height. Tiles are
        /// sliced so that only columns X1..X2 are drawn.
        /// </summary>
        private void DrawWaterMarkSection(int X1, int X2, int ResourceIndex) {
            if (Compound.SessionLink.Parameters.EmitterChannelCount == 0) {
                return;
            }
            if (Compound.SessionLink.Parameters.ValidChannelCount == 0) {
                return;
            }
            var stampfont = Renderer.Stamp[WaterMarkFontStampIndex];
            var res = Renderer.GetServiceGraphicResource(ResourceIndex);
            var FillBottom = GetFillBottom();
            var FillTop = GetFillTop();
            var OffsetX = 0;
            // On the main surface, tiles are anchored to page coordinates through PageX, so they
            // do not move with scrolling; the secondary surface uses offset 0.
            if (!WatermarkSecondarySurfaceMode) {
                OffsetX = PageX.Value;
            }
            var delta = 3;
            // Fill height is split into three bands; a band of zero or less height means there is
            // no room, so nothing is drawn.
            var stepY = (FillBottom - FillTop) / delta;
            if (stepY <= 0) {
                return;
            }
            // The first row starts half a band below FillTop, e.g. a fill of 300 from FillTop 60
            // gives stepY 100 and a first Y of 110.
            var Y = FillTop + stepY - (stepY / 2);
            var ForeColor = System.Drawing.Color.White;
            // Pixels per inch divided by 25.4 gives pixels per millimetre, so the pitch is 100 mm.
            // At 96 dpi this is 377.95, which FloorDown turns into 377.
            var StampPitch = CommonProc.FloorDown(Renderer.CorrectedDpiX * 10d / 25.4f * 10d);
            // The second row is shifted right by half a pitch and down by half a band, which
            // staggers it against the first.
            for (var Z = 0; Z < 2; Z++) {
                var RowOffsetX = OffsetX;
                if (Z == 1) {
                    RowOffsetX += StampPitch / 2;
                }
                var X = X1;
                var BoundReached = false;
                do {
                    // Snaps X down to the tile grid in shifted coordinates. With pitch 377, offset
                    // 0 and X 500, start is 377, Max is 754, and the slice begins at column 123 of
                    // the resource.
                    var start = (RowOffsetX + X) / StampPitch * StampPitch - RowOffsetX; //по границам интервалов водяных знаков
                    var inf = start;
                    var Max = start + StampPitch;
                    // Reaching X2 marks the last tile; the inner loop still runs once for it
                    // before stopping.
                    if (Max >= X2) {
                        BoundReached = true; // последняя или единственная группа точек
                    }
                    if (inf < X1) {
                        inf = X1;
                    }

                    if (Max > X2) {
                        Max = X2;
                    }
                    // Source columns are clipped to the resource width, so a pitch wider than the
                    // image leaves a blank gap between tiles.
                    int begin = inf - start;
                    if (begin > res.Width) {
                        begin = res.Width;
                    }
                    int end = Max - start;
                    if (end > res.Width) {
                        end = res.Width;
                    }
                    if (end > begin) {
                        var YPos = Y + (Z * (stepY / 2));
                        System.Drawing.Rectangle region;
                        // The do-while always pastes at least one copy, then repeats downward
                        // every stepY until the next copy would cross FillBottom.
                        do {
                            region = new System.Drawing.Rectangle(begin, 0, end - begin, res.Height);
                            Renderer.PasteGraphicResource(res, X, YPos, region);
                            YPos = YPos + stepY;
                        }
                        while (YPos < FillBottom - region.Height);
                    }
                    X = Max;
                } while (!BoundReached);
            }
        }

        /// <summary>
        /// Style element 7's mode picks the drawing. Mode 1 draws a zero line per visible channel;
        /// mode 2 draws a horizontal grid every 10 mm in element 6's color. Any other mode draws
        /// nothing.
        /// </summary>
        private void DrawAxis() {
            var FillTop = GetFillTop();
            var FillBottom = GetFillBottom();
            var AxisMode = this.PlotPar.Style.Element[7].Mode;
            var ny = 0;
            if (AxisMode == 1) {
                Renderer.SetPen(PlotPar.Style.Element[7].Col.ToUint(), ColorCombinationMode.Uniform, PenLineStyle.Solid);
                foreach (var seq in Compound.PrimaryDataView.Sequences) {
                    // Only foreground or background channels with a data index are drawn, and with
                    // a zoomed lead only the active position.
                    if (seq.CompositeChannelLink.DisplayType == LeadDisplayType.Foreground || seq.CompositeChannelLink.DisplayType == LeadDisplayType.Background) {
                        if (seq.CompositeChannelLink.DataIndex != -1) {
                            if (OperationMan.ActiveLeadZoomed && (OperationMan.ActiveLeadPositionIndex != seq.CompositeChannelLink.PositionIndex)) {
                                continue; //отображается только активный канал
                            }
                            ny = Renderer.BackArea.Top + seq.ZeroLine;
                            // Zero lines at or outside the fill band edges are skipped, so they
                            // never overdraw the seconds scale or footer.
                            if ((ny > FillTop) && (ny < FillBottom)) {
                                Renderer.Line(Renderer.BackArea.Left + FirstBackX, ny, Renderer.BackArea.Left + LastBackX, ny);
                            }
                        }
                    }
                }
            } else if (AxisMode == 2) {
                // The step is 10 mm in pixels from the vertical DPI. At 96 dpi this is about 37.8,
                // which places lines near FillTop + 37, +75, +113.
                Renderer.SetPen(PlotPar.Style.Element[6].Col.ToUint(), ColorCombinationMode.Uniform, PenLineStyle.Solid);
                var stretch = Compound.PrimaryDataView.Races[0];
                double StepY = Renderer.CorrectedDpiY * 10d / 25.4f;
                var yAccu = (double)FillTop;
                // The position is kept as a double so fractional steps do not accumulate rounding
                // error. The first line is one step below FillTop, and the loop stops before
                // reaching FillBottom.
                while (true) {
                    yAccu += StepY;
                    ny = CommonProc.FloorDown(yAccu);
                    if (yAccu >= (double)FillBottom) {
                        break;
                    }
                    Renderer.Line(Renderer.BackArea.Left + FirstBackX, ny, Renderer.BackArea.Left + LastBackX, ny);
                }
            }
        }
    }
}
