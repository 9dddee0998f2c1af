/*
 * Builds the slot tree of a dashboard compound for the panel mode named in its configuration
 * parameters, and supplies the images and titles its buttons use. Rebuild destroys every existing
 * slot and then dispatches on PanelMode to one builder. The area-scroll and telescopic builders
 * each make a single master scroller with flat buttons and add it to the host. The trend builder
 * stacks a master scroller, a time line, a controller scroller and one scroller per trend layout,
 * and links the time line and each trend slot to that controller through SetVirtualControl. A
 * separate event-args class carries board change notifications, with coordinates of -1 when none
 * are given.
 */
namespace Ralvidor.GARLARAView.Dashboard {
    using Ralvidor.CommonData;
    using Ralvidor.GARLARAView;
    using Ralvidor.GARLARAView.Properties;
    using Ralvidor.Parameters;
    using System;
    using System.Drawing;

    public static partial class DashboardBuilder {

        /// <summary>
        /// Names given to slots and buttons through their Name property; the builders below assign
        /// MASTERSCROLL, TIMELINE, VCON, HSCR, VSCR, TELESCOPE, TELEUP, TELEDOWN and RECALC, and
        /// the values are public so other code can look slots up by the same strings.
        /// </summary>
        public const string HostSlotName = "HOST";
        public const string MasterSlotName = "MASTERSCROLL";
        public const string TimeLineSlotName = "TIMELINE";
        public const string ContainerVirtualControllerName = "VCON";
        public const string BigContainerName = "BIG";
        public const string DerModeSelectionButtonName = "DERMODESEL";
        public const string BodyPosIndicatorButtonName = "BODYPOS";
        public const string DryIndicatorName = "DRYIND";
        public const string InfoSlotName = "INFO";
        public const string ReviewUpdate = "RUPDATE";
        public const string RecalcButtonName = "RECALC";
        public const string RecalcAllButtonName = "RECALCALL";
        /// <summary>
        /// The one numeric constant among the names, 0x10, which is 16.
        /// </summary>
        public const int BannerTextLeft = 0x10;
        public const string AreaScrollHorizontalSlotName = "HSCR";
        public const string AreaScrollVerticalSlotName = "VSCR";
        public const string TelescopicSlotName = "TELESCOPE";
        public const string TelescopicUpButtonName = "TELEUP";
        public const string TelescopicDownButtonName = "TELEDOWN";
        public const string UnitSelectSlotName = "UNITSEL";
        public const string UnitLeftSlotName = "UNITLEFT";
        public const string UnitRightSlotName = "UNITRIGHT";

        /// <summary>
        /// Convenience overload that rebuilds from the board's own Pars rather than a separate
        /// parameter set.
        /// </summary>
        public static void Rebuild(DashboardCompound board) {
            Rebuild(board, board.Pars);
        }

        public static void Rebuild(DashboardCompound board, Ralvidor.Parameters.DashboardConfigParameters Pars) {
            // Every builder starts from an empty host because of this call; a PanelMode not listed
            // in the switch leaves the board with no slots at all.
            board.DestroyAllSlots();
            switch (Pars.PanelMode) {
                case DashboardMode.AreaScrollV:
                case DashboardMode.AreaScrollH:
                    RebuildSimple(board, Pars);
                    break;
                case DashboardMode.TrendSimple:
                    // The as-cast yields null for a board that is not a DashboardTrendsCompound,
                    // and RebuildTrendBoard then returns at once, so such a board stays empty
                    // after the destroy above.
                    RebuildTrendBoard(board as DashboardTrendsCompound, Pars);
                    break;
                case DashboardMode.TelescopicScroll:
                    RebuildTelescopicScroll(board, Pars);
                    break;
            }
        }

