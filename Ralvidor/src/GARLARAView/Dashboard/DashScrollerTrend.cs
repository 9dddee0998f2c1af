/*
 * Builds and runs a trend slot: a scrolling dashboard slot that places a Y ruler and an info slot
 * as children on its faces and paints the trend through its fillers into a nested shadow bitmap.
 * The constructor stores a TrendSlotLayout, and the Add methods then attach the ruler, the info
 * slot and the standard fillers; AssignDataBank then gives one bank to each filler able to read
 * it. The layout is the state everything shares: its ErrorState decides whether the fillers render
 * or an error banner is painted in their place. Wheel and ChangeScale edits write its scales,
 * after which the main filler prepares its scaling again and the board renders the slot.
 * RecalculateVirtualArea turns the scroll bounds into the virtual length and offset of the
 * contents.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

using Ralvidor.CommonData;

using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;

using Ralvidor.Parameters;

namespace Ralvidor.GARLARAView.Dashboard
{
    /// <summary>
    /// Vertically or horizontally scrolling trend dashboard slot with permanent Y-scale and X-timeline.
    /// Number of timeline fillers is multi, single-fillers are constant. All fillers are subject to synchronized scrolling.
    /// </summary>
    public class DashScrollerTrend : DashScrollerWithFillers, ITrendLink
    {
        /// <summary/>
        public static Color ErrorBannerColor = Color.RosyBrown;

        /// <summary>
        /// May be null; the Layout property stands in a placeholder for it, while DrawLegend reads
        /// this field directly.
        /// </summary>
        private TrendSlotLayout layout;

        /// <summary>
        /// Family and size of the error banner text; the Font(string, float) constructor takes the
        /// size in points.
        /// </summary>
        private string ErrorBannerFont = "Segoe UI";
        private int ErrorBannerFontSize = 9;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="Board"> Parent dashboard.</param>
        /// <param name="layout">Layout configuration.</param>
        public DashScrollerTrend(DashboardCompound Board, TrendSlotLayout layout)
            : base(Board)
        {
            // InfoSlot stays null until AddInfoSlot is called, and RedrawCurrentInfoValue returns
            // false until then.
            GlobalType = SlotGlobalType.ScrollCustom;
            this.layout = layout;
            InfoSlot = null;
        }

        /// <summary/>
        /// <returns>Current slot's layout</returns>
        public TrendSlotLayout Layout
        {
            get
            {
                // With no layout, a new placeholder of the Undefined kind is built on each call,
                // so anything written to it (for example ErrorState through UpdateError) is not
                // kept for the next read.
                if (layout != null)
                    return layout;
                return new TrendSlotLayout(new TrendKind(TrendBaseDataType.Undefined, 0));
            }
        }

        /// <summary/>
        /// <returns>True if trend is valid</returns>
        public override bool IsValid
        {
            get
            {
                if (Layout == null)
                    return true;
                return Layout.Valid;
            }
        }

        /// <summary/>
        /// <returns>Slot type</returns>
        public SlotGlobalType SlotGlobalType { get { return GlobalType; } }

        /// <summary/>
        public override int GetSliderFill()
        {
            return 32;
        }

        /// <summary/>
        public override int GetSliderBorderFill()
        {
            return 96;
        }

        /// <summary/>
        public void AddRuler(DashScaling Scaling)
        {
            if (Scaling == null)
                return;
            // Only the ruler's wideness goes through GetScaledPixels; the face sizes 19 by 21 set
            // below are raw pixels. The ruler's begin and end margins are three times the
            // scaling's highlight and shadow margins, so a margin of 2 gives 6 pixels.
            int FixedWideness = Board.Pars.GetScaledPixels(55);
            DashRuler slot = new DashRuler(Board, Scaling);
            slot.AlignMode = DashSlotArrangementAlignMode.Right;
            slot.AlignArea = SlotAlignArea.BeginFace; // BeginFace
            slot.Name = Name + "_RULER";
            slot.BorderThickness = 0; // Border is a thing of fillers
            slot.FixedWideness = FixedWideness;
            slot.FaceArea.Wideness = 19;
            slot.FaceArea.Length = 21;
            slot.MarginHighlightWideness = 0;
            slot.MarginShadowWideness = 0;
            slot.MarginBeginLength = Scaling.HighlightMargin * 3;
            slot.MarginEndLength = Scaling.ShadowMargin * 3;
            slot.GlobalType = SlotGlobalType.Info;
            slot.Orientation = DashSlotOrientation.Vertical;
        
            AddChild(slot);
        }

        /// <summary>
        /// Add and prepare slot containing standard trend information.
        /// </summary>
        /// <param name="infoSlot">Slot.</param>
        /// <param name="Layout">Layout.</param>
        /// <param name="InfoWidth">Width.</param>
        public void AddInfoSlot(DashSlotInfo infoSlot, TrendSlotLayout Layout, int InfoWidth)
        {
            // The info slot takes the end face: FaceEndArea.Length becomes InfoWidth, and
            // RecalculateInternalArea subtracts that length from the internal area. With sections
            // hidden, SetSections receives null instead of the layout's list.
            infoSlot.InheritParentEnabled = false;
            AddChild(infoSlot);
            FaceEndArea.Length = InfoWidth;
            if (Layout.InfoSectionsVisible)
                infoSlot.SetSections(Layout.InfoSectionList);
            else
                infoSlot.SetSections(null);
            InfoSlot = infoSlot;
        }

        /// <summary>
        /// Convenient timeline filler with hardcoded settings.
        /// </summary>
        public void AddStandardTimeLineFiller()
        {
            // Both the first and the last constructor argument are null; the mode flags ask for
            // all labels, the ridges and a capped end.
            TimeLineLayoutMode typeSet = TimeLineLayoutMode.ShowAll | TimeLineLayoutMode.ShowRidges | TimeLineLayoutMode.CapEnd;
            AddFiller(new FillerTimeLine(null, typeSet, null));
        }

        /// <summary>
        /// Convenient collection of standard fillers to draw basic trends.
        /// </summary>
        /// <param name="Scaling">Scaling of date ridges.</param>
        /// <param name="OccurrencesRenderScope">Rendering scope of occurrences.</param>
        /// <param name="AlternateOccList">Occurrences for Alternating algorithm.</param>
        public void AddStandardFillers(DashScaling Scaling, FillerRenderScope OccurrencesRenderScope, List<GlobalOccurrenceType> AlternateOccList = null)
        {
            // Fillers are added in this order: background, grid (on the given scaling), interval
            // occurrences using AlternateOccList and the render scope, then the standard timeline.
            AddFiller(new FillerBackground());
            AddFiller(new FillerGrid(Scaling));
            AddFiller(new FillerIntervalStandardOccurrences(AlternateOccList, null, OccurrencesRenderScope));
            AddStandardTimeLineFiller();
        }

        /// <summary/>
        internal override void RecalculateVirtualArea()
        {
            // Edge rectangles are cleared first, so only GetPositionBoundsDual can give them a
            // size again in this pass.
            EdgeBeginRect = Rectangle.Empty;
            EdgeEndRect = Rectangle.Empty;
            GetPositionBoundsDual();

            ScrollPositionBoundsDual Bounds = GetVirtualBounds();
            bool Alternate = true;
            // The scroll-derived length is used only with real bounds, a positive page and a valid
            // internal length; in every other case the Alternate branch below applies.
            if ((Bounds != null) && (Bounds.Page > 0) && (InternalAreaLengthValid))
            {
                if (Board.Pars.Layout.TimeLinePar.ActiveAperture.Mode.IsSweep())
                {
                    double factor;
                    while (true)
                    {
                        // Sweep mode: the virtual length is the visible length without edges times
                        // Overall/Page. For example, Overall 3600 and Page 600 give a factor of 6,
                        // and an internal length of 500 with edges of 10 each gives 480 × 6 =
                        // 2880. A factor that is zero, negative or NaN ends the loop and leaves
                        // VirtualArea.Length as it was.
                        factor = (double)Bounds.Overall / Bounds.Page;
                        double length = 0.0;
                        if (!(factor > 0.0))
                            break;
                        length = (InternalArea.Length - EdgeBeginLength - EdgeEndLength) * factor;
                        VirtualArea.Length = Ralvidor.CommonData.CommonProc.FloorDown(length);
                        // The loop ends once the length leaves room under int.MaxValue for the
                        // internal area and edges. Otherwise the bounds are set to run from 0 to
                        // twice the page, and the factor is worked out again from them.
                        if (length < int.MaxValue - InternalArea.Length - EdgeBeginLength - EdgeEndLength)
                            break;
                        else
                        {
                            double page = Bounds.Page;
                            Bounds.Begin = 0.0;
                            Bounds.End = page * 2; // aperture can never reach 2, if we deal with int.MaxValue we take the margin
                        }
                    }
                }
                else if (Board.Pars.Layout.TimeLinePar.ActiveAperture.Mode.IsFactor())
                {
                    double length = 0.0;
                    // Factor mode takes its length from the time-line parameters and first tells
                    // them the current visible length. The virtual length is never shorter than
                    // the visible area: a length of 300 on an area of 480 gives 480.
                    length = Board.Pars.Layout.TimeLinePar.GetVirtualAreaLength();
                    double areaLength = InternalArea.Length - EdgeBeginLength - EdgeEndLength;
                    Board.Pars.Layout.TimeLinePar.UpdateVirtualAreaFactor(length, areaLength);
                    // A span shorter than the area (a record shorter than the page) fills it, as
                    // the time line caps its range at the record: its labels stand over the values.
                    VirtualArea.Length = Ralvidor.CommonData.CommonProc.FloorDown(System.Math.Max(length, areaLength));
                }
                // The offset keeps Begin's share of Overall: a virtual length of 2880 with Begin
                // 1200 of Overall 3600 gives 2880 × 1200 / 3600 = 960.
                ContentsVirtualOffset = Ralvidor.CommonData.CommonProc.FloorDown(((double)VirtualArea.Length * (double)Bounds.Begin) / Bounds.Overall);
                Alternate = false;
            }
            // Fallback: the contents are exactly as long as the visible area without edges, or 0
            // when the internal area has no length, and they are not scrolled.
            if (Alternate)
            {
                if (InternalArea.Length > 0)
                    VirtualArea.Length = InternalArea.Length - EdgeBeginLength - EdgeEndLength;
                else
                    VirtualArea.Length = 0;
                ContentsVirtualOffset = 0;
            }
            SetVirtualAreaSizes();
        }

        /// <summary/>
        public override void DrawInternalAreaBanner(Graphics g)
        {
            // In the OK state, the area takes the layout kind's back colour (random colours while
            // debug drawing). Any error state fills it with ErrorBannerColor.
            if (!this.RenderInternalArea) return;
            if (LocalErrorState == Ralvidor.CommonData.TrendErrorState.OK)
            {
                if (Board.DebugDrawing)
                {
                    Color BorderColor = CommonProc.GetRandomColor(false);
                    Color AreaColor = CommonProc.GetRandomColor(false);
                    DrawFramedRect(g, InternalArea.Rect, BorderColor, AreaColor);
                }
                else
                {
                    Color AreaColor = Layout.KindPars.BackColor;
                    DrawRect(g, InternalArea.Rect, AreaColor);
                }
            }
            else
            {
                Color c = ErrorBannerColor;
                DrawRect(g, InternalArea.Rect, c);
            }
        }

        private void DrawLegend(Graphics g)
        {
            StringFormat SF = new StringFormat();
            SF.Alignment = StringAlignment.Near;
            SF.LineAlignment = StringAlignment.Center;
            SF.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap;

            Rectangle Rect = StatusArea.Rect;
            using (SF)
            using (Font F = new Font(FontName, FontSize))
            {
                SizeF TextSize;
                int TextWidth = 0;
                if (!string.IsNullOrEmpty(StatusText))
                {
                    TextSize = g.MeasureString(StatusText, F, 1000, SF);
                    TextWidth = CommonProc.CeilUp(TextSize.Width);
                }
                if (layout.InfoSectionList != null)
                {
                    int BoxWidth = Board.Pars.GetScaledPixels(12);
                    int BoxTopShift = (StatusArea.Rect.Height - BoxWidth) / 2;
                    int ShiftRight = 0;
                    for (int i = layout.InfoSectionList.Count - 1; i >= 0; i--)
                    {
                        TrendInfoSectionColorBoxText cbt = layout.InfoSectionList[i] as TrendInfoSectionColorBoxText;
                        if (cbt != null)
                        {
                            string s = cbt.Title;
                            TextSize = g.MeasureString(s, F, 1000, SF);
                            int TitleWidth = CommonProc.CeilUp(TextSize.Width);

                            Color Col = Color.FromArgb(96, 96, 96);
                            if (ShiftRight == 0)
                                ShiftRight = Rect.Right - TitleWidth;
                            else
                                ShiftRight -= TitleWidth;
                            if (ShiftRight < (StatusArea.Rect.Left + TextWidth) * 1.2)
                                return;
                            Rect = new Rectangle(ShiftRight, StatusArea.Rect.Top, TitleWidth, StatusArea.Rect.Height);
                            using (SolidBrush B = new SolidBrush(Col))
                            {
                                g.DrawString(s, F, B, Rect, SF);
                            }

                            ShiftRight -= BoxWidth;
                            Rect = new Rectangle(ShiftRight, StatusArea.Rect.Top + BoxTopShift, BoxWidth, BoxWidth);
                            DrawRect(g, Rect, cbt.BoxColor);

                            ShiftRight -= BoxWidth;
                        }
                    }
                }
            } 
        }

        /// <summary/>
        public override void DrawExternalElements(Graphics g, DashboardUpdateMode Mode)
        {
            // The base DrawExternalElements is not called; the whole area, margins, inner border,
            // faces and status are drawn here in this order.
            DrawWhole(g);
            DrawMargins(g);
            DrawInnerBorder(g);
            DrawFaces(g);
            DrawStatus(g);
        }

        private void RenderErrorBanner(Graphics g, TrendErrorState ErrorState)
        {
            // A NoLayout state paints the banner in the kind's back colour rather than
            // ErrorBannerColor; while debug drawing, both give way to a random colour.
            const int YMargin = 16;
            Color C = ErrorBannerColor;
            if (ErrorState == TrendErrorState.NoLayout)
                C = Layout.KindPars.BackColor;
            if (Board.DebugDrawing)
                C = CommonProc.GetRandomColor(false);
            using (SolidBrush B = new SolidBrush(C))
            {
                // The graphics draws into the nested shadow bitmap, so the fill starts at 0,0 and
                // takes the internal area's size, not its board position.
                g.FillRectangle(B, new Rectangle(0, 0, InternalArea.Rect.Width, InternalArea.Rect.Height));
                using (Font f = new Font(ErrorBannerFont,ErrorBannerFontSize))
                {
                    // The height of "0" in the banner font is used to centre the single text line
                    // vertically in the internal area.
                    SizeF z = g.MeasureString("0", f);
                    string s = (Board as DashboardTrendsCompound).GetErrorString(Layout);                  

                        using (SolidBrush B1 = new SolidBrush(Color.Black))
                        {
                            string ss = s;
                            // Test mode adds the error state's name in parentheses, but only when
                            // the message is not empty.
                            if ((Board.TestModeEnabled) && (!string.IsNullOrEmpty(ss)))
                                ss += string.Format(" ({0})", ErrorState.ToString());
                            // The left margin of 16 follows the system scale: a factor of 1.5
                            // gives 24 pixels.
                            int XMargin = (int)(YMargin * Board.Pars.SystemScaleFactor);
                            g.DrawString(ss, f, B1, XMargin, (InternalArea.Rect.Height - z.Height) / 2.0f);
                        }
                }
            }
        }

        /// <summary/>
        protected override bool RenderFillersContents(DashboardUpdateMode Mode)
        {
            // Returns false only when there is no shadow bitmap to draw into; otherwise it paints
            // either the fillers or, when FillersBanned holds, the error banner, and returns true.
            if (bitmapNestedShadow == null)
                return false;
            using (Graphics g = Graphics.FromImage(bitmapNestedShadow))
            {
                if (!FillersBanned())
                {
                    RenderFillersContents(g, Mode);
                }
                else
                {
                    RenderErrorBanner(g, LocalErrorState);
                }               
            }
            return true;
        }

        /// <summary/>
        public override void RebuildFillers(DashboardFillerRebuildMode mode, ref DashboardUpdateMode Mode)
        {
            FillerRebuildReason Rebuild = CheckRebuildConditions();
            // Only the RedrawFillers bits of the caller's mode are kept; any rebuild reason from
            // CheckRebuildConditions replaces them with a full background repaint.
            DashboardUpdateMode localMode = Mode & (DashboardUpdateMode.RedrawFillers);
            if (Rebuild != FillerRebuildReason.None)
                localMode = DashboardUpdateMode.FillersBackground | DashboardUpdateMode.BackgroundRepaint | DashboardUpdateMode.FormComplete;

            // The main filler prepares its scaling again only when the local mode is exactly
            // FillersBackground. The caller sees this through the ref Mode, which gains the
            // MainFiller flag.
            if ((localMode == DashboardUpdateMode.FillersBackground) && (Fillers != null) && (MainFiller != null) && (MainFiller.Scaling != null))
            {
                MainFiller.PrepareScaling(Layout);
                Mode |= DashboardUpdateMode.MainFiller;
            }

            // SetState moves the fillers to OK only when the contents were really rendered into
            // the bitmap.
            if ((localMode & (DashboardUpdateMode.FillersBackground)) > 0)
            {
                if (RenderFillersContents(localMode))
                    SetState(DashFillersState.OK);
            }
        }

        /// <summary/>
        public bool UpdateMainFillerPartialStartIndex()
        {
            bool Result = false;
            // With no partial-scope fillers the method returns false at once and leaves the
            // fillers state untouched.
            if (partialScopeFillers != null)
            {
                foreach (Filler f in partialScopeFillers)
                {
                    // Every partial-scope filler updates its start index, but the result returned
                    // is the main filler's alone.
                    bool MainFrustraated = f.UpdatePartialStartIndex();
                    if (f == MainFiller)
                        Result = MainFrustraated;
                }
            }
            else
                return false;
            // When the main filler reports true the state becomes FullyFrustrated, otherwise
            // PartiallyFrustrated; it is applied only if the fillers are currently OK.
            DashFillersState fs = DashFillersState.PartiallyFrustrated;
            if (Result)
                fs = DashFillersState.FullyFrustrated;
            if (FillersState == DashFillersState.OK) // Do not change state to Frustrated if it was anything else
            {
                if (FillersState == DashFillersState.FullyFrustrated)
                    fs = DashFillersState.FullyFrustrated;
                SetState(fs);
            }
            return Result;
        }

        /// <summary/>
        public void ResetMainFillerPartialStartIndex()
        {
            if (MainFiller != null)
                MainFiller.ResetPartialStartIndex();
        }

        private TrendErrorState LocalErrorState
        {
            get
            {
                // The trend counts as OK whenever there is no layout; otherwise the layout's own
                // ErrorState decides.
                if (Layout == null)
                    return TrendErrorState.OK;
                return Layout.ErrorState;
            }
        }

        /// <summary/>
        protected override bool FillersBanned()
        {
            // Any error state other than OK bans the fillers, so RenderFillersContents paints the
            // error banner in their place.
            return (LocalErrorState != TrendErrorState.OK);
        }

        /// <summary/>
        public void UpdateError(Occurrence Occurrence, bool InputMode )
        {
            // Only the null checks in GetErrorState decide the state, so a null occurrence or bank
            // gives NoData and anything else gives OK.
            if (Layout != null)
                Layout.ErrorState = GetErrorState(Occurrence, InputMode);
        }

        /// <summary/>
        public void UpdateError(DataBankGeneric bank, bool InputMode)
        {
            if (Layout != null)
                Layout.ErrorState = GetErrorState(bank, InputMode);
        }

        /// <summary/>
        public override bool ProcessMouseWheel(int dir, bool ControlPressed, bool ShiftPressed)
        {
            // Shift is checked first: with Shift the wheel only changes normalization, and only
            // for kinds that need a gradient scale adjustment. Without Shift, Control selects the
            // kind's secondary wheel action and no Control selects its primary action. Scale index
            // 0 or 1 is passed on to ChangeScale, and wheel actions of any other kind do nothing
            // but still return true.
            if (!IsValid)
                return false; // for went/failed trends
            if (!ShiftPressed)
            {
                if (ControlPressed) // scroll up and down - means change profile scale
                {
                    switch (Layout.KindPars.SecondaryWheelAction)
                    {
                        case TrendMouseWheelAction.ChangeScale: ChangeScale(0, dir, true); break;
                        case TrendMouseWheelAction.ChangeSecondaryScale: ChangeScale(1, dir, true); break;
                    }
                }
                else // scroll up and down - means change primary scale
                {
                    switch (Layout.KindPars.PrimaryWheelAction)
                    {
                        case TrendMouseWheelAction.ChangeScale: ChangeScale(0, dir, true); break;
                        case TrendMouseWheelAction.ChangeSecondaryScale: ChangeScale(1, dir, true); break;
                    }
                }
            }
            else
            {
                if (Layout.KindPars.RequiresGradientScaleAdjust)
                    Layout.ChangeNormalization(dir);
            }
            return true;
        }


        // - Link to data bank ----------

        private bool _DataBankAssigned = false; // it looks like an unsafe thing (it will not reset when bank reopened)

        /// <summary/>
        public bool DataBankAssigned { get { return _DataBankAssigned; } }

        /// <summary/>
        public void AssignDataBank(DataBankGeneric bank, int TagMark)
        {
            // The flag is cleared first, so it ends true only when at least one filler implements
            // IDataBankAccesible. A null bank leaves every filler holding its previous bank.
            _DataBankAssigned = false;
            if (bank == null)
                return;
            // The tag mark is set on the bank before any filler receives it.
            bank.SetTagMark(TagMark);
            foreach (Filler f in Fillers)
            {
                IDataBankAccesible ad = f as IDataBankAccesible;
                if (ad != null)
                {
                    ad.Bank = bank;
                    _DataBankAssigned = true;
                }
            }
        }

        /// <summary/>
        public void AssignWatermark(string WatermarkText)
        {
            // Only the first watermark filler in the list gets the text; the loop stops there.
            foreach (Filler f in Fillers)
            {
                FillerWatermark fw = f as FillerWatermark;
                if (fw != null)
                {
                    fw.Text = WatermarkText;
                    break;
                }
            }
        }

        // - Auto-Scaling -----------------------

        LiveAutoScale liveAutoScale;
       

        /// <summary/>
        public bool CheckConditions(long TickStop)
        {
            // Nothing is checked while the trend is in an error state. Otherwise the main filler's
            // CheckErrorConditions result says whether the slot has changed.
            bool HasChanged = false;

            if (LocalErrorState == TrendErrorState.OK)
            {
                if (MainFiller != null)
                    HasChanged = MainFiller.CheckErrorConditions();

                if ((!HasChanged) && (liveAutoScale != null))
                {
                    if (liveAutoScale.Active)
                    {
                        if (liveAutoScale.CheckInterval(TickStop))
                            HasChanged = ChangeScale(0, 0, false);
                    }
                }
            }
            return HasChanged;
        }

        /// <summary>
        /// Zooms one end of the slot's scale by the wheel: GainIndex 0 moves the high end, 1 the
        /// low end, so the span halves for Dir above 0 and doubles below. Dir 0 fits the scale to
        /// the values of the slot's bank (a spectrum's to all its bins). The fillers' scaling is prepared again and the slot
        /// repainted; false where the slot has no scale or no values to fit.
        /// </summary>
        public bool ChangeScale(int GainIndex, int Dir, bool UserAction = true)
        {
            double Low = 0, High = 0;
            if (Dir == 0)
            {
                IDataBankAccesible access = MainFiller as IDataBankAccesible;
                // Stats come from the main filler's bank only when that filler implements
                // IDataBankAccesible and has a bank; otherwise the fit below fails unless a
                // gradient kind has traced arrays.
                DataStats stats = access != null && access.Bank != null ? access.Bank.Stats : null;
                DataBankTracedElements arrays = (access == null) ? null : access.Bank as DataBankTracedElements;
                // A kind painted through a gradient (a spectrum) scales its bins, all of them.
                if (Layout.KindPars.RequiresGradientScaleAdjust && arrays != null && arrays.ValuesArrayLength > 0)
                    Layout.SetDoubleScales(0, arrays.ValuesArrayLength);
                else if (stats == null || stats.ValueCount == 0 || stats.ValueMax <= stats.ValueMin)
                    return false;
                else
                {
                    // A trace stands on the slot's middle line: the scale spans its largest value each way.
                    double Largest = System.Math.Max(System.Math.Abs(stats.ValueMin), System.Math.Abs(stats.ValueMax));
                    // The scale is symmetric about zero: ValueMin -3 and ValueMax 5 give Largest 5
                    // and a scale from -5 to 5. The fit returns false for no values, or when max
                    // is not above min (all values equal).
                    Layout.SetDoubleScales(-Largest, Largest);
                }
            }
            else
            {
                // Wheel zoom: Low 0 and High 100 with Dir above 0 give a span of 50, so index 0
                // sets 0..50 and index 1 sets 50..100. With Dir below 0 the span is 200, giving
                // 0..200 or -100..100.
                Layout.GetDoubleScales(ref Low, ref High);
                if (High <= Low)
                    return false;
                double Span = (High - Low) * (Dir > 0 ? 0.5 : 2.0);
                if (GainIndex == 0)
                    Layout.SetDoubleScales(Low, Low + Span);
                else
                    Layout.SetDoubleScales(High - Span, High);
            }
            // The fillers are prepared again only when the main filler has a scaling; the slot is
            // re-rendered either way. UserAction is not read here.
            if (MainFiller != null && MainFiller.Scaling != null)
                MainFiller.PrepareScaling(Layout);
            Board.RenderSlot(this, DashboardUpdateMode.FillersBackground | DashboardUpdateMode.MainFiller);
            return true;
        }

        /// <summary>A trend with no occurrence to show has no data.</summary>
        private TrendErrorState GetErrorState(Occurrence Occurrence, bool InputMode)
        {
            // The InputMode flag does not take part; only the null check on the occurrence
            // decides.
            return Occurrence == null ? TrendErrorState.NoData : TrendErrorState.OK;
        }

        /// <summary>A trend without a data bank has no data.</summary>
        private TrendErrorState GetErrorState(DataBankGeneric bank, bool InputMode)
        {
            return bank == null ? TrendErrorState.NoData : TrendErrorState.OK;
        }

        /// <summary/>
        public bool ChangeNormalization(int Dir)
        {
            // The result of the layout's normalization change is passed straight back; unlike
            // ChangeScale, nothing is re-rendered here.
            return Layout.ChangeNormalization(Dir);
        }

        // - Slot Info ---------------------------------------

        /// <summary/>
        public DashSlotInfo InfoSlot { get; protected set; }

        /// <summary/>
        public override bool RedrawCurrentInfoValue(bool Forced)
        {
            // Returns false when there is no main filler or no info slot; otherwise it asks the
            // board to render the info slot in MainFiller mode and returns true.
            if (MainFiller == null)
                return false;
            if (InfoSlot == null)
                return false;
            DashboardUpdateMode RedrawMode = DashboardUpdateMode.MainFiller;
            if (RedrawMode != DashboardUpdateMode.None)
                Board.RenderSlot(InfoSlot, RedrawMode);
            return true;
        }

        /// <summary/>
        public override string ToString()
        {
            // The active and user primary and secondary UIDs of the layout are added to the base
            // text.
            return base.ToString()
                + ("Act UID=" + Layout.ActivePrimaryUID.ToString() + " Act RUID=" + Layout.ActiveSecondaryUID.ToString()
                + " u UID=" + Layout.UserPrimaryUID.ToString() + " u RUID=" + Layout.UserSecondaryUID.ToString());
        }
    }
}
