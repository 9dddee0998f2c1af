/*
 * Draws the time axis of a dashboard slot: vertical major and minor grid lines, optional time
 * labels and, in publishing mode, top and bottom border lines, using time points computed by the
 * owning DashboardTrendsCompound board. Render sets the draw area from the slot's filler limits
 * and hands off to RenderTimePoints. RenderTimePoints picks colors by publishing mode and slot
 * kind, works out the first visible sample from the TIMELINE scroller, then draws lines before
 * labels. RecalculateCurrentValue separately turns the slot's scroll bounds into begin and end
 * times, either absolute DateTimes or seconds from zero, and caches the last bounds so unchanged
 * positions are skipped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MV = Ralvidor.GARLARAView;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.Essentials;
using Ralvidor.GARLARAView.Dashboard;
using Ralvidor.Parameters;

namespace Ralvidor.GARLARAView
{
    class FillerTimeLine : Filler
    {
        /// <summary>
        /// Flags tested with bitwise AND: ZeroBased, AppLayout, ValuesUseMajorColor, and a
        /// values-alignment field selected through ValuesAlignMask.
        /// </summary>
        public TimeLineLayoutMode LayoutMode;

        public string FontName = "Segoe UI";
        public float FontSize = 8f;

        /// <summary>
        /// Begin and end of the visible range, filled by RecalculateCurrentValue: the DateTime pair
        /// in absolute time mode, the seconds pair otherwise or while input is running.
        /// </summary>
        DateTime BeginDateTime = DateTime.MinValue;
        DateTime EndDateTime = DateTime.MinValue;
        double BeginZeroSeconds = 0;
        double EndZeroSeconds = 0;

        /// <summary>
        /// Scroll bounds seen by the last recalculation; starting at double.MinValue means the
        /// first call normally finds a change and computes.
        /// </summary>
        double LastBoundsBegin = double.MinValue;
        double LastBoundsEnd = double.MinValue;

        /// <summary>
        /// Registers with the base Filler as source-centric, trend-using and non-printable; the
        /// layout mode is kept for both Render and the ZeroBased check inside RenderTimePoints.
        /// </summary>
        public FillerTimeLine(DashScaling Scaling, TimeLineLayoutMode LayoutMode, FillerGroupingParameters Grouping = null)
            : base(Scaling, Grouping, FillerRenderScope.UseSourceZentricBitmapWidth | FillerRenderScope.TrySourceZentricRendering | FillerRenderScope.UseTrend | FillerRenderScope.NonPrintable)
        {
            this.LayoutMode = LayoutMode;
        }
        // -------------------------------------------------------------
        // Render
        // -------------------------------------------------------------
        public override void Render(Graphics g, bool Partial)
        {
            // The area spans the slot's filler draw limits horizontally, with 30 extra pixels on
            // the right, and the filler's full virtual height; e.g. limits 40 and 600 give a
            // rectangle 590 wide starting at x 40.
            int ldl = Slot.GetLeftFillerDrawLimit(true);
            int rdl = Slot.GetRightFillerDrawLimit(true) + 30;
            Rectangle rect = new Rectangle(ldl, VirtualRect.Top, rdl - ldl, VirtualRect.Height);
            RenderTimePoints(g, rect, LayoutMode);
        }

        // -------------------
        // -------------------
        private bool IsDrawValuesEnabled(TimeLineLayoutMode layoutmode)
        {
            // The AppLayout flag turns labels on regardless of the dashboard's TimeMarksEnabled
            // setting.
            if ((layoutmode & TimeLineLayoutMode.AppLayout) > 0)
                return true;
            return ((DashboardConfigParametersBase)Slot.Board.Pars).Layout.TimeMarksEnabled;
        }

        // ------
        // ------
        public void RenderTimePoints(Graphics g, Rectangle _Rect, TimeLineLayoutMode _LayoutMode)
        {
            // With no samples there is nothing to place on the axis, so nothing is drawn.
            if (Slot.TotalSamplesMax == 0) return;

            DashboardConfigParameters cp = Slot.Board.Pars;
            bool DoDrawValues = IsDrawValuesEnabled(_LayoutMode);
            Session session = Slot.Board.BoundSession;

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Near;
            sf.Trimming = StringTrimming.None;
            sf.FormatFlags = StringFormatFlags.NoWrap;

            // Grid lines run from os to oe, the full bottom edge, while ns and ne bound the
            // splitter marks and publishing borders; ne + 1 equals the bottom edge again.
            int ns = _Rect.Top;
            int ne = _Rect.Bottom - 1;
            int os = _Rect.Top;
            int oe = _Rect.Bottom;

            int LeftLimit = Slot.GetLeftFillerDrawLimit(true);
            int RightLimit = Slot.GetRightFillerDrawLimit(true);

            // Defaults are half-transparent light grays. Outside publishing, a trend slot replaces
            // them with its grid colors, and labels take the lighter one unless
            // ValuesUseMajorColor is set. Publishing uses fixed opaque dark-gray lines and
            // near-black text.
            Color DrawColor = System.Drawing.SystemColors.ControlText;
            Color MajorLine = Color.FromArgb(127, 191, 191, 191);
            Color MinorLine = Color.FromArgb(127, 223, 223, 223);

            DashScrollerTrend tslot = Slot as DashScrollerTrend;

            if (!Slot.Board.Pars.IsPublishing)
            {
                if (tslot != null)
                {
                    MajorLine = tslot.Layout.KindPars.GridColor;
                    MinorLine = tslot.Layout.KindPars.LightGridColor;
                    DrawColor = MinorLine;
                }
                if ((_LayoutMode & TimeLineLayoutMode.ValuesUseMajorColor) > 0)
                    DrawColor = MajorLine;
            }
            else
            {
                MajorLine = Color.FromArgb(64, 64, 64);
                MinorLine = Color.FromArgb(212, 212, 212);
                DrawColor = Color.FromArgb(24, 24, 24);
            }

            // Sample index at the left edge, mapped proportionally from the TIMELINE scroller's
            // begin position; e.g. Begin 250 of Overall 1000 with 8000 samples gives 2000. It
            // stays 0 when the filler's LayoutMode field has ZeroBased set or the scroller or its
            // bounds are missing.
            long FirstSamplePositionAsLong = 0;
            if ((LayoutMode & TimeLineLayoutMode.ZeroBased) == 0)
            {
                double TotalSamples = Slot.Board.GetTotalSampleCount(session);
                DashScroller tscroller = Slot.Board.GetSlot("TIMELINE") as DashScroller;
                double FirstSamplePositionAsDouble = 0;
                if (tscroller != null)
                {
                    ScrollPositionBoundsDual bs = tscroller.GetPositionBoundsDual();
                    if (bs != null)
                    {
                        FirstSamplePositionAsDouble = (double)bs.Begin * TotalSamples / bs.Overall;
                    }
                }
                FirstSamplePositionAsLong = CommonProc.FloorDown(FirstSamplePositionAsDouble);
            }

            using (sf)
            using (Font font = new Font(FontName, FontSize))
            {
                // Width measurer handed to GetTimeData, measuring with the same font and
                // StringFormat later used to draw the labels.
                GetStringWidth gsw = delegate (string Text)
                {
                    return g.MeasureString(Text, font, 1000, sf).Width;
                };


                // Difference between the slot's begin edge length and this filler's virtual
                // content offset, passed to GetTimeData together with the draw limits.
                int shift_position = this.Slot.EdgeBeginLength - this.ContentsVirtualOffset;

                DashboardTrendsCompound tboard = Slot.Board as DashboardTrendsCompound;
                List<TimeDrawPoint> points = null;
                if (tboard != null)
                {
                    points = tboard.GetTimeData(Slot, FirstSamplePositionAsLong, LeftLimit, RightLimit, shift_position, _LayoutMode, gsw);
                }
                // Only a DashboardTrendsCompound board supplies time points; any other board, or a
                // null list, leaves the axis empty.
                if (points == null)
                {
                    return;
                }

                using (SolidBrush drawbr = new SolidBrush(DrawColor))
                {
                    using (Pen pen_major = new Pen(MajorLine))
                    {
                        using (Pen pen_minor = new Pen(MinorLine))
                        {
                            // The first pass draws lines only: a point counts as main, else sub,
                            // else ending time, and ending marks are drawn as splitter sections in
                            // a fixed ARGB color only in ZeroBased mode.
                            foreach (TimeDrawPoint point in points)
                            {
                                if ((point.datatype & TimePointDrawDataType.MainTime) > 0)
                                    g.DrawLine(pen_major, point.X, os, point.X, oe);
                                else if ((point.datatype & TimePointDrawDataType.SubTime) > 0)
                                    g.DrawLine(pen_minor, point.X, os, point.X, oe);
                                else if ((point.datatype & TimePointDrawDataType.EndingTime) > 0 && (_LayoutMode & TimeLineLayoutMode.ZeroBased) > 0)
                                {
                                    uint dc = 0xDFFF0000;
                                    this.FillSection(g, point.X, point.X, ns + 1, ne, dc, SectionDrawMode.Splitter);
                                }
                            }

                            // Labels are drawn in a second pass after all lines, so text lies on
                            // top of the grid; the mask field chooses the vertical alignment
                            // inside the full-height label box.
                            if (DoDrawValues && (_LayoutMode & TimeLineLayoutMode.ValuesAlignMask) != TimeLineLayoutMode.ValuesAlignNone)
                            {
                                switch (_LayoutMode & TimeLineLayoutMode.ValuesAlignMask)
                                {
                                    case TimeLineLayoutMode.ValuesAlignTop:
                                        sf.LineAlignment = StringAlignment.Near;
                                        break;
                                    case TimeLineLayoutMode.ValuesAlignBottom:
                                        sf.LineAlignment = StringAlignment.Far;
                                        break;
                                    case TimeLineLayoutMode.ValuesAlignCenter:
                                        sf.LineAlignment = StringAlignment.Center;
                                        break;
                                }

                                foreach (TimeDrawPoint point in points)
                                {
                                    // Only MainChar or SubChar points carry labels. Each box
                                    // starts one pixel right of the point at y 1 and is as wide as
                                    // the text measured within 200 pixels. A label whose left edge
                                    // is past the right of the area gets width 0 and is skipped.
                                    if ((point.datatype & (TimePointDrawDataType.MainChar | TimePointDrawDataType.SubChar)) > 0)
                                    {
                                        if (point.Text == null) continue;
                                        SizeF size = g.MeasureString(point.Text, font, 200, sf);
                                        Rectangle rect2 = new Rectangle(point.X + 1, 1, (int)size.Width, _Rect.Height);
                                        if (rect2.Left > _Rect.Right)
                                            rect2.Width = 0;
                                        if (rect2.Width > 0)
                                            g.DrawString(point.Text, font, drawbr, rect2, sf);
                                    }
                                }
                            }

                            // In publishing mode a top and a bottom border frame the axis between
                            // the draw limits.
                            if (Slot.Board.Pars.IsPublishing)
                            {
                                g.DrawLine(pen_major, LeftLimit, ns, RightLimit, ns);
                                g.DrawLine(pen_major, LeftLimit, ne + 1, RightLimit, ne + 1);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns None when updates are disabled, and NothingChanged when the bounds match the
        /// last call and Forced is false. Otherwise it returns Updated, or ForcedUpdated whenever
        /// Forced is set, even if the slot has no bounds.
        /// </summary>
        public override CurrentValueRecalculateResult RecalculateCurrentValue(bool Forced)
        {
            if (!CurrentValueUpdateEnabled)
            {
                return CurrentValueRecalculateResult.None;
            }

            CurrentValueRecalculateResult result = CurrentValueRecalculateResult.None;
            // My Position
            ScrollPositionBoundsDual pb = this.Slot.GetPositionBoundsDual();
            if (pb != null)
            {
                if (LastBoundsBegin == pb.Begin && LastBoundsEnd == pb.End && !Forced)
                    return CurrentValueRecalculateResult.NothingChanged;
                LastBoundsBegin = pb.Begin;
                LastBoundsEnd = pb.End;
                bool InputRunning = Slot.Board.BoundSession.Parameters.Inputing;
                Session session = Slot.Board.BoundSession;
                double TotalSamples = Slot.Board.GetTotalSampleCount(session);
                if (!InputRunning)
                {
                    bool AbsoluteTime = ((DashboardConfigParametersBase)Slot.Board.Pars).Layout.TimeLinePar.AbsoluteTimeMode;

                    long InternalProbeOffset = 0;
                    long TicksAsWhole = 0;
                    long TicksAsReminder = 0;
                    long FirstSamplePositionAsLong = 0;
                    long FirstSamplePositionCalculatedAsLongNowExact = 0;
                    // Begin position mapped proportionally to a sample index and truncated by the
                    // cast; e.g. Begin 100 of Overall 1000 with 5000 samples gives 500, and End
                    // 300 below gives 1500.
                    FirstSamplePositionCalculatedAsLongNowExact = (long)((double)pb.Begin * TotalSamples / (double)pb.Overall);

                    ObsaNor.Depository.Occurrence probe;
                    // The probe lookup takes false here and true for the end position.
                    // RetrieveCurrentOffsets then fills the probe offset and whole ticks through
                    // its ref arguments, which feed the time conversion.
                    probe = session.Depository.GetCurrentProbeForCollapsed(FirstSamplePositionCalculatedAsLongNowExact, false);

                    session.RetrieveCurrentOffsets(probe, FirstSamplePositionCalculatedAsLongNowExact, ref InternalProbeOffset, ref TicksAsWhole, ref TicksAsReminder, ref FirstSamplePositionAsLong);

                    // Absolute mode asks the session for a DateTime at the probe offset; relative
                    // mode converts the whole ticks to seconds.
                    if (AbsoluteTime)
                        BeginDateTime = session.GetAbsoluteDateTime(probe, InternalProbeOffset, Session.TimeRetrieveCalculationMode.WholeTimeWithAverage, Session.TimeRetrieveTicksMode.ForceNormalize, false);
                    else
                        BeginZeroSeconds = session.Parameters.TicksToSeconds(TicksAsWhole);

                    // End Position
                    long LastSamplePositionCalculatedAsLongNowExact = 0;
                    LastSamplePositionCalculatedAsLongNowExact = (long)((double)pb.End * TotalSamples / (double)pb.Overall);

                    probe = session.Depository.GetCurrentProbeForCollapsed(LastSamplePositionCalculatedAsLongNowExact, true);
                    session.RetrieveCurrentOffsets(probe, LastSamplePositionCalculatedAsLongNowExact, ref InternalProbeOffset, ref TicksAsWhole, ref TicksAsReminder, ref FirstSamplePositionAsLong);

                    if (AbsoluteTime)
                        EndDateTime = session.GetAbsoluteDateTime(probe, InternalProbeOffset, Session.TimeRetrieveCalculationMode.WholeTimeWithAverage, Session.TimeRetrieveTicksMode.ForceNormalize, false);
                    else
                        EndZeroSeconds = session.Parameters.TicksToSeconds(TicksAsWhole);
                    result = CurrentValueRecalculateResult.Updated;
                }
                else
                {
                    // While input runs, the range starts at zero seconds and ends at the page
                    // length mapped to samples, which is then passed to TicksToSeconds.
                    long LastSamplePositionCalculatedAsLongNowExact = 0;
                    LastSamplePositionCalculatedAsLongNowExact = (long)((double)pb.Page * TotalSamples / (double)pb.Overall);
                    BeginZeroSeconds = 0;
                    EndZeroSeconds = session.Parameters.TicksToSeconds(LastSamplePositionCalculatedAsLongNowExact);
                    result = CurrentValueRecalculateResult.Updated;
                }
            }
            if (Forced)
                result = CurrentValueRecalculateResult.ForcedUpdated;
            return result;
        }
    }
}