        private static void RebuildSimple(DashboardCompound board, Ralvidor.Parameters.DashboardConfigParameters Pars) {
            // The host auto-sizes across the scroller's axis: a horizontal scroller sizes the
            // host's height, a vertical one its width; any other mode returns before creating a
            // slot.
            if (Pars.PanelMode == DashboardMode.AreaScrollH)
                board.HostSlot.AutoSizeMode = DashSlotAutoSizeMode.Height;
            else if (Pars.PanelMode == DashboardMode.AreaScrollV)
                board.HostSlot.AutoSizeMode = DashSlotAutoSizeMode.Width;
            else
                return;

            // Bounds for the clamp at the end. ComplexHeight starts at the scroller's
            // FixedWideness, is replaced by the board's FixedComplexHeight when that is non-zero,
            // and is then held to 10..400; e.g. a FixedComplexHeight of 500 becomes 400 and a
            // wideness of 6 becomes 10.
            int LowerWideness = 10;
            int UpperWideness = 400;
            int ComplexHeight = 0;
          
            DashScroller DashMaster = new DashScroller(board);
            DashMaster.GlobalType = SlotGlobalType.ScrollMaster;
            DashMaster.AlignArea = SlotAlignArea.WholeArea;

            // In 'streams' area mode we don't need extra face and margin areas
            DashMaster.SliderMode = Pars.SliderDrawMode | ScrollSliderDrawMode.UnitPerPixelFixedSlider;
            // Both face lengths start at zero so that the += steps below leave them holding only
            // the added button widths.
            DashMaster.FaceBeginArea.Length = 0;
            DashMaster.FaceEndArea.Length = 0;
            DashMaster.EdgeBeginLength = Pars.EdgeBeginLength;
            DashMaster.EdgeEndLength = Pars.EdgeEndLength;
            DashMaster.MarginBeginLength = 0;
            DashMaster.MarginEndLength = 0;
            DashMaster.MarginHighlightWideness = 1;
            DashMaster.MarginShadowWideness = 1;
            DashMaster.BorderThickness = Pars.BorderThickness;
            // The scroller is as wide as the configured width plus the one-pixel shadow and
            // highlight margins; e.g. SimpleWideness 16 gives 16 + 1 + 1 = 18.
            DashMaster.FixedWideness = Pars.SimpleWideness
                                        + DashMaster.MarginShadowWideness
                                        + DashMaster.MarginHighlightWideness;

            // With the aligner margin on, the end margin becomes as long as the scroller is wide,
            // e.g. 18 in the example above, replacing the zero set earlier.
            if ( Pars.AlignerMargin == true )
                DashMaster.MarginEndLength = DashMaster.FixedWideness;

            // Horizontal mode stacks the scroller at the top under the HSCR name; vertical mode
            // aligns it to the left under VSCR. No other mode reaches here because of the early
            // return.
            if (Pars.PanelMode == DashboardMode.AreaScrollH)
            {
                DashMaster.Name = AreaScrollHorizontalSlotName;
                DashMaster.Orientation = DashSlotOrientation.Horizontal;
                DashMaster.AlignMode = DashSlotArrangementAlignMode.Top;
            }
            else if (Pars.PanelMode == DashboardMode.AreaScrollV)
            {
                DashMaster.Name = AreaScrollVerticalSlotName;
                DashMaster.Orientation = DashSlotOrientation.Vertical;
                DashMaster.AlignMode = DashSlotArrangementAlignMode.Left;
            }

            // Each default button is generated by the scroller, made flat and added as a child;
            // the begin face then grows by its wideness so the button has room at that end.
            DashButton ButtonLeft = DashMaster.GenerateDefaultButton(SlotGlobalType.ButtonBegin, 0);
            ButtonLeft.Style = DashButtonStyle.Flat;
            DashMaster.AddChild(ButtonLeft);
            DashMaster.FaceBeginArea.Length += ButtonLeft.FixedWideness;

            DashButton ButtonRight = DashMaster.GenerateDefaultButton(SlotGlobalType.ButtonEnd, 0);
            ButtonRight.Style = DashButtonStyle.Flat;
            DashMaster.AddChild(ButtonRight);
            DashMaster.FaceEndArea.Length += ButtonLeft.FixedWideness;
            
            ComplexHeight += DashMaster.FixedWideness;
            board.AddChildToHost(DashMaster);

            if (board.FixedComplexHeight != 0)
                ComplexHeight = board.FixedComplexHeight;

            if (ComplexHeight < LowerWideness) ComplexHeight = LowerWideness;
            if (ComplexHeight > UpperWideness) ComplexHeight = UpperWideness;
        }

