/*
 * Lays out, draws and exports topographic or ligature maps for the container's active slice, and
 * handles user input on them. Transform validates parameters, derives the zoom, measures fonts and
 * builds each section rectangle (title, description, gradient scale, margin) in the shared
 * sub-view parameters. PreRender then sets the outer offsets, DrawElement charges, converts and
 * paints each element, and PostRender places the expression control. GetCoordinateList and
 * ReinitializeInterpolationMapStructure feed electrode coordinates into the slice's map structure
 * and size each element's electrode array and grid. A progressive timer turns the
 * SuggestedResolution written by Transform into one delayed resolution-update event, and
 * CheckErrors sets the per-slice error codes that visibility and drawing read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using Ralvidor.CommonData;
using CommonProc = Ralvidor.CommonData.CommonProc;
using VisualFactorType = Ralvidor.CommonData.AppearanceParameter;
using Ralvidor.Essentials;
using MapErrorCode = Ralvidor.Essentials.MapErrorCode;
using Ralvidor.Media;
using Ralvidor.Parameters;
using Ralvidor.Processing;

namespace Ralvidor.EEG9
{
    internal partial class TopoContainer : GraphicProcessingContainer
    {
        /// <summary>
        /// Typed appearance parameters, set only through SetAppearanceParams. Transform replaces
        /// the fonts on this object, and DrawElement returns without drawing anything while it is
        /// null.
        /// </summary>
        public AppearanceParametersTopos AppearPar { get; private set; }

        /// <summary>
        /// Stores the typed reference first and then passes the same object to the base container,
        /// so font objects created later in Transform live on the instance given here.
        /// </summary>
        public void SetAppearanceParams(AppearanceParametersTopos AppearPar)
        {
            this.AppearPar = AppearPar;
            base.SetAppearanceParams(AppearPar);
        }

        /// <summary>
        /// Delay timer for progressive resolution changes. As a Windows Forms timer, its Tick is
        /// raised on the UI thread, so the handler may touch slice parameters directly.
        /// </summary>
        private System.Windows.Forms.Timer ProgressiveTimer = new System.Windows.Forms.Timer();


        /// <summary>
        /// The timer is wired up during construction, so LaunchProgresiveTimer can be called at any
        /// point after the base container is built.
        /// </summary>
        public TopoContainer(WindowLayoutParameters WindowPar)
            : base(WindowPar)
        {
            CreateProgresiveTimer();
        }

        /// <summary>
        /// Client-pixel position of the expression control, written by PostRender in Measure mode
        /// and read through ExpressionControlLeft and ExpressionControlTop. Both stay 0 until a
        /// matching element has been found.
        /// </summary>
        public int expressionControlLeft = 0;
        public int expressionControlTop = 0;

        /// <summary>
        /// Creates the timer disabled with a 500 ms interval and hooks OnProgressiveTimerTick;
        /// nothing starts it until LaunchProgresiveTimer approves a new resolution.
        /// </summary>
        private void CreateProgresiveTimer()
        {
            ProgressiveTimer = new System.Windows.Forms.Timer();
            ProgressiveTimer.Enabled = false;
            ProgressiveTimer.Interval = 500;
            ProgressiveTimer.Tick += OnProgressiveTimerTick;
        }

        /// <summary>
        /// Turns the SuggestedResolution written by Transform into an ApprovedResolution and
        /// schedules one update event. Example: a suggestion of 450 against an active resolution of
        /// 100 halves to 225 and then 112, stays 112 after clamping, and differs by 12, so 112 is
        /// approved and the timer starts.
        /// </summary>
        public void LaunchProgresiveTimer()
        {
            // Any pending update is cancelled first, so only the last call within the interval
            // fires.
            ProgressiveTimer.Stop();
            // The active slice is treated as a topographic slice; with progressive mode off, the
            // call ends with the timer already stopped and the resolution unchanged.
            var topoSliceSource = ActiveSlice as TopoProcessContainerSlice;
            if (!topoSliceSource.Pars.ActiveSubViewModePars.Progressive)
                return;
            // Only an interpolating map structure has an active resolution to compare against, so
            // any other structure ends the call here.
            var mapCalculator = topoSliceSource.MapStruct as MapCalculator;
            if (mapCalculator == null)
                return;

            // Only reacts when the suggested size differs from the current resolution by more than
            // one cell, so small resize jitter does not restart the timer.
            if (Math.Abs(topoSliceSource.Pars.ActiveSubViewModePars.SuggestedResolution - mapCalculator.ActiveResolution) > 1)
            {
                int newRes = topoSliceSource.Pars.ActiveSubViewModePars.SuggestedResolution;
                // Records whether halving happened. The two branches below apply the same 10-unit
                // threshold whichever way the value was reached.
                bool bRes = false;
                // Halves until the value is at most 200, e.g. 720 becomes 360 then 180; it is then
                // held within 25 to 200.
                while (newRes > 200)
                {
                    newRes = newRes / 2;
                    bRes = true;
                }

                // A suggestion below 25, such as 18, is raised to 25 here, because the halving
                // loop above only ever lowers values.
                CommonProc.Ensure(ref newRes, 25, 200);
                // Both branches skip the update when the clamped value is within 10 of the active
                // resolution, so a recalculation only happens for a visible change.
                if (bRes == true)
                {
                    if (Math.Abs(mapCalculator.ActiveResolution - newRes) < 10)
                        return;
                }
                else
                {
                    if (Math.Abs(newRes - mapCalculator.ActiveResolution) < 10)
                        return;
                }


                // Only the approved value is stored here; the timer delays the update event by 500
                // ms, so a burst of resizes yields one recalculation.
                topoSliceSource.Pars.ActiveSubViewModePars.ApprovedResolution = newRes;
                ProgressiveTimer.Start();
            }
        }

        /// <summary>
        /// Runs on the UI thread. The event is raised synchronously, so handlers see the
        /// ApprovedResolution stored by the launch that started this timer.
        /// </summary>
        private void OnProgressiveTimerTick(Object sender, EventArgs e)
        {
            // The timer is one-shot: it is stopped before the event so each launch produces at
            // most one update.
            ProgressiveTimer.Stop();
            FireProgressiveResolutionUpdate();
        }

        /// <summary>
        /// Raised only from the timer tick. Handlers can read the value to use from
        /// ApprovedResolution in the active sub-view parameters.
        /// </summary>
        public event EventHandler EventProgressiveResolutionUpdate;
        private void FireProgressiveResolutionUpdate()
        {
            // With no subscribers, a tick has no effect beyond stopping the timer.
            if (EventProgressiveResolutionUpdate != null)
                EventProgressiveResolutionUpdate(this, new EventArgs());
        }


        //Electrode coordinates
        
        internal enum CoordinateListMode
        {
            None,
            Monopolar,
            Ligature
        }

        /// <summary>
        /// Signature of the local index allocator in GetCoordinateList. The defaults make the last
        /// two arguments optional, so the monopolar call, which passes only a uid, skips the
        /// duplicate check.
        /// </summary>
        private delegate int GetElectrodeIndex(double Phi, double Theta, UID uid = UIDDefaultsEx.UID_INVALID, bool CheckPreviousEnabled = false);

        /// <summary>
        /// Builds the electrode coordinate list for the map structure and, along the way, writes
        /// each link's position in that list. Monopolar mode stores one index on the link itself,
        /// while ligature mode stores one index on each end point. Returns an empty list when there
        /// is no link manager.
        /// </summary>
        public List<Coordinate> GetCoordinateList(CoordinateListMode Mode)
        {
            // The anonymous allocator below captures this list, so every index it returns is a
            // position in exactly the list this method returns.
            List<Coordinate> ResultCoordList = new List<Coordinate>();
            if (LinkMan == null)
                return ResultCoordList;

            // With CheckPreviousEnabled, an electrode at the same Phi and Theta reuses its
            // existing index, so both ends of several ligatures can share one coordinate. Without
            // it, every call appends a new entry, even for duplicates.
            GetElectrodeIndex getIndex = delegate(double Phi, double Theta, UID uid, bool CheckPreviousEnabled)
            {
                // Matching uses exact double equality on both angles, so only coordinates read
                // from the same stored values collapse into one entry.
                if (CheckPreviousEnabled && ResultCoordList != null)
                {
                    for (int i = 0; i < ResultCoordList.Count; i++)
                        if (ResultCoordList[i].Phi == Phi && ResultCoordList[i].Theta == Theta)
                            return i;
                }
                Coordinate Coord = new Coordinate(Phi, Theta);
                // The uid passed in is kept on the coordinate: monopolar calls pass the end point
                // UID, and ligature calls pass the electrode's logical UID.
                Coord.uid = uid;
                ResultCoordList.Add(Coord);
                return ResultCoordList.Count - 1;
            };


            // Any mode other than Monopolar, including None, builds the ligature list.
            if (Mode == CoordinateListMode.Monopolar)
            {
                // Monopolar links get one coordinate each with no duplicate check, so two links on
                // the same electrode give two entries. A link whose first end point has no
                // electrode keeps its previous ElectrodeIndex.
                foreach (ProcessingLink Link in LinkMan.List)
                    if (Link.Monopolar)
                    {
                        Electrode Elec = Link.EndPoint[0].ElectrodeLink;
                        if (Elec != null)
                            Link.ElectrodeIndex = getIndex(Elec.Coords.Phi, Elec.Coords.Theta, Link.EndPoint[0].UID);
                    }
            }
            else
            {
                // A ligature qualifies only with exactly two end points that both carry the
                // BlockFrom subtype bit. Any link that fails a test leaves its end point indices
                // unchanged.
                foreach (ProcessingLink Link in LinkMan.List)
                    if (Link.Ligature && Link.EndPoint.Count == 2)
                    {
                        USTID TheType0 = Link.EndPoint[0].UID.GetSubType();
                        if ((TheType0 & USTID.BlockFrom) != 0)
                        {
                            USTID TheType1 = Link.EndPoint[1].UID.GetSubType();
                            if ((TheType1 & USTID.BlockFrom) != 0)
                            {
                                {
                                    Electrode Elec = Link.EndPoint[0].ElectrodeLink;
                                    if (Elec != null)
                                    {
                                        Electrode Elec1 = Link.EndPoint[1].ElectrodeLink;
                                        if (Elec1 != null)
                                        {
                                            // Both electrodes are checked before either is added,
                                            // so a ligature with only one valid electrode adds
                                            // nothing. Both ends use the duplicate check, so an
                                            // electrode shared by several ligatures maps to a
                                            // single coordinate.
                                            Link.EndPoint[0].ElectrodeIndex = getIndex(Elec.Coords.Phi, Elec.Coords.Theta, Elec.LogicalUID, true);
                                            Link.EndPoint[1].ElectrodeIndex = getIndex(Elec1.Coords.Phi, Elec1.Coords.Theta, Elec1.LogicalUID, true);
                                        }
                                    }
                                }
                            }
                        }
                    }
            }


            return ResultCoordList;
        }

        /// <summary>
        /// Finds the first slice in Topo view mode, asks it to check its map structure against the
        /// monopolar coordinate list, then resizes each element's electrode array and grid
        /// resolution where needed.
        /// </summary>
        public virtual void ReinitializeInterpolationMapStructure(bool Forced)
        {
            TopoProcessContainerSlice topoSlice = null;
            foreach (ProcessContainerSlice Slice in Slice_List)
                if (Slice.Pars.ViewMode == SliceViewMode.Topo)
                {
                    topoSlice = Slice as TopoProcessContainerSlice;
                    break;
                }
            // Without a Topo slice nothing is rebuilt, and element electrode arrays keep their
            // current sizes.
            if (topoSlice == null)
                return;

            // The list is always built in monopolar mode here. Ligature layouts go through
            // ReinitializeLigatureMapStructure, which does nothing in this class.
            CoordinateListMode statusMode = CoordinateListMode.Monopolar;

            // A forced rebuild is cancelled whenever links exist, so forcing only applies when
            // there is no link list or it is empty.
            if (Forced && LinkMan != null && LinkMan.List != null && LinkMan.List.Count > 0)
            {
                Forced = false;
            }

            var coordsList = GetCoordinateList(statusMode);
            // The result from CheckMapStructure decides whether element frames are rebuilt in the
            // loop below.
            bool bCheckData = topoSlice.CheckMapStructure(coordsList, Forced);

            foreach (TopoBase Topo in topoSlice.ElementList)
            {
                bool bCheckFrame = bCheckData;
                // An element without an electrode array is always rebuilt, even when the map
                // structure reports no change.
                if (Topo.Electrode == null)
                    bCheckFrame = true;
                if (bCheckFrame)
                {
                    // The electrode array size follows the map structure's active coordinate list;
                    // zero coordinates leave it null.
                    int Count = topoSlice.MapStruct.ActiveCoordList_.Count;
                    if (Count > 0)
                        Topo.Electrode = new TopoElectrode[Count];
                    else
                        Topo.Electrode = null;

                    // The grid resolution is only updated when the map structure interpolates. Any
                    // other structure keeps the element's existing grid, even though its electrode
                    // array was replaced.
                    MapCalculator mapcalc = topoSlice.MapStruct as MapCalculator;
                    if (mapcalc != null)
                    {
                        int iResolution = mapcalc.ActiveResolution;
                        // A non-positive resolution falls back to 10 so the element still gets a
                        // valid grid.
                        if (iResolution <= 0)
                            iResolution = 10;
                        Topo.CheckResolution(iResolution);
                    }
                }
            }
        }

        public virtual void ReinitializeLigatureMapStructure()
        {
            //No-op
        }

        /// <summary>
        /// Recomputes the layout shared by all map elements: it validates parameters, pushes them
        /// to each element, derives the zoom in the Topo_MapsPant sub-view, measures fonts and
        /// builds the section rectangles and scale bitmap. It must run before drawing.
        /// TransformationValid is false while it runs and becomes true only when every step
        /// completes.
        /// </summary>
        public override void Transform()
        {
            // Cleared first so that any early return below leaves the container marked as not laid
            // out.
            TransformationValid = false;

            // The active slice is treated as a topographic slice. Both the slice and sub-view
            // parameters are validated before any value is read from them.
            TopoProcessContainerSlice topoSlice = ActiveSlice as TopoProcessContainerSlice;
            topoSlice.Pars.Validate();
            SubViewModeTopoParameters topoPars = topoSlice.Pars.ActiveSubViewModePars;
            topoPars.Validate();

            bool ExpressionAppeared = WindowPar.ExpressionAppeared;
            // When the expression control has just appeared, zoom depth is reset; the flag is
            // cleared at the end of a successful transform.
            if (ExpressionAppeared)
                topoPars.ZoomPar.Depth = 0;

            // Individual parameters are looked up by index 1 for topographic maps and 2 for every
            // other view mode.
            UInt32 DataIndex = 0;
            if (topoSlice.Pars.ViewMode == SliceViewMode.Topo)
                DataIndex = 1;
            else
                DataIndex = 2;
            // Every element receives the same sub-view, individual and appearance parameter
            // objects, so a change made to one of these objects is seen by all elements.
            foreach (TopoBase Topo in ActiveSlice.ElementList)
            {
                IndividualParametersTopo indPar = topoPars.GetIndividualParameters(DataIndex) as IndividualParametersTopo;
                Topo.SetSubViewModeParams(topoPars);
                Topo.SetIndividualParams(indPar);
                Topo.SetAppearanceParams(AppearPar);
            }

            // After assignment, each individual parameter set validates its gradient scale against
            // the program's scale list and the configured default compact scale name.
            topoPars.CheckActiveIndividualParameters(true);
            if (topoPars.IndividualParList != null)
            {
                foreach (IndividualParametersBase indPar in topoPars.IndividualParList)
                {
                    indPar.ValidateGradientScale
                        (Program.GradientScaleList, Config.Data.ProcAppearPar.DefaultScaleCompactFileName);
                }
            }

            // In advance geomerty
            int HeadGridMargineLeft = 2;
            int HeadGridMargineTop = 2;
            int HeadGridMargineRight = 2;
            int HeadGridMargineBottom = 2;

            // Extra margins depend on the style, in base units. Compact gives left 8, right 12,
            // top 12 and bottom 6; Classic and Decorated give 2, 6, 2 and 2; any other style adds
            // none.
            int iExtraLeftMargin = 0;
            int iExtraRightMargin = 0;
            int iExtraTopMargin = 0;
            int iExtraBottomMargin = 0;
             switch (topoPars.Style)
            {
                case MapStyle.Compact:
                    iExtraLeftMargin    = 8;
                    iExtraRightMargin   = 12;
                    iExtraTopMargin     = 12;
                    iExtraBottomMargin  = 6;
                    break;

                    case MapStyle.Classic:
                case MapStyle.Decorated:
                    iExtraLeftMargin    = 2;
                    iExtraRightMargin   = 6;
                    iExtraBottomMargin  = 2;
                    iExtraTopMargin     = 2;   
                    break;
            }

            // A visible scale adds 9 base units of width plus a label gap of four scale-character
            // widths and 2 px. This gap uses the ScaleSymbolWidth from the previous transform,
            // because fonts are only measured further down.
            int GradMargin = 0;
            int HeadsEvenGap = 0;
            if (topoPars.GradientScaleMode != SectionLayoutMode.None)
            {
                GradMargin = 9;
                HeadsEvenGap = topoSlice.Pars.ScaleSymbolWidth * 4 + 2;
            }

            // Single head drawing
            int SingleHeadSize = 20;
            // Edge of the map square in base units; the zoom converts all base units to pixels.
            const int HeadBaseSize = 100;
           

            if (topoPars.SubViewMode == GlobalSubViewMode.Topo_MapsPant)
            {
                // SETTLING ZOOM

                int IdealWidth = (int)(ClientRectangle.Width
                    - GlobalAreaLeftOffset - GlobalAreaRightOffset);
                if (IdealWidth < 10)
                    return;

                int IdealHeight = (int)(ClientRectangle.Height
                    - GlobalAreaTopOffset - GlobalAreaBottomOffset);
                if (IdealHeight < 10)
                    return;

                // Width-to-height ratio of one map cell in base units. With no gradient scale and
                // Compact style, this is 124/120, about 1.03.
                float FullCoefficient = (float)(HeadGridMargineLeft + iExtraLeftMargin
                    + HeadBaseSize + HeadGridMargineRight + iExtraRightMargin + GradMargin)
                    / (float)(HeadGridMargineTop + HeadBaseSize + HeadGridMargineBottom
                        + iExtraTopMargin + iExtraBottomMargin);

                // bVertical selects which base dimension the zoom is divided by: true uses the
                // cell's base height and false uses its base width.
                float NewIdealSize = 0;
                bool bVertical = true;
                // A wide area tries two maps side by side: if half the width after the scale gaps
                // is narrower than the cell ratio allows at full height, width limits the size
                // instead.
                if (IdealWidth > IdealHeight)
                {
                    NewIdealSize = IdealHeight;
                    // Example with Classic style and no scale (base width 112, base height 108),
                    // in an 800 by 300 area: Avail is 400, and 400/300 is about 1.33, above
                    // 112/108. The height of 300 therefore decides, giving a zoom of 300/108,
                    // about 2.78.
                    float Avail = (IdealWidth - HeadsEvenGap * 2f) / 2f;
                    float Coefficient = (float)(Avail / IdealHeight);
                    if (Coefficient < FullCoefficient)
                    {
                        NewIdealSize = Avail;
                        bVertical = false;
                    }
                }
                else
                {
                    // A tall area tries two maps stacked: if half the height leaves spare width
                    // relative to the cell ratio, height limits the size; otherwise width does.
                    float TheoHeight = IdealHeight / 2f;
                    // Example with Classic style and no scale in a 300 by 800 area: TheoHeight is
                    // 400 and 300/400 is 0.75, below about 1.04. The width of 300 therefore
                    // decides, giving a zoom of 300/112, about 2.68.
                    float Coefficient = (float)((IdealWidth - HeadsEvenGap * 1) / TheoHeight);
                    NewIdealSize = IdealWidth - HeadsEvenGap;
                    bVertical = false;

                    if (Coefficient > FullCoefficient)
                    {
                        NewIdealSize = TheoHeight;
                        bVertical = true;
                    }
                }

                if (bVertical == true)
                {
                    // Zoom makes one cell's base height (base size plus top and bottom margins)
                    // fill the chosen size. For example, 240 px over 120 base units gives a zoom
                    // of 2.
                    float zoom = (float)NewIdealSize / (HeadBaseSize + HeadGridMargineTop
                        + HeadGridMargineBottom + iExtraTopMargin + iExtraBottomMargin);

                    topoSlice.Pars.ActiveSubViewModePars.Zoom = zoom;
                }
                else
                {
                    float zoom = (float)NewIdealSize / (HeadGridMargineLeft
                        + HeadBaseSize + HeadGridMargineRight
                        + iExtraLeftMargin + iExtraRightMargin + GradMargin);
                    topoSlice.Pars.ActiveSubViewModePars.Zoom = zoom;
                }

                // END OF SETTLING ZOOM
            }

            // The pixel size of one map is read from the slice after any zoom update above. It
            // sets the square PrivateRect and the suggested resolution below.
            SingleHeadSize = topoSlice.GetTopoSize();
            // Maps below 20 px are not laid out; TransformationValid stays false so nothing is
            // drawn from stale geometry.
            if (SingleHeadSize < 20)
            {
                TransformationValid = false;
                return;
            }

            // ElementSizeBase is the bare map square. ElementBodySize starts as the zoomed cell
            // including its margins, and grows as each section is added below.
            topoPars.ElementSizeBase = new SizeF(SingleHeadSize, SingleHeadSize);
            topoPars.ElementBodySize = new SizeF(
                (HeadGridMargineLeft + iExtraLeftMargin + HeadBaseSize + iExtraRightMargin + HeadGridMargineRight)
                 * (float)topoSlice.Pars.ActiveSubViewModePars.Zoom,
                (HeadGridMargineTop + HeadBaseSize + HeadGridMargineBottom + iExtraTopMargin + iExtraBottomMargin)
                 * (float)topoSlice.Pars.ActiveSubViewModePars.Zoom);

            // PrivateRect is the head area inside the cell, offset by the zoomed left and top
            // margins.
            topoPars.PrivateRect = new Rectangle(
                CommonProc.FloorDown((HeadGridMargineLeft + iExtraLeftMargin)
                 * topoSlice.Pars.ActiveSubViewModePars.Zoom),
                CommonProc.FloorDown((HeadGridMargineTop + iExtraTopMargin)
                 * topoSlice.Pars.ActiveSubViewModePars.Zoom),
                SingleHeadSize, SingleHeadSize);

            // The map pixel size is passed as the suggested resolution that the progressive timer
            // later works from.
            topoSlice.Pars.ActiveSubViewModePars.SuggestedResolution = SingleHeadSize;

            // The graphics object is captured only for the three font measurements and is released
            // before any bitmap work starts.
            CaptureGraphics();

            // Fonts are recreated on every transform and the old ones are disposed first, so font
            // name or size changes take effect at the next layout.
            if (AppearPar.ScaleFont != null)
                AppearPar.ScaleFont.Dispose();
            AppearPar.ScaleFont = new Font(AppearPar.ScaleFontName, (float)AppearPar.ScaleFontSize);
            SizeF TextSize = ActiveGraphics.MeasureString("o", AppearPar.ScaleFont);
            // Glyph sizes of one character are measured once per transform; every later rectangle
            // height and the scale gap depend on them, so they must be set before the sections
            // below.
            ActiveSlice.Pars.ScaleSymbolHeight = (int)CommonProc.FloorDown(TextSize.Height) + 1;
            ActiveSlice.Pars.ScaleSymbolWidth = (int)CommonProc.FloorDown(TextSize.Width) + 1;


            if (AppearPar.TitleFont != null)
                AppearPar.TitleFont.Dispose();
            AppearPar.TitleFont = new Font(AppearPar.TitleFontName, (float)AppearPar.TitleFontSize);
            TextSize = ActiveGraphics.MeasureString("o", AppearPar.TitleFont);
            // Title and big-font heights are floored without the extra pixel that the scale font
            // sizes receive.
            ActiveSlice.Pars.TitleSymbolHeight = (int)CommonProc.FloorDown(TextSize.Height);

            if (AppearPar.BigFont != null)
                AppearPar.BigFont.Dispose();
            AppearPar.BigFont = new Font(AppearPar.BigFontName, (float)AppearPar.BigFontSize);
            // The big font is measured with the digit 0, while the other two fonts are measured
            // with the letter o.
            TextSize = ActiveGraphics.MeasureString("0", AppearPar.BigFont);
            ActiveSlice.Pars.BigFontSymbolHeight = (int)CommonProc.FloorDown(TextSize.Height);

            ReleaseGraphics();

            if (topoPars.Style == MapStyle.Compact)
            {
                // The head outline is drawn 1.23 times the map size around the map, and the bitmap
                // is only rescaled when that size changes.
                int iHeadSize = CommonProc.FloorDown(SingleHeadSize * 1.23);
                bool bCreate = false;
                if (SurroundBitmap == null)
                    bCreate = true;
                else if (SurroundBitmap.Width != iHeadSize)
                    bCreate = true;

                if (bCreate)
                {
                    if (SurroundBitmap != null)
                        SurroundBitmap.Dispose();
                    // The bitmap is scaled from a resource image into a square of the computed
                    // size. Other styles keep any bitmap left from an earlier Compact layout, and
                    // DrawElement ignores it because it checks the style.
                    SurroundBitmap = new System.Drawing.Bitmap(Properties.Resources.TopoHead_300, new Size(iHeadSize, iHeadSize));
                }
            }

            // BodyRect holds the cell size before any section is added. Title, description and
            // bottom margin are stacked below its bottom edge, and the scale and side margin start
            // at its right edge.
            RectangleF BodyRect = new RectangleF(0, 0,
                topoPars.ElementBodySize.Width, topoPars.ElementBodySize.Height);

            // These counters track how far each side has grown, so the next section on that side
            // starts after the previous one.
            int iSectionLeftAccretion = 0;
            int iSectionRightAccretion = 0;
            int iSectionTopAccretion = 0;

            // Title
            topoPars.TitleRect = Rectangle.Empty;
            // The title spans the map width from the map's left edge. The description below it
            // spans the full cell width starting at x 0.
            if (topoPars.TitleMode != SectionLayoutMode.None)
            {
                int Width = CommonProc.FloorDown(topoPars.PrivateRect.Width);
                int Height = topoSlice.Pars.TitleSymbolHeight;

                topoPars.TitleRect = new Rectangle(
                    CommonProc.FloorDown(topoPars.PrivateRect.Left),
                    CommonProc.FloorDown(BodyRect.Bottom) + iSectionTopAccretion,
                    Width, Height);
                // Each section placed below the map raises the top accretion and the cell height
                // by its own height, so later sections never overlap it.
                iSectionTopAccretion += Height;

                topoPars.ElementBodySize.Height += Height;
            }

            // Description
            topoPars.DescriptionRect = Rectangle.Empty;
            if (topoPars.DescriptionMode != SectionLayoutMode.None)
            {
                int Width = CommonProc.FloorDown(BodyRect.Width);
                int Height = topoSlice.Pars.ScaleSymbolHeight;

                topoPars.DescriptionRect = new Rectangle(
                    CommonProc.FloorDown(BodyRect.Left),
                    CommonProc.FloorDown(BodyRect.Bottom) + iSectionTopAccretion,
                    Width, Height);
                iSectionTopAccretion += Height;

                topoPars.ElementBodySize.Height += Height;
            }

            // Scale
            topoPars.GradientScaleRect = Rectangle.Empty;
            if (topoPars.GradientScaleMode != SectionLayoutMode.None)
            {
                // The scale width is the 9 base units zoomed, so a zoom of 2.5 gives 22 px. Its
                // height matches the map square and its top aligns with the map.
                int Width = CommonProc.FloorDown(GradMargin * topoSlice.Pars.ActiveSubViewModePars.Zoom);
                int Height = CommonProc.FloorDown(topoPars.PrivateRect.Height);
                topoPars.GradientScaleRect = new Rectangle(
                    CommonProc.FloorDown(BodyRect.Right) + iSectionRightAccretion,
                    CommonProc.FloorDown(topoPars.PrivateRect.Top),
                    Width, Height);
                iSectionRightAccretion += Width;
                topoPars.ElementBodySize.Width += Width;

                // The gap to the right of the scale leaves room for about four scale characters of
                // value labels.
                HeadsEvenGap = topoSlice.Pars.ScaleSymbolWidth * 4 + 2;
                iSectionRightAccretion += HeadsEvenGap;
                topoPars.ElementBodySize.Width += HeadsEvenGap;

                // A single scale bitmap, sized to the scale rectangle, is shared by every element
                // and painted here once per transform. DrawElement only copies it.
                GraphicUtility.CreateBitmapDelicate(ref GradBmp,
                    topoPars.GradientScaleRect.Width, topoPars.GradientScaleRect.Height);

                // The Topo view paints the palette of the first individual parameter set only.
                // When none is available, the bitmap is left as CreateBitmapDelicate prepared it.
                if (topoSlice.Pars.ViewMode == SliceViewMode.Topo)
                {
                    if (topoSlice.Pars.ActiveSubViewModePars.IndividualParList != null
                        && topoSlice.Pars.ActiveSubViewModePars.IndividualParList.Count > 0
                        && topoSlice.Pars.ActiveSubViewModePars.IndividualParList[0].Active_GradientScale != null)
                    {
                        topoSlice.Pars.ActiveSubViewModePars.IndividualParList[0].Active_GradientScale.DeployPalette
                            (GradientDeployMode.Horizontal | GradientDeployMode.Page,
                            new System.Drawing.Rectangle(0, 0, GradBmp.Width, GradBmp.Height), true, ref GradBmp);
                    }
                }
                else if (topoSlice.Pars.ViewMode == SliceViewMode.Ligatures && topoSlice.LigList != null)
                {
                    // The Ligature view fills the back colour, paints one colour stripe per
                    // ligature from top to bottom, and then draws a two-pixel border.
                    Graphics Gr = Graphics.FromImage(GradBmp);
                    using (SolidBrush br = new SolidBrush(BackColor))
                    {
                        Gr.FillRectangle(br, new Rectangle(0, 0, GradBmp.Width, GradBmp.Height));

                        int iPrevBoundary = 0;
                        for (int i = 0; i < topoSlice.LigList.Count; i++)
                        {
                            // Stripe boundaries are computed from the running index, so integer
                            // rounding never leaves a gap. With a height of 100 and 3 ligatures,
                            // the boundaries are 33, 66 and 100.
                            int iBoundary = (i + 1) * GradBmp.Height /
                                topoSlice.LigList.Count;

                            Rectangle stripe = new Rectangle(0, iPrevBoundary,
                                GradBmp.Width, iBoundary - iPrevBoundary);
                            using (SolidBrush brStripe = new SolidBrush(topoSlice.LigList[i].Color.ToColor()))
                            {
                                Gr.FillRectangle(brStripe, stripe);
                                // A disabled ligature is marked by a diagonal line across its
                                // stripe.
                                if (topoSlice.LigList[i].EnabledState == 0)
                                {
                                    using (Pen pen = new Pen(Color.FromArgb(128, Color.LightGray)))
                                    {
                                        using (Pen penDarkGray = new Pen(Color.FromArgb(128, Color.DarkGray)))
                                        {
                                            Gr.DrawLine(pen, stripe.Left + 2, stripe.Top + 2, stripe.Right - 2, stripe.Bottom - 2);
                                            Gr.DrawLine(penDarkGray, stripe.Left + 3, stripe.Top + 2, stripe.Right - 1, stripe.Bottom - 2);
                                        }
                                    }
                                }
                                iPrevBoundary = iBoundary;
                            }
                        }
                        Rectangle rect = new Rectangle(0, 0, GradBmp.Width, GradBmp.Height);
                        using (Pen penOuter = new Pen(GradientScale.BorderPenOuterColor))
                        {
                            using (Pen penInner = new Pen(GradientScale.BorderPenInnerColor))
                            {
                                // The outer border runs along the last pixel row and column, with
                                // the inner one a pixel inside. The widths are reduced because
                                // GDI+ rectangle outlines cover width plus one pixel.
                                Gr.DrawRectangle(penOuter, rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);
                                Gr.DrawRectangle(penInner, rect.Left + 1, rect.Top + 1, rect.Width - 3, rect.Height - 3);
                            }
                        }
                        Gr.Dispose();
                    }
                }
            }

            // Extra margin
            topoPars.MarginRect = Rectangle.Empty;
            if (topoPars.MarginMode != SectionLayoutMode.None)
            {
                int Width = 0;
                int Height = 0;
                // A Left margin mode places the margin to the right of the body, and a Right mode
                // places it to the left and shifts PrivateRect. The code is followed as written.
                if ( topoPars.MarginMode == SectionLayoutMode.Right
                    || topoPars.MarginMode == SectionLayoutMode.Left )
                {
                    // Side margins are a fixed 100 px wide whatever the zoom, and as tall as the
                    // map square.
                    Width = 100;
                    Height = CommonProc.FloorDown(topoPars.PrivateRect.Height);
                    if (topoPars.MarginMode == SectionLayoutMode.Left)
                    {
                        topoPars.MarginRect = new Rectangle(
                            CommonProc.FloorDown(BodyRect.Right) + iSectionRightAccretion,
                            CommonProc.FloorDown(topoPars.PrivateRect.Top),
                            Width, Height);
                        iSectionRightAccretion += Width;
                    }
                    else
                    {
                        topoPars.MarginRect = new Rectangle(
                            iSectionLeftAccretion, CommonProc.FloorDown(topoPars.PrivateRect.Top),
                            Width, Height);
                        iSectionLeftAccretion += Width;

                        // Shifting PrivateRect keeps the map to the right of a margin placed at
                        // the cell's left edge.
                        topoPars.PrivateRect.X += Width;
                    }
                    topoPars.ElementBodySize.Width += Width;
                }
                else
                {
                    // The bottom strip uses the map width and left edge, the same as the title.
                    Width = CommonProc.FloorDown(topoPars.PrivateRect.Width);
                    // Any other margin mode adds a strip below, 1.3 times the big-font height.
                    Height = CommonProc.FloorDown(topoSlice.Pars.BigFontSymbolHeight * 1.3);

                    topoPars.MarginRect = new Rectangle(
                        CommonProc.FloorDown(topoPars.PrivateRect.Left),
                        CommonProc.FloorDown(BodyRect.Bottom) + iSectionTopAccretion,
                        Width, Height);
                    iSectionTopAccretion += Height;

                    topoPars.ElementBodySize.Height += Height;
                }

            }

            // Normalisation and map sizing run only after all section sizes are added to
            // ElementBodySize.
            topoSlice.NormalizeAll();
            topoSlice.UpdateMapSize();

            // The expression-appeared flag is cleared only by a transform that reaches this point,
            // so after an early return the next attempt resets zoom depth again.
            WindowPar.ExpressionAppeared = false;
            TransformationValid = true;
        }

        /// <summary>
        /// Sets an error code on every slice from the processing type, the link and band counts,
        /// and the map structure's own error. Magnification is then dropped for slices in error or
        /// with an out-of-range magnified index. ZeroLinkCount is read but never assigned here.
        /// </summary>
        public override bool CheckErrors(ref bool ZeroLinkCount)
        {
            foreach (TopoProcessContainerSlice topoSlice in Slice_List)
            {
                // The code is reset at the start of each check, so an error that has since been
                // resolved no longer shows.
                topoSlice.ErrorCode = EEG9ErrorCode.None;

                // Each slice's error code is reset, then the first matching error is kept; later
                // checks run only while it is still None.
                if (WindowPar.ProcType == ProcessingType.Ambient
                    || WindowPar.ProcType == ProcessingType.Summation
                    || WindowPar.ProcType == ProcessingType.SummationChannelwise
                    || WindowPar.ProcType == ProcessingType.SummationSliscewise)
                {
                    // In pairs mode, ZeroLinkCount set with no pairs gives the absent-pairs error,
                    // and with pairs present the absent-enabled-pairs error. Outside pairs mode, a
                    // ligature view is always flagged as missing ligatures.
                    if (LinkMan.PairsModeEnabled)
                    {
                        if (ZeroLinkCount)
                        {
                            if (LinkMan.PairsCount == 0)
                                topoSlice.ErrorCode = EEG9ErrorCode.Err_Proc_Absent_Pairs;
                            else
                                topoSlice.ErrorCode = EEG9ErrorCode.Err_Proc_Absent_Pairs_Enabled;
                        }
                    }
                    else if (topoSlice.Pars.ViewMode == SliceViewMode.Ligatures)
                        topoSlice.ErrorCode = EEG9ErrorCode.Err_Proc_Absent_Ligas;
                    if (topoSlice.ErrorCode == EEG9ErrorCode.None)
                    {
                        if (ColumnMan.BandsEnabledCount == 0)
                            topoSlice.ErrorCode = EEG9ErrorCode.Err_Proc_Absent_Bands;
                    }
                }
                else if (WindowPar.ProcType == ProcessingType.CoherencyTable)
                {
                    // A null measure list is not treated as an error; only an empty one is.
                    if (WindowPar.MeasureIDList != null
                        && WindowPar.MeasureIDList.Count == 0)
                        topoSlice.ErrorCode = EEG9ErrorCode.Err_Proc_Absent_Measure;
                }

                // Map structure errors are translated only when the processing checks found
                // nothing. Several of them apply only in Topo view mode, which is read from the
                // window parameters rather than from the slice.
                if (topoSlice.ErrorCode == EEG9ErrorCode.None && topoSlice.MapStruct != null)
                {
                    switch (topoSlice.MapStruct.ErrorCode)
                    {
                        case MapErrorCode.InvalidCoordinates:
                            if (LinkMan.PairsModeEnabled)
                                topoSlice.ErrorCode = EEG9ErrorCode.Err_Proc_Invalid_Coords_Pair;
                            else
                                topoSlice.ErrorCode = EEG9ErrorCode.Err_Proc_Invalid_Coords;
                            break;
                        case MapErrorCode.TooFewCoordinates:
                            if (WindowPar.ViewMode == SliceViewMode.Topo)
                                topoSlice.ErrorCode = EEG9ErrorCode.Err_Proc_Coords_Count;
                            break;
                        case MapErrorCode.IntersectingCoordinates:
                            if (WindowPar.ViewMode == SliceViewMode.Topo)
                                topoSlice.ErrorCode = EEG9ErrorCode.Err_Proc_Coords_Intersect;
                            break;
                        case MapErrorCode.CoordinatesUnspread:
                            topoSlice.ErrorCode = EEG9ErrorCode.Err_Proc_Coords_Unspread;
                            break;
                        case MapErrorCode.ControlFrameFailure:
                        case MapErrorCode.ExpandingFrameFailure:
                            if (WindowPar.ViewMode == SliceViewMode.Topo)
                                topoSlice.ErrorCode = EEG9ErrorCode.Err_Proc_Control_Frame_Failure;
                            break;
                    }
                }


                // Any error drops the enlarged view; an index outside the element range also
                // resets magnify depth to 0.
                if (topoSlice.ErrorCode != EEG9ErrorCode.None)
                    topoSlice.Pars.MagnifiedElementIndex = -1;

                if (topoSlice.Pars.MagnifiedElementIndex < 0 || topoSlice.Pars.MagnifiedElementIndex >= topoSlice.VirtualElementListCount)
                {
                    if (topoSlice.Pars.ActiveSubViewModePars != null)
                        topoSlice.Pars.ActiveSubViewModePars.MagnifyDepth = 0;
                }
            }

            // This always returns true; problems are reported only through each slice's ErrorCode.
            return true;
        }


        /// <summary>
        /// Resets all four global offsets to 10 px before each render. Transform later reads these
        /// offsets when it derives the zoom, so they also limit the map size.
        /// </summary>
        protected override void PreRender
            (ProcessContainerSlice BaseSlice, ContainerProcessMode Mode)
        {
            TopoProcessContainerSlice topoSlice = BaseSlice as TopoProcessContainerSlice;

            GlobalAreaLeftOffset = 10;
            GlobalAreaTopOffset = 10;
            GlobalAreaRightOffset = 10;
            GlobalAreaBottomOffset = 10;

            int Height = topoSlice.Pars.TitleSymbolHeight;
            if (Height < topoSlice.Pars.ScaleSymbolHeight)
                Height = topoSlice.Pars.ScaleSymbolHeight;

            // The shift is recomputed from zero on every render, so hiding the control restores
            // the 10 px bottom offset.
            iExpressionShift = 0;
            if (ExpressionControlVisible)
            {
                // When the expression control is shown, 100 px is reserved at the bottom for it.
                iExpressionShift = 100;
                GlobalAreaBottomOffset = iExpressionShift;
            }
        }

        /// <summary>
        /// Only a Measure pass with relation bands available and enabled moves the control; every
        /// other pass keeps the previous position.
        /// </summary>
        protected override void PostRender(ProcessContainerSlice Slice, ContainerProcessMode Mode)
        {
            if (Mode == ContainerProcessMode.Measure
                && WindowPar.RelationBandAvailable
                && WindowPar.RelationBandEnabled)
            {
                // Searches from the last element so that the control is placed using the last
                // element with an advanced expression.
                for (int i = Slice.ElementList.Count - 1; i >= 0; i--)
                {
                    TopoInterpolation Topo = Slice.ElementList[i] as TopoInterpolation;
                    if (Topo != null && Topo.AdvancedExpression)
                    {
                        // Both coordinates subtract the slice's scroll offsets, so the control is
                        // positioned in visible client pixels rather than content pixels.
                        expressionControlLeft = GlobalAreaLeftOffset - Slice.ScrollAreaLeft;
                        // The control sits 5 px below the lowest drawn content and is adjusted for
                        // scrolling.
                        expressionControlTop = GlobalAreaBottomMax - Slice.ScrollAreaTop + 5;
                        break;
                    }
                }
            }

        }

        public int ExpressionControlLeft
        {
            get
            {
                return expressionControlLeft;
            }
        }

        public int ExpressionControlTop
        {
            get
            {
                return expressionControlTop;
            }
        }

        /// <summary>
        /// Read by PreRender to reserve bottom space. It uses the error code that CheckErrors sets
        /// on the active slice, so it reflects the last error check.
        /// </summary>
        public bool ExpressionControlVisible
        {
            get
            {
                if (ActiveSlice.ErrorCode == EEG9ErrorCode.None
                    && WindowPar.RelationBandAvailable && WindowPar.RelationBandEnabled)
                {
                    // In enlarged view the control is shown only when the enlarged element is the
                    // last one.
                    if (ActiveSlice.Pars.ActiveSubViewModePars.MagnifyDepth == 0
                        || ActiveSlice.Pars.MagnifiedElementIndex == ActiveSlice.VirtualElementListCount - 1)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Chooses a title message by view mode only, without reading the slice's error code. Any
        /// view mode other than Topo or Ligatures yields an empty string.
        /// </summary>
        protected override string GetErrorMessage(ProcessContainerSlice Slice)
        {
            //Common reasons
            if (Slice.Pars.ViewMode == SliceViewMode.Topo)
                return Strings.ErrorMsg_Proc_Absent_Maps_Title;

            if (Slice.Pars.ViewMode == SliceViewMode.Ligatures)
                return Strings.ErrorMsg_Proc_Absent_LigaMaps_Title;

            return "";
        }
        /// <summary>
        /// Prepares an element's data before drawing or text export. Charging fills fOriginalData
        /// through the map calculator, and conversion applies the normalisation shift. Both flags
        /// stay set on the element, so repeated draws skip the work.
        /// </summary>
        void CheckChargeAndConvert(TopoProcessContainerSlice TargetSlice, TopoBase topo)
        {
            // Charging is done lazily, once per element: interpolated maps are filled from
            // electrode values, and other elements are simply marked charged.
            if (!topo.Charged)
            {
                TopoInterpolation exttopo = topo as TopoInterpolation;
                if (exttopo != null)
                {
                    // An interpolated element whose slice has no map calculator stays uncharged,
                    // so charging is tried again on its next draw.
                    MapCalculator MapStr = TargetSlice.MapStruct as MapCalculator;
                    if (MapStr != null)
                    {
                        double[] values = topo.GetTopoElectrodeValues();
                        // Charged takes the calculator's result, so a failed charge is retried on
                        // every later call.
                        topo.Charged = MapStr.Charge(exttopo.fOriginalData, values);
                    }
                }
                else
                {
                    topo.Charged = true;
                }
            }

            if (!topo.Converted)
            {
                // Conversion applies the current normalisation shift; it runs again only once
                // Converted is cleared.
                topo.Convert(TargetSlice.Pars.MapNormalizationShiftFactor);
            }
        }

        /// <summary>
        /// Draws one element into ActiveGraphics in this order: active frame, margin, titles, map
        /// interior, Compact head outline, scale bitmap, scale labels, electrodes and banner. Later
        /// steps paint over earlier ones where they overlap.
        /// </summary>
        protected override void DrawElement(
            ProcessContainerSlice BaseSlice, ProcessingContainerElement Element, bool Focused)
        {
            TopoProcessContainerSlice topoSlice = BaseSlice as TopoProcessContainerSlice;
            TopoBase Topo = Element as TopoBase;

            SubViewModeTopoParameters topoPars = topoSlice.Pars.ActiveSubViewModePars;

            CheckChargeAndConvert(topoSlice, Topo);

            Bitmap BmpInterp = null;

            // Only the windowed-bitmap target passes the shadow bitmap to DrawInterior; every
            // other target passes null.
            if (RenderTarget == ProcessingContainerRenderTarget.WindowedBitmap)
                BmpInterp = ShadowBmp;

            // The shadow bitmap is chosen before this check, but nothing is drawn without
            // appearance parameters.
            if (AppearPar == null)
            {
                return;
            }

            if (Topo.Active)
            {
                // An active element gets a gray frame behind the title and description, inflated 3
                // px on each side.
                Rectangle rectIndividualBorder = new Rectangle(
                    topoPars.TitleRect.Left + Topo.BodyRect.Left,
                    topoPars.TitleRect.Top + Topo.BodyRect.Top,
                    topoPars.TitleRect.Width,
                    topoPars.TitleRect.Height + topoPars.DescriptionRect.Height); ;

                rectIndividualBorder.Inflate(3, 3);
                Color color = Color.Gray;
                using (SolidBrush br = new SolidBrush(color))
                {
                    ActiveGraphics.FillRectangle(br, rectIndividualBorder);
                }
            }

            Topo.DrawMargin(ActiveGraphics);

            Topo.DrawTitles(ActiveGraphics, AppearPar, topoPars);

            // The interior is drawn in its magnified form whenever the magnify depth is above
            // zero.
            Topo.DrawInterior(Topo.BodyRect, BmpInterp, ActiveGraphics,
                topoSlice.Pars.ActiveSubViewModePars.MagnifyDepth > 0, topoSlice.MapStruct);

            if (topoPars.Style == MapStyle.Compact && SurroundBitmap != null)
            {
                // Centres the head outline on the map square. With a 200 px map the outline is 246
                // px, so it starts 23 px left of and above the map.
                int Left = Topo.PrivateRect.Left + Topo.PrivateRect.Width / 2 - SurroundBitmap.Width / 2;
                int Top = Topo.PrivateRect.Top + Topo.PrivateRect.Height / 2 - SurroundBitmap.Height / 2;

                ActiveGraphics.DrawImageUnscaled(SurroundBitmap, Left, Top);

            }

            if (topoPars.GradientScaleMode != SectionLayoutMode.None)
            {
                if (GradBmp != null)
                {
                    // The scale rectangle is relative to the cell, so the body origin is added.
                    // DrawImageUnscaled keeps the bitmap's own size.
                    Rectangle ScaleSpace = new Rectangle(
                        Element.BodyRect.Left + topoPars.GradientScaleRect.Left,
                        Element.BodyRect.Top + topoPars.GradientScaleRect.Top,
                        topoPars.GradientScaleRect.Width,
                        topoPars.GradientScaleRect.Height);
                    ActiveGraphics.DrawImageUnscaled(GradBmp, ScaleSpace);
                }
            }


            using (SolidBrush br = new SolidBrush(AppearPar.TextColor.ToColor()))
            {
                if (topoSlice.Pars.ViewMode == SliceViewMode.Topo)
                {
                    double fnMax = Topo.fnMax_out;
                    double fnMin = Topo.fnMin_out;
                    double fnAverage = Topo.fnAverage_out;

                    // fnAbs is used to choose the display unit factor; it takes fnMin only when
                    // its magnitude exceeds fnMax.
                    double fnAbs = fnMax;
                    // Example: a maximum of 5 and a minimum of -8 give fnAbs -8, so a negative
                    // value is passed on to the unit factor choice.
                    if (Math.Abs(fnMin) > fnMax)
                        fnAbs = fnMin;
                    double fAbs = fnAbs;

                    // Both factor indices are reset for each element, so the slice parameters end
                    // up holding the values of the last element drawn.
                    topoSlice.Pars.NumberConvertFactorIndex = (int)UnitFactor.F0;
                    topoSlice.Pars.UnitsConvertFactorIndex = (int)UnitFactor.F0;
                    string sUnits = UnitFactorConvert.GetUnitName(Topo.Units);
                    // RMS values get a root sign in front of the unit label.
                    string sRoot = Topo.Units == MeasureUnits.RMS ? "√" : "";

                    UnitFactor evalFactor = UnitFactor.F0;
                    // Energy, power and RMS evaluate from Fm3. The variance ratio evaluates from
                    // F0 with a different last argument. The variance share sets its units index
                    // to F2 while leaving numbers at F0.
                    switch (Topo.Units)
                    {
                        case MeasureUnits.Energy:
                        case MeasureUnits.Power:
                        case MeasureUnits.RMS:
                            evalFactor = UnitFactor.Fm3;
                            topoSlice.Pars.NumberConvertFactorIndex = UnitFactorConvert.GetUnitFactor(fAbs, evalFactor,
                                UnitFactor.Fm2, UnitFactor.Fm7, UnitFactor.F0);
                            // The units index is the number factor plus the offset of evalFactor
                            // from F0, so the unit label matches the scaled numbers.
                            int iDelta = (int)evalFactor - (int)UnitFactor.F0;
                            topoSlice.Pars.UnitsConvertFactorIndex = topoSlice.Pars.NumberConvertFactorIndex + iDelta;
                            break;
                        case MeasureUnits.VarianceRatio:
                            topoSlice.Pars.NumberConvertFactorIndex = UnitFactorConvert.GetUnitFactor(fAbs, evalFactor,
                                UnitFactor.Fm2, UnitFactor.Fm7, UnitFactor.Fm4);
                            int iDelta1 = (int)evalFactor - (int)UnitFactor.F0;
                            topoSlice.Pars.UnitsConvertFactorIndex = topoSlice.Pars.NumberConvertFactorIndex + iDelta1;
                            break;
                        case MeasureUnits.VarianceShare:
                            evalFactor = UnitFactor.F2;
                            topoSlice.Pars.UnitsConvertFactorIndex = (int)UnitFactor.F2;
                            break;
                    }

                    // A non-positive units index falls back to evalFactor itself.
                    if (topoSlice.Pars.UnitsConvertFactorIndex <= 0)
                        topoSlice.Pars.UnitsConvertFactorIndex = (int)evalFactor;


                    if (topoPars.GradientScaleMode != SectionLayoutMode.None)
                    {
                        // Labels sit to the right of the scale: the maximum at the map top, the
                        // minimum one line above the map bottom, and the unit or average around
                        // the vertical centre.
                        int TextX = Topo.BodyRect.Left + topoPars.GradientScaleRect.Right;
                        int TextYMax = Topo.PrivateRect.Top;
                        int TextYMin = TextYMax + topoSlice.Pars.ScaleSymbolHeight;
                        int TextYLow = Topo.PrivateRect.Bottom - topoSlice.Pars.ScaleSymbolHeight + 1;

                        // Example: a map from top 10 to bottom 210 with a 14 px line gives
                        // TextYMin 24 and TextYLow 197, the average at 103, and the next line at
                        // 119.
                        int TextYAv = (Topo.PrivateRect.Bottom + Topo.PrivateRect.Top) / 2 - topoSlice.Pars.ScaleSymbolHeight / 2;
                        int TextYAb = TextYAv + topoSlice.Pars.ScaleSymbolHeight + 2;

                        bool bAverage = false;
                        bool bShortCut = false;

                        // Max and min labels are drawn only when there is vertical room between
                        // them. The average appears only with room for more than three text lines,
                        // and only on charged, non-pure maps.
                        int iRange = TextYLow - TextYMin;
                        if (iRange > 0 && !Topo.Pure)
                        {
                            string s = UnitFactorConvert.ShowValue(fnMax, Topo.Units,
                                topoSlice.Pars.NumberConvertFactorIndex);
                            string s1 = UnitFactorConvert.ShowValue(fnMin, Topo.Units,
                                topoSlice.Pars.NumberConvertFactorIndex);

                            ActiveGraphics.DrawString(s, AppearPar.ScaleFont, br, TextX, TextYMax);
                            ActiveGraphics.DrawString(s1, AppearPar.ScaleFont, br, TextX, TextYLow);
                        }
                        else
                            bShortCut = true;

                        if (iRange > topoSlice.Pars.ScaleSymbolHeight * 3 && Topo.Charged)
                            if (!Topo.Pure)
                                bAverage = true;

                        // The unit label is drawn when max and min had no room, or when the range
                        // exceeds one line. A non-pure map with a range between zero and one line
                        // gets no unit label.
                        if (iRange > topoSlice.Pars.ScaleSymbolHeight)
                            bShortCut = true;

                        if (bShortCut)
                        {
                            int TextYUn = TextYAv;
                            // When the average is shown, the unit label moves one line plus 2 px
                            // below it.
                            if (bAverage)
                                TextYUn = TextYAb;

                            string s = String.Format("{0}{1}{2}", sRoot,
                                UnitFactorConvert.UnitFactorList[topoSlice.Pars.UnitsConvertFactorIndex].Str,
                                sUnits);
                            ActiveGraphics.DrawString(s, AppearPar.ScaleFont, br, TextX, TextYUn);
                        }


                        if (bAverage)
                        {
                            string s1 = UnitFactorConvert.ShowValue(fnAverage, Topo.Units,
                                topoSlice.Pars.NumberConvertFactorIndex);
                            ActiveGraphics.DrawString(s1, AppearPar.ScaleFont, br, TextX, TextYAv);
                        }
                    }
                }
                else if (topoSlice.Pars.ViewMode == SliceViewMode.Ligatures)
                {
                    topoSlice.Pars.NumberConvertFactorIndex = (int)UnitFactor.F0;
                    topoSlice.Pars.UnitsConvertFactorIndex = (int)UnitFactor.F0;

                    if (topoPars.GradientScaleMode != SectionLayoutMode.None)
                    {
                        if (topoSlice.LigList != null)
                        {
                            // Example: a height of 90 with 3 ligatures puts label centres at 0,
                            // 30, 60 and 90 px below the scale top. With no ligatures, a single
                            // label of 1 is centred on the scale.
                            int iAllHeight = topoPars.GradientScaleRect.Height;
                            int TextYMax = Topo.BodyRect.Top + topoPars.GradientScaleRect.Top;

                            int iX0 = Topo.BodyRect.Left + topoPars.GradientScaleRect.Right;


                            // One label more than the ligature count is drawn: each stripe's lower
                            // edge value, then 1 at the bottom boundary. Each label is vertically
                            // centred on its stripe boundary.
                            for (int i = 0; i < topoSlice.LigList.Count + 1; i++)
                            {
                                double fVal = 1;
                                if (i < topoSlice.LigList.Count)
                                    fVal = topoSlice.LigList[i].EdgeFromValue;

                                string s = UnitFactorConvert.ShowValue(fVal, Topo.Units,
                                    topoSlice.Pars.NumberConvertFactorIndex);

                                double ddY = 0.0;
                                if (topoSlice.LigList.Count > 0)
                                    ddY = i * iAllHeight / (double)topoSlice.LigList.Count;
                                else
                                    ddY = iAllHeight / 2.0;

                                int iY0 = CommonProc.FloorDown(TextYMax + ddY
                                    - ActiveSlice.Pars.ScaleSymbolHeight / 2.0);

                                ActiveGraphics.DrawString(s, AppearPar.ScaleFont, br, iX0, iY0);
                            }

                        }
                    }
                }

                // Electrodes are drawn only in electrode mode 1 and never on banned elements. A
                // banned element instead shows its banner title, when it has one.
                if (topoPars.ElectrodeMode == 1 && !Topo.Banned)
                    Topo.DrawElectrodes(ActiveGraphics, topoSlice.MapStruct, topoPars.ElectrodeNumbersEnabled);

                if (Topo.Banned && !String.IsNullOrEmpty(Topo.BannerTitle))
                {
                    // The banner box spans the cell width less 10 px on each side, is one text
                    // line tall, and is centred vertically on the map square.
                    int iMarg = 10;
                    SizeF sz = ActiveGraphics.MeasureString(Topo.BannerTitle, AppearPar.ScaleFont);
                    Rectangle rect = new Rectangle(Topo.BodyRect.Left + iMarg,
                        (int)(Topo.PrivateRect.Top + (Topo.PrivateRect.Height - sz.Height) / 2.0),
                        Topo.BodyRect.Width - iMarg * 2,
                        (int)sz.Height);

                    using (SolidBrush br1 = new SolidBrush(AppearPar.BackColor.ToColor()))
                    {
                        using (Pen pn = new Pen(AppearPar.TextColor.ToColor()))
                        {
                            ActiveGraphics.FillRectangle(br1, rect);
                            ActiveGraphics.DrawRectangle(pn, rect);

                            // The banner text is centred but never starts left of the banner box.
                            int iX = (int)(rect.Left + (rect.Width - sz.Width) / 2.0);
                            if (iX < rect.Left)
                                iX = rect.Left;

                            ActiveGraphics.DrawString(Topo.BannerTitle, AppearPar.ScaleFont, br,
                                new RectangleF(iX, rect.Top + 1, rect.Width, rect.Height));
                        }
                    }
                }

            }

            // When rendering to an external bitmap, each drawn element rectangle is reported so it
            // can be copied out.
            if (RenderTarget == ProcessingContainerRenderTarget.ExternalBitmap)
                FirePastePicture(Element.BodyRect);
        }



        /// <summary>
        /// Adjusts a visual factor of the active slice. Both map-shift kinds change the same
        /// normalisation shift, and ZoomIn scales the sub-view zoom up or down, or resets it when
        /// the increment is zero. All other factor types are ignored.
        /// </summary>
        public override void ChangeVisualFactor(VisualFactorType FactorType, int iFactorInc)
        {
            TopoProcessContainerSlice topoSlice = ActiveSlice as TopoProcessContainerSlice;

            switch (FactorType)
            {
                case VisualFactorType.MapShiftFactorMin:
                case VisualFactorType.MapShiftFactorMax:
                    {
                        // Steps add up over repeated calls: three increments from 1.0 give 1.1875.
                        if (iFactorInc > 0)
                        {
                            // Each step moves the normalisation shift by 1/16; an increment of
                            // zero resets it to 1.0.
                            topoSlice.Pars.MapNormalizationShiftFactor += 0.0625;
                        }
                        if (iFactorInc < 0)
                        {
                            topoSlice.Pars.MapNormalizationShiftFactor -= 0.0625;
                        }
                        if (iFactorInc == 0)
                        {
                            const double DefaultVal = 1.0;
                            topoSlice.Pars.MapNormalizationShiftFactor = DefaultVal;
                        }
                        break;
                    }
                case VisualFactorType.ZoomIn:
                    {
                        if (iFactorInc != 0)
                        {
                            // The zoom step compounds 2.5 % per unit, e.g. 4 units gives 1.025^4,
                            // about 1.104.
                            double coef = Math.Pow(1.025, Math.Abs(iFactorInc));
                            if (iFactorInc > 0)
                            {
                                ActiveSlice.Pars.ActiveSubViewModePars.IncreaseZoom(coef);
                            }
                            if (iFactorInc < 0)
                            {
                                ActiveSlice.Pars.ActiveSubViewModePars.DecreaseZoom(coef);
                            }
                        }
                        else
                        {
                            // A zero increment resets the zoom parameters instead of scaling them.
                            ActiveSlice.Pars.ActiveSubViewModePars.ZoomPar.Reset();
                        }
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }



        /// <summary>
        /// A left click focuses the element under the cursor and, on a double click, toggles
        /// magnification. A right click opens the context menu, and a middle click resets the
        /// normalisation shift.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int iElementCoord = 0;
                // GetElement returns -1 when no element is hit, and focusing is still attempted
                // with that value.
                int iElementIndex = ActiveSlice.GetElement(e.X, e.Y, ref iElementCoord);
                ProcessContainerSlice.FocusResult eFocusResult = ActiveSlice.FocusElement(iElementIndex);

                // A double click enlarges the clicked element from the normal view; from the
                // enlarged view it returns to all maps, wherever the click lands.
                if (e.Clicks == 2) //mouse double click
                {
                    if (ActiveSlice.Pars.ActiveSubViewModePars.MagnifyDepth == 0)
                    {
                        //enlarge
                        if (iElementIndex != -1)
                            SwitchMagnifyDepth(1, iElementIndex);
                    }
                    else
                    {
                        SwitchMagnifyDepth(0, -1);
                    }
                }


                // Content is refreshed on any focus change. The data and time selectors are
                // refreshed only when the focused-state flag is set in the result.
                if (eFocusResult != ProcessContainerSlice.FocusResult.NoChange)
                {

                    FireComplexUpdate(ProcUpdateMode.ConntentUpdate);
                    if ((eFocusResult & ProcessContainerSlice.FocusResult.FocusedStateChanged) > 0)
                        FireUpdateSelectors(SelectorScope.Data_Selector | SelectorScope.Time_Selector);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                FireContextMenu();
            }
            else if (e.Button == MouseButtons.Middle)
            {
                // The middle button resets the normalisation shift to its default and redraws
                // everything.
                ChangeVisualFactor(VisualFactorType.MapShiftFactorMin, 0);
                FireComplexUpdate(ProcUpdateMode.All);
            }


        }

        /// <summary>
        /// Mouse move and mouse up are overridden with empty bodies, so this container does nothing
        /// on those events.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {

        }

        /// <summary>
        /// Any sub-view mode other than the two listed is described as plain maps.
        /// </summary>
        public override string GetSubViewModeDescription()
        {
            switch (WindowPar.TopoSubViewMode)
            {
                case GlobalSubViewMode.Topo_MapsPant:
                    return Strings.Processing_ViewMode_Maps;
                case GlobalSubViewMode.Ligament_Pant:
                    return Strings.Processing_ViewMode_LigaMaps;
            }
            return Strings.Processing_ViewMode_Maps;
        }

        /// <summary>
        /// Exports the magnified map, or the first map, as text; Mode is not used. The element is
        /// charged first so that fOriginalData holds current values. An element list that is not
        /// empty but in another sub-view mode yields an empty builder.
        /// </summary>
        public override StringBuilder GetTextPresentation(int Mode)
        {
            StringBuilder SB = new StringBuilder();

            if (ActiveSlice.ElementList.Count > 0)
            {
                if ((WindowPar.TopoSubViewMode & (GlobalSubViewMode.Topo_Maps | GlobalSubViewMode.Topo_MapsPant)) > 0)
                {
                    int iTopoIndex = ActiveSlice.Pars.MagnifiedElementIndex;
                    // With nothing enlarged, the first element is exported.
                    if (iTopoIndex == -1)
                        iTopoIndex = 0;
                    const string lpszFormat = "{0:F3} \t";
                    TopoInterpolation topo;
                    // A non-interpolated element at that index is skipped, leaving the text empty.
                    topo = ActiveSlice.ElementList[iTopoIndex] as TopoInterpolation;

                    if (topo != null)
                    {
                        CheckChargeAndConvert(ActiveSlice as TopoProcessContainerSlice, topo);
                        // Values are written row by row as a Resolution × Resolution grid, tab
                        // separated with 3 decimals.
                        for (int i = 0; i < topo.Resolution; i++)
                        {
                            for (int j = 0; j < topo.Resolution; j++)
                            {
                                // fOriginalData is read row by row at index i*Resolution+j, so
                                // with a resolution of 50, row 2 column 3 is index 103.
                                SB.Append(String.Format(lpszFormat, topo.fOriginalData[i * topo.Resolution + j]));
                            }
                            SB.AppendLine("");
                        }
                    }
                }
            }
            else
            {
                SB.Append("_No maps");
            }
            return SB;
        }
    }
}