        private static void RebuildTelescopicScroll(DashboardCompound board, Ralvidor.Parameters.DashboardConfigParameters Pars) {
            // The telescopic scroller is always vertical, so the host always auto-sizes its width
            // here.
            board.HostSlot.AutoSizeMode = DashSlotAutoSizeMode.Width;

            int LowerWideness = 10;
            int UpperWideness = 400;
            int ComplexHeight = 0;
          
            DashScroller DashMaster = new DashScroller(board);
            DashMaster.GlobalType = SlotGlobalType.ScrollMaster;
            DashMaster.AlignArea = SlotAlignArea.WholeArea;

            // In 'streams' area mode we don't need extra face and margin areas
            DashMaster.LeftFeatureDetection |= DashSlotFeature.StretchUp | DashSlotFeature.StretchDown;
            // Unlike the area-scroll mode, the slider here is stretchable rather than fixed per
            // pixel; the configured slider flags are kept.
            DashMaster.SliderMode = Pars.SliderDrawMode | ScrollSliderDrawMode.SliderStretchable;
            DashMaster.FaceBeginArea.Length = 0;
            DashMaster.FaceEndArea.Length = 0;
            DashMaster.EdgeBeginLength = Pars.EdgeBeginLength;
            DashMaster.EdgeEndLength = Pars.EdgeEndLength;
            DashMaster.MarginBeginLength = 0;
            DashMaster.MarginEndLength = 0;
            DashMaster.MarginHighlightWideness = 1;
            DashMaster.MarginShadowWideness = 1;
            DashMaster.BorderThickness = Pars.BorderThickness;
            DashMaster.FixedWideness = Pars.SimpleWideness
                                        + DashMaster.MarginShadowWideness
                                        + DashMaster.MarginHighlightWideness;

            DashMaster.Name = TelescopicSlotName;
            DashMaster.Orientation = DashSlotOrientation.Vertical;
            DashMaster.AlignMode = DashSlotArrangementAlignMode.Left;

            // The bounds come from the parameters' telescope bounds; OverallPageAllowed and a
            // PageMin of 5000.0 are assigned before SetMasterScrollBounds receives them.
            ScrollPositionBoundsDual MasterBounds = Pars.TelescopeVirtualBounds;
            DashMaster.OverallPageAllowed = true;
            DashMaster.PageMin = 5000.0;
            DashMaster.SetMasterScrollBounds(MasterBounds);


            DashButton ButtonLeft = DashMaster.GenerateDefaultButton(SlotGlobalType.ButtonBegin, 0);
            ButtonLeft.Style = DashButtonStyle.Flat;
            DashMaster.AddChild(ButtonLeft);
            DashMaster.FaceBeginArea.Length += ButtonLeft.FixedWideness;

            DashButton ButtonRight = DashMaster.GenerateDefaultButton(SlotGlobalType.ButtonEnd, 0);
            ButtonRight.Style = DashButtonStyle.Flat;
            DashMaster.AddChild(ButtonRight);
            DashMaster.FaceEndArea.Length += ButtonLeft.FixedWideness;

            // The two stretch buttons take the TELEUP and TELEDOWN names so they can be found by
            // name, and each one lengthens the end face by its own wideness.
            DashButton ButtonUp = DashMaster.GenerateDefaultButton(SlotGlobalType.StretchUp, 0);
            ButtonUp.Name = TelescopicUpButtonName;
            ButtonUp.Style = DashButtonStyle.Flat;
            DashMaster.AddChild(ButtonUp);
            DashMaster.FaceEndArea.Length += ButtonUp.FixedWideness;

            DashButton ButtonDown = DashMaster.GenerateDefaultButton(SlotGlobalType.StretchDown, 0);
            ButtonDown.Name = TelescopicDownButtonName;
            ButtonDown.Style = DashButtonStyle.Flat;
            DashMaster.AddChild(ButtonDown);
            DashMaster.FaceEndArea.Length += ButtonDown.FixedWideness;

            // Same height rule as the area-scroll builder: the scroller wideness, overridden by a
            // non-zero FixedComplexHeight, then clamped to 10..400.
            ComplexHeight += DashMaster.FixedWideness;
            board.AddChildToHost(DashMaster);

            if (board.FixedComplexHeight != 0)
                ComplexHeight = board.FixedComplexHeight;

            if (ComplexHeight < LowerWideness) ComplexHeight = LowerWideness;
            if (ComplexHeight > UpperWideness) ComplexHeight = UpperWideness;
        }

        /// <summary>
        /// Lays out a trend board from Pars.Layout: the view's scroll bar on top (alone while the trends
        /// are hidden), the time line (hidden where the layout disables it), then one slot a trend in the layout's order. Each trend slot takes its kind's
        /// parameters, bands, scales and colours, the standard fillers and its kind's main filler, a value ruler,
        /// an info area where the layout shows one, its select button and, for kinds that are
        /// calculated, the hidden recalculate button. The board's scroller under the time line scrolls it and the trend slots.
        /// </summary>
        private static void RebuildTrendBoard(DashboardTrendsCompound board, Ralvidor.Parameters.DashboardConfigParameters Pars) {
            // Null when Rebuild's as-cast found a board of another type; nothing is built then.
            if (board == null)
                return;
            // A fresh list on every rebuild; the loop below fills it in layout order, and each
            // layout's PositionIndex_ is its index in this list.
            board.TrendSlotList = new System.Collections.Generic.List<DashScrollerTrend>();

            // On top the master scroller, the bar the view is scrolled by (the window takes its
            // status changes); with the trends hidden it is all the board holds, the board its height.
            DashScroller Master = StackScroller(new DashScroller(board), MasterSlotName, Pars.MasterWideness, Pars);
            Master.GlobalType = SlotGlobalType.ScrollMaster;
            // The master gets only a begin and an end button, generated in that order.
            foreach (SlotGlobalType Type in new[] { SlotGlobalType.ButtonBegin, SlotGlobalType.ButtonEnd })
                Master.AddChild(Master.GenerateDefaultButton(Type, 0));
            Master.FaceEndArea.Length = Master.Children[0].FixedWideness;
            board.AddChildToHost(Master);
            // In advanced mode the host does not auto-size; otherwise it auto-sizes its height
            // around the single master scroller.
            board.HostSlot.AutoSizeMode = Pars.AdvancedModeActive ? DashSlotAutoSizeMode.None : DashSlotAutoSizeMode.Height;
            // A missing Layout also ends the build here even in advanced mode, leaving only the
            // master in a host whose AutoSizeMode is None.
            if (Pars.Layout == null || !Pars.AdvancedModeActive)
                return;

            // The trends' begin face holds the select button and, right of it, the ruler; their end
            // face the info area where the layout shows one.
            int SelectWidth = Pars.GetScaledPixels(40);
            // All three widths go through GetScaledPixels; if it returns 40, 55 and 80 unchanged,
            // SelectWidth is 40, BeginFaceLength is 95 and InfoWidth is 80.
            int BeginFaceLength = SelectWidth + Pars.GetScaledPixels(55);
            int InfoWidth = Pars.GetScaledPixels(80);

            // The time line is a 24-scaled-pixel strip stacked below the master, with a background
            // filler under the time-line filler.
            DashScrollerTimeLine TimeLine = StackScroller(new DashScrollerTimeLine(board), TimeLineSlotName, Pars.GetScaledPixels(24), Pars);
            TimeLine.AddFiller(new FillerBackground());
            TimeLine.AddFiller(new FillerTimeLine(null, TimeLineLayoutMode.TimeLine | TimeLineLayoutMode.ValuesMandatory | TimeLineLayoutMode.ValuesAlignCenter), true);
            // Its labels stand over the trends: the same faces, and the span the board's scroller
            // shows stretches it as it stretches them.
            TimeLine.FaceBeginArea.Length = BeginFaceLength;
            // The end face is set only when the layout enables the info area, so the labels line
            // up with trend slots that carry an info slot.
            if (Pars.Layout.InfoAreaEnabled)
                TimeLine.FaceEndArea.Length = InfoWidth;
            // hidden, it takes no room
            TimeLine.Visible = Pars.Layout.TimeLineEnabled;
            board.AddChildToHost(TimeLine);

            // Under it the board's scroller over the record (VCON), its page the span shown: it
            // scrolls the time line and the trends, the wheel over the board with it. The line
            // shares its bounds, where it draws its page and narrows it to a span a centimetre.
            DashScroller Controller = StackScroller(new DashScroller(board), ContainerVirtualControllerName, Pars.MasterWideness, Pars);
            // The controller's faces copy the time line's, so its slider spans the same width as
            // the labels and the trend data.
            Controller.FaceBeginArea.Length = BeginFaceLength;
            Controller.FaceEndArea.Length = TimeLine.FaceEndArea.Length;
            board.AddChildToHost(Controller);
            // Order matters here: the controller takes the layout's saved page bounds, the time
            // line is linked to it, the layout's PageBounds is overwritten with whatever the
            // controller now reports, and the time line's master bounds are set from the same
            // report.
            Controller.SetVirtualBounds(Pars.Layout.TimeLinePar.PageBounds);
            TimeLine.SetVirtualControl(Controller);
            Pars.Layout.TimeLinePar.PageBounds = Controller.GetPositionBoundsDual();
            TimeLine.SetMasterScrollBounds(Controller.GetPositionBoundsDual());

            // Without a trend list the board keeps the master, time line and controller,
            // TrendSlotList stays empty, and neither UpdateTimeParameters nor the aperture step
            // below runs.
            if (Pars.Layout.TrendSlotList == null)
                return;
            int RulerMargin = Pars.GetScaledPixels(2);
            // Set before the loop; since the loop adds a slot for every layout, it ends equal to
            // board.TrendSlotList.Count.
            Pars.TotalPositionCount = Pars.Layout.TrendSlotList.Count;
            foreach (TrendSlotLayout Layout in Pars.Layout.TrendSlotList) {
                // The list's current count before this slot is added, so layouts get 0, 1, 2 and
                // so on in order; the third layout gets 2.
                Layout.PositionIndex_ = board.TrendSlotList.Count;
                TrendKindParameters KindPars = Pars.GetTrendKindParameters(Layout);
                // A null lookup keeps the layout's existing KindPars, which must then already be
                // set, because the recalculate check below reads
                // Layout.KindPars.RecalculateAvailable without a null test.
                if (KindPars != null)
                    Layout.KindPars = KindPars;
                // Bands, value scale, gradient scale, colours and the initial channel are all
                // prepared on the layout before the trend slot is constructed from it.
                Pars.PrepareBands(Layout);
                Pars.PrepareValueScale(Layout);
                Pars.PrepareGradientScale(Layout, board.InputDefPars);
                Pars.PrepareColors(Layout);
                board.SetIntialChannel(Layout);

                // Named TREND plus the layout's InstanceID, e.g. TREND7 for InstanceID 7, with a
                // height of the layout's Wideness in scaled pixels.
                DashScrollerTrend TrendSlot = StackScroller(new DashScrollerTrend(board, Layout), "TREND" + Layout.InstanceID, Pars.GetScaledPixels(Layout.Wideness), Pars);

                // One scaling per slot, shared by its standard fillers, its main filler and its
                // ruler, with a margin of 2 scaled pixels.
                DashScaling Scaling = new DashScaling(RulerMargin);
                TrendSlot.AddStandardFillers(Scaling, FillerRenderScope.Both);
                TrendSlot.AddFiller(CreateMainFiller(Layout, Scaling), true);
                TrendSlot.AddRuler(Scaling);
                TrendSlot.FaceBeginArea.Length = BeginFaceLength;
                // An info slot appears only when the board-wide info area and this layout's status
                // bar are both enabled; otherwise the slot has no info area of InfoWidth.
                if (Pars.Layout.InfoAreaEnabled && Layout.StatusBarEnabled) {
                    TrendSlot.AddInfoSlot(TrendSlot.GenerateInfoSlot(InfoWidth), Layout, InfoWidth);
                }
                // Every trend slot gets a select button; only kinds whose parameters allow
                // recalculation get the recalculate button.
                AddSelectButton(TrendSlot, SelectWidth);
                if (Layout.KindPars.RecalculateAvailable)
                    AddRecalculateButton(board, TrendSlot);
                // Every trend slot is linked to the same controller as the time line, so one
                // scroller moves them all.
                TrendSlot.SetVirtualControl(Controller);

                // The slot goes into the host and into TrendSlotList in the same order, keeping
                // PositionIndex_ equal to the list index.
                board.AddChildToHost(TrendSlot);
                board.TrendSlotList.Add(TrendSlot);
            }
            // A new time line shows the layout's span of seconds on the page: that share of the record
            // shown (the whole of it for 0), where the board's scroller stood before.
            board.UpdateTimeParameters(false);
            TrendTimeAperture Aperture = Pars.Layout.TimeLinePar.ActiveAperture;
            ScrollPositionBoundsDual Bounds = Controller.GetPositionBoundsDual();
            // A factor aperture keeps the page the controller already shows; any other mode starts
            // from the whole overall range.
            double Page = Aperture.Mode.IsFactor() ? Bounds.Page : Bounds.Overall;
            // A sweep of 0 seconds, or of at least the record's total, keeps the page chosen
            // above; otherwise e.g. Overall 1000, TotalSeconds 3600 and 600 seconds give a page of
            // 1000 * 600 / 3600 = 166.67.
            if (Aperture.Mode.IsSweep() && Aperture.Seconds > 0 && Aperture.Seconds < Pars.Layout.TimeLinePar.TotalSeconds)
                Page = Bounds.Overall * Aperture.Seconds / Pars.Layout.TimeLinePar.TotalSeconds;
            // Begin is pulled back so the page ends within the record and never goes below 0; e.g.
            // Begin 900 with Overall 1000 and Page 166.67 becomes 833.33, and a page longer than
            // Overall gives Begin 0.
            double Begin = Math.Max(0, Math.Min(Bounds.Begin, Bounds.Overall - Page));
            Bounds.SetParameters_(Begin, Begin + Page);
        }

        /// <summary>A scroller of the trend board, stacked from its top across its width at the wideness given.</summary>
        private static T StackScroller<T>(T Scroller, string Name, int Wideness, Ralvidor.Parameters.DashboardConfigParameters Pars) where T : DashScroller {
            // Generic so callers keep the concrete scroller type without a cast. It sets only
            // name, layout, slider mode, border and wideness; global type, faces, fillers and
            // children are left to the caller.
            Scroller.Name = Name;
            Scroller.Orientation = DashSlotOrientation.Horizontal;
            Scroller.AlignMode = DashSlotArrangementAlignMode.Top;
            Scroller.AlignArea = SlotAlignArea.WholeArea;
            Scroller.SliderMode = Pars.SliderDrawMode;
            Scroller.BorderThickness = Pars.BorderThickness;
            Scroller.FixedWideness = Wideness;
            return Scroller;
        }

        /// <summary>
        /// The filler that draws a trend kind's values; a plain trace for the kinds without a
        /// filler of their own.
        /// </summary>
        private static Filler CreateMainFiller(TrendSlotLayout Layout, DashScaling Scaling) {
            // Several base types share one filler; Impedance and DC draw as gradients, the AEEG
            // group as vertical bars, and the rest as lines. Types not listed, e.g. SAT, PULSE or
            // CS, fall through to the plain FillerTrace.
            switch (Layout.Kind.BaseType) {
                case TrendBaseDataType.BodyPos:
                    return new FillerBodyPos(Scaling, null);
                case TrendBaseDataType.HGM:
                case TrendBaseDataType.SleepStages:
                case TrendBaseDataType.StagesOfSleep:
                    return new FillerSleepStages(Scaling);
                case TrendBaseDataType.HR:
                case TrendBaseDataType.CalculateHR:
                    return new FillerHR(Scaling);
                case TrendBaseDataType.Spikes:
                case TrendBaseDataType.SpikeDetection:
                    return new FillerSpikes(Scaling);
                case TrendBaseDataType.DataEvent:
                    return new FillerDataEventsEx(Scaling, null, null);
                case TrendBaseDataType.Impedance:
                    return new FillerImpedance(Scaling, null, FillerDataDrawMode.Gradient);
                case TrendBaseDataType.DC:
                    return new FillerDC(Scaling, null, FillerDataDrawMode.Gradient);
                case TrendBaseDataType.Battery:
                    return new FillerBatteryArray(Scaling, null, FillerDataDrawMode.Line);
                case TrendBaseDataType.Shredder:
                    return new FillerShredderEx(Scaling, null, FillerDataDrawMode.Line);
                case TrendBaseDataType.FFTCORE:
                case TrendBaseDataType.DSA:
                case TrendBaseDataType.Spectrum:
                case TrendBaseDataType.AutoSpectrum:
                    return new FillerDSA(Scaling, null);
                case TrendBaseDataType.BAND:
                case TrendBaseDataType.HBAND:
                case TrendBaseDataType.EXPR:
                case TrendBaseDataType.INDEX:
                    return new FillerBand(Scaling, null, FillerDataDrawMode.Line, null);
                case TrendBaseDataType.AEEG:
                case TrendBaseDataType.AEEG2:
                case TrendBaseDataType.AEEG3:
                    return new FillerAEEG(Scaling, null, FillerDataDrawMode.StatVerticalBar);
                case TrendBaseDataType.BFB_SYM:
                case TrendBaseDataType.BFB:
                case TrendBaseDataType.BioFeedback:
                case TrendBaseDataType.BIOFEEDBACKTOTAL:
                case TrendBaseDataType.FLAG_BIOFEEDBACK:
                case TrendBaseDataType.BASE_BIOFEEDBACK:
                    return new FillerBioFeedback(Scaling, null, FillerDataDrawMode.Line);
                case TrendBaseDataType.ENVE:
                case TrendBaseDataType.SLIC:
                    return new FillerDetailedSignalTrace(Scaling, null, FillerDataDrawMode.Line);
            }
            return new FillerTrace(Scaling, null, FillerDataDrawMode.Line, null);
        }

        private static void AddSelectButton(DashScrollerTrend TrendSlot, int width) {
            // GenerateDefaultButton must return a DashButtonSelect for ButtonSelect; otherwise the
            // as-cast gives null and the assignments below throw.
            DashButtonSelect SelectBtn = TrendSlot.GenerateDefaultButton(SlotGlobalType.ButtonSelect, 0) as DashButtonSelect;
            // The button shows the layout's slot title; its width is the caller's SelectWidth,
            // which is part of the slot's begin face.
            SelectBtn.Text = TrendSlot.Layout.GetSlotTitle(true);
            SelectBtn.ToolTipMode = TipControlMode.TipIfStack;
            SelectBtn.SubHeader = null;
            SelectBtn.SubHeaderColor = Color.Black;
            SelectBtn.FixedWideness = width;
            SelectBtn.InheritParentEnabled = false;
            
            TrendSlot.AddChild(SelectBtn);
        }

        private static void AddRecalculateButton(DashboardCompound board, DashScrollerTrend TrendSlot) {
            // The button is created hidden, named RECALC, tagged with the Recalculate custom
            // action, and reports mouse-up on its body to the board's OnCustomButtonUp.
            DashButtonBuffered RecalculateBtn = new DashButtonBuffered(board);

            // The highlight margin is 16 pixels times the system scale factor, truncated; a factor
            // of 1.5 gives 24.
            int marginWidth = (int)(16 * board.Pars.SystemScaleFactor);

            RecalculateBtn.MarginBeginLength = 0;
            RecalculateBtn.MarginEndLength = 0;
            RecalculateBtn.MarginHighlightWideness = marginWidth;
            RecalculateBtn.MarginShadowWideness = 0;            
            RecalculateBtn.Name = RecalcButtonName;
            RecalculateBtn.BorderThickness = 0;
            RecalculateBtn.MarginsTransparent = true;
            RecalculateBtn.GlobalType = SlotGlobalType.ButtonCustom;
            RecalculateBtn.ToolTipMode = TipControlMode.TipIfStack;
            RecalculateBtn.Orientation = DashSlotOrientation.Vertical;
            RecalculateBtn.AlignArea = SlotAlignArea.InternalArea;
            // The text comes from the board's resources and must be set before the width is
            // measured from it below.
            RecalculateBtn.Text = board.GetResourceString("Trends_Banner_Recalculate");
            RecalculateBtn.FixedLength = 24;
            RecalculateBtn.AlignMode = DashSlotArrangementAlignMode.Left;
            RecalculateBtn.Style = DashButtonStyle.TextHighlight;
            RecalculateBtn.CustomAction = DashButtonCustomAction.Recalculate;
            RecalculateBtn.EventHotAreaBodyMouseUp += board.OnCustomButtonUp;
            RecalculateBtn.SubHeader = null;
            RecalculateBtn.SubHeaderColor = Color.Black;
            // Width is the measured text plus 16, scaled by the system factor and by 1.1, then
            // truncated; e.g. text 60 wide at factor 1.25 gives (60 + 16) * 1.25 * 1.1 = 104.5, so
            // 104.
            RecalculateBtn.FixedWideness = (int)((RecalculateBtn.MeasureText(RecalculateBtn.Text).Width + 16f) * board.Pars.SystemScaleFactor * 1.1f);
            RecalculateBtn.InheritParentEnabled = false;
            RecalculateBtn.Visible = false;
            TrendSlot.AddChild(RecalculateBtn);
        }

        private static string GetLocalizedKindTitle(TrendKind kind) {
            // Fixed titles for the listed base types, several with a '|' between two parts; any
            // other kind falls back to its ToString().
            switch (kind.BaseType) {
                case (TrendBaseDataType.CTA):       return "Amp|Track";
                case (TrendBaseDataType.BPOS):      return "Body|pos";
                case (TrendBaseDataType.HGM):       return "Hypno|gramm";
                case (TrendBaseDataType.HR):        return "HR";
                case (TrendBaseDataType.SPIKE):     return "Spikes";
                case (TrendBaseDataType.EVENTS):    return "Data|Events";
                case (TrendBaseDataType.SAT):       return "Sat";
                case (TrendBaseDataType.PULSE):     return "Pulse";
                case (TrendBaseDataType.CS):        return "CHA|SER";
                case (TrendBaseDataType.BFB_SYM):   return "BFB";
                case (TrendBaseDataType.BFB):       return "BFB|TOTAL";
                case (TrendBaseDataType.EVM):       return "Impe|dance";
                case (TrendBaseDataType.DC):        return "DC";
                case (TrendBaseDataType.ST):        return "Battery";
                case (TrendBaseDataType.RND):       return "Random";
                case (TrendBaseDataType.SHRED):     return "SHRED";
                case (TrendBaseDataType.ENVE):      return "ENVE|LOPE";
                case (TrendBaseDataType.SLIC):      return "Slicer";
                case (TrendBaseDataType.FFTCORE):   return "FFTCore";
                case (TrendBaseDataType.DSA):       return "DSA";
                case (TrendBaseDataType.BAND):      return "Band";
                case (TrendBaseDataType.HBAND):     return "HBAND";
                case (TrendBaseDataType.EXPR):      return "EXPR";
                case (TrendBaseDataType.AEEG):      return "aEEG";
            }
            return kind.ToString();
        }

        public static Image GetImageForButtonViewOperation(ViewOperationEx ViewOp) {

            // Each case matches one exact flag combination, e.g. MoveToEvent | EventSpike; a value
            // carrying any other combination of flags matches no case.
            switch (ViewOp) {
                case (ViewOperationEx.MoveByPage):
                    return Resources.MoveByPage_16;

                case (ViewOperationEx.MoveByDelta):
                    return Resources.MoveByDelta_16;

                case (ViewOperationEx.MoveToSecond):
                    return Resources.MoveBySecond_1s_16;

                case (ViewOperationEx.MoveToEvent | ViewOperationEx.EventArtefact):
                    return Resources.EventType_Artefact;

                case (ViewOperationEx.MoveToEvent | ViewOperationEx.EventSpike):
                    return Resources.EventType_Spikes;

                case (ViewOperationEx.MoveToEvent | ViewOperationEx.EventEpoch):
                    return Resources.EventType_Epoch;

                case (ViewOperationEx.MoveToEvent | ViewOperationEx.EventStim):
                    return Resources.EventType_Probe;

                case (ViewOperationEx.MoveToEvent | ViewOperationEx.EventPhotoStim):
                    return Resources.EventType_PhotoStim;

                case (ViewOperationEx.MoveToEvent | ViewOperationEx.EventExtEvent):
                    return Resources.EventType_ExtEvent;

                case (ViewOperationEx.MoveToEvent | ViewOperationEx.EventMark):
                    return Resources.EventType_Label;

                case (ViewOperationEx.MoveToEvent | ViewOperationEx.EventSleepStage):
                    return Resources.EventType_SleepStage;

                case (ViewOperationEx.MoveToEvent | ViewOperationEx.EventSpindle):
                    return Resources.EventType_SleepStage;

                case (ViewOperationEx.MoveByPage | ViewOperationEx.AccelSpeed):
                    return Resources.ScrollExtra_FastSpeed_16;

                case (ViewOperationEx.MoveByPage | ViewOperationEx.DeccelSpeed):
                    return Resources.ScrollExtra_TurboSpeed_16;

            }
            return null;  // no picture yet
        }

        public static Image GetImageForDerMode(DerivationPanelInfoValueMode Mode) {
            // DC, IMP and PULSE get their own images; every other mode falls back to the menu
            // image, so this method does not return null from its own switch.
            switch (Mode) {
                case (DerivationPanelInfoValueMode.DC):
                    return Resources.DerModeDc;

                case (DerivationPanelInfoValueMode.IMP):
                    return Resources.DerModeImp;

                case (DerivationPanelInfoValueMode.PULSE):
                    return Resources.DerModePulse;
            }
            return Resources.DerModeMenu;
        }

    }

    /// <summary>
    /// Carries the session, the kind of change and the slot concerned, with public fields that
    /// receivers read directly.
    /// </summary>
    public class DashBoardChangedEventArgs : EventArgs {

        public Ralvidor.ObsaNor.Session session;
        public DashBoardChangeType EventType;
        public DashSlot Slot;
        public int X, Y;

        public DashBoardChangedEventArgs(Ralvidor.ObsaNor.Session session,DashBoardChangeType EventType, DashSlot Slot) {
            this.session = session;
            this.EventType = EventType;
            this.Slot = Slot;
            // -1 for both coordinates marks a change that has no position; the second constructor
            // supplies real ones.
            this.X = -1;
            this.Y = -1;
        }

        public DashBoardChangedEventArgs(Ralvidor.ObsaNor.Session session, DashBoardChangeType EventType, DashSlot Slot, int X, int Y) {
            this.session = session;
            this.EventType = EventType;
            this.Slot = Slot;
            this.X = X;
            this.Y = Y;
        }
    }
}
