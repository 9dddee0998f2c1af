/*
 * Implements a scrollbar-like dashboard slot that converts between a ScrollPositionBoundsDual
 * (Begin, End, Page, Overall) and pixel geometry inside its internal area. RecalculateVirtualArea
 * sizes a virtual strip between two edge zones, stretching it from a controller's virtual bounds
 * when there is one. RecalculateSliderRects sizes the slider from Page/Overall, and
 * UpdateSliderLocation places it through BoundsPositionToLocation. Going the other way,
 * GetFeature_, Capture and UpdateSliderBoundsPosition turn mouse coordinates back into clamped
 * positions. Those positions are written into the bounds object, which may be shared with the
 * master or with a controller. A slot can act as a virtual controller for other scrollers:
 * SetVirtualControl links them, and GetVirtualBounds reads the controller's bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.ObsaNor;
using RALVIDOR_GARLARA = Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using static Ralvidor.ObsaNor.Session;


namespace Ralvidor.GARLARAView.Dashboard
{
#pragma warning disable CS1591

    /// <summary>
    /// Scroller slot; its geometry is kept consistent only if RecalculateVirtualArea runs before
    /// RecalculateSliderRects, and both run before UpdateSliderLocation, because each step reads
    /// lengths the previous one wrote.
    /// </summary>
    public class DashScroller : DashSlotDoubleFaced
    {
        /// <summary>
        /// Pixels reserved at the start of the internal area before the virtual strip begins;
        /// counted in StaticLength, subtracted from the virtual length and added to the external
        /// slider length.
        /// </summary>
        public int EdgeBeginLength = 20; //+ как бы индентация при усечении
        public int EdgeEndLength = 20;
        /// <summary>
        /// Edge zones rebuilt by SetVirtualAreaSizes, cleared at the start of
        /// RecalculateVirtualArea, shifted by OffsetArea and painted by DrawEdges.
        /// </summary>
        internal Rectangle EdgeBeginRect = Rectangle.Empty;
        internal Rectangle EdgeEndRect = Rectangle.Empty;

        /// <summary>
        /// Strip that starts right after the begin edge; its length exceeds the visible space when
        /// the controller's bounds show Overall larger than Page, and ContentsVirtualOffset is the
        /// pixel offset into it.
        /// </summary>
        protected DashArea VirtualArea = new DashArea();


        /// <summary>
        /// Cached result of GetScrollPossible, refreshed by RecalculateSliderRects;
        /// DrawInternalElements and ProcessMouseWheel read it, so it is stale until the slider
        /// rects are recalculated.
        /// </summary>
        public bool ScrollPossible;
        /// <summary>
        /// SetVirtualControl sets this on a controller according to whether any registered slot can
        /// scroll; it, ScrollExternalEnabled and SliderDrawEnabled must all be true for the slider
        /// rects to be built.
        /// </summary>
        public bool ScrollInternalEnabled;
        public bool ScrollExternalEnabled = true;
        /// <summary>
        /// When set, a page equal to or larger than Overall still counts as scrollable in
        /// GetScrollPossible.
        /// </summary>
        public bool OverallPageAllowed;
        public bool SliderDrawEnabled = true;
        /// <summary>
        /// External length is the internal length plus both edge lengths; the internal length is
        /// Page * VirtualArea.Length / Overall.
        /// </summary>
        internal int ExternalSliderLength;
        internal int InternalSliderLength;
        /// <summary>
        /// The external rect spans the slider plus both edges; the internal rect starts
        /// EdgeBeginLength further along the axis and is the part scaled to the page.
        /// </summary>
        internal Rectangle SliderExternalRect = Rectangle.Empty;
        internal Rectangle SliderInternalRect = Rectangle.Empty;

        /// <summary>
        /// Turns on MasterBoundsAffected and makes DrawInternalElements paint the board's master
        /// range as a translucent overlay.
        /// </summary>
        public bool MasterGhostEnabled;
        public bool RenderEdges = true;
        /// <summary>
        /// When true, DrawEdges paints nothing, so whatever lies beneath the edge zones shows
        /// through.
        /// </summary>
        public bool EdgesTransparent;
        /// <summary>
        /// Base slider colour; GetSliderFill and GetSliderBorderFill supply the alpha values
        /// applied to it for the fill and the border.
        /// </summary>
        private Color SliderBackColor = Color.FromArgb(0x79, 0xA6, 0xc8);
        /// <summary>
        /// Flag set checked by DrawSlider to choose fill, border, doubled border, internal grip
        /// lines and shadow lines.
        /// </summary>
        public ScrollSliderDrawMode SliderMode;
        /// <summary>
        /// Bounds returned for ScrollMaster and ScrollCustom slots; after SetMasterScrollBounds it
        /// is the same object the caller holds, after SetCustomScrollBounds it is a private copy.
        /// </summary>
        ScrollPositionBoundsDual Bounds;
        /// <summary>
        /// Smallest Begin-to-End width kept when one slider border is dragged (BeginDrag and
        /// EndDrag).
        /// </summary>
        public double PageMin = 1.0;

        /// <summary>
        /// Slot whose _VirtualBounds GetVirtualBounds returns; null means this slot has no virtual
        /// stretching.
        /// </summary>
        protected DashScroller VirtualController;


        /// <summary>
        /// This slot's own bounds while it acts as a controller (type ScrollVirtual);
        /// GetPositionBoundsDual returns it for that type.
        /// </summary>
        private ScrollPositionBoundsDual _VirtualBounds;
        /// <summary>
        /// Half-width in pixels of the grip zone around each slider end; GetFeature_ narrows it to
        /// 3 or 5 for short horizontal sliders.
        /// </summary>
        private int EdgeLocationDetectThreshold = 10;

        /// <summary>
        /// Slots that registered this one as their controller; SetVirtualControl appends without
        /// checking, so registering the same slot twice lists it twice.
        /// </summary>
        public List<DashScroller> ControlledScrollSlotList;

        private bool _virtualControllerChangeBoundsEnabled;
        private bool _virtualControllerChangeVisibilityEnabled;

        /// <summary>
        /// Starts as a custom scroller; left-button hit testing covers the slider body and the
        /// zones before and after it, right-button testing the whole slot.
        /// </summary>
        public DashScroller(DashboardCompound Board) : base(Board)
        {
            GlobalType = SlotGlobalType.ScrollCustom;
            LeftFeatureDetection = DashSlotFeature.HotAreaBody | DashSlotFeature.HotAreaBefore | DashSlotFeature.HotAreaAfter;
            RightFeatureDetection = DashSlotFeature.WholeArea;
        }

        protected override void DestroyContents()
        {
        }

        /// <summary>
        /// True for the master scroller, and for any scroller drawing the master ghost, because
        /// both depend on the master bounds.
        /// </summary>
        public override bool MasterBoundsAffected
        {
            get
            {
                return GlobalType == SlotGlobalType.ScrollMaster || MasterGhostEnabled;
            }
        }

        /// <summary>
        /// Returns Unchanged only when the mode, restricted to the masked bits, equals Unchanged;
        /// any other mode is widened to a complete redraw, so children never get a partial mode
        /// from this slot.
        /// </summary>
        public override DashboardUpdateMode GetInheritedRedrawMode(DashboardUpdateMode Mode)
        {
            if ((Mode & (DashboardUpdateMode)0x00FF00FF) == DashboardUpdateMode.Unchanged)
            {
                return DashboardUpdateMode.Unchanged;
            }
            return DashboardUpdateMode.Complete;
        }

        /// <summary>
        /// Fixed pixel cost along the axis: both faces, both margins, two border thicknesses and
        /// both edges. For example, faces 16+16, margins 0, border 1 and edges 20+20 give
        /// 16+16+0+0+2+40 = 74.
        /// </summary>
        public override int StaticLength
        {
            get
            {
                int nStatic = 0;
                nStatic = FaceBeginArea.Length + FaceEndArea.Length + MarginBeginLength + MarginEndLength + BorderThickness * 2 + EdgeBeginLength + EdgeEndLength;
                return nStatic;
            }
        }

        /// <summary>
        /// Besides what the base shifts, moves the virtual strip, both slider rects and both edge
        /// rects, so hit testing and painting stay aligned after the slot is moved.
        /// </summary>
        public override void OffsetArea(int XOffset, int YOffset)
        {
            base.OffsetArea(XOffset, YOffset);

            VirtualArea.Rect.Offset(XOffset, YOffset);

            SliderExternalRect.Offset(XOffset, YOffset);
            SliderInternalRect.Offset(XOffset, YOffset);
            EdgeBeginRect.Offset(XOffset, YOffset);
            EdgeEndRect.Offset(XOffset, YOffset);

        }

        /// <summary>
        /// Also clears the virtual strip's shifts so they stay in step with the slot's own.
        /// </summary>
        public override void ResetShifts()
        {
            base.ResetShifts();
            VirtualArea.ResetShifts();
        }

        /// <summary>
        /// Returns the live object, so callers see later recalculations and can change it.
        /// </summary>
        public DashArea GetVirtualArea()
        {
            return VirtualArea;
        }

        /// <summary>
        /// The internal area must be more than 10 px longer than both edges together; with edges
        /// 20+20 it needs at least 51 px. When this fails, the virtual strip falls back,
        /// DrawInternalArea draws the banner and DrawSlider draws nothing.
        /// </summary>
        public override bool InternalAreaLengthValid
        {
            get
            {
                return InternalArea.Length > EdgeBeginLength + EdgeEndLength + 10;
            }
        }

        /// <summary>
        /// True when the edges plus the virtual strip exceed the internal length. For example,
        /// internal 200, edges 40 and virtual 170 give 210 &gt; 200, meaning the strip runs past
        /// the visible space.
        /// </summary>
        public bool InternalAreaFullCovered
        {
            get
            {
                return (InternalArea.Length < EdgeBeginLength + EdgeEndLength + VirtualArea.Length);
            }
        }

        //ContentsVirtualOffset меньше, если слот был "проматываемый" к своему началу
        //VirtualArea может быть удлиннен для имитации мастер-области слота
        internal virtual void RecalculateVirtualArea()
        {
            // With controller bounds, the strip length is (internal length minus edges) * Overall
            // / Page. For example, internal 240, edges 20+20, Overall 100000 and Page 25000 give
            // 200 * 4 = 800 px.
            int nEdgeLength1 = EdgeBeginLength;
            int nEdgeLength2 = EdgeEndLength;
            EdgeBeginRect = Rectangle.Empty;
            EdgeEndRect = Rectangle.Empty;

            ScrollPositionBoundsDual pos = this.GetPositionBoundsDual();
            ScrollPositionBoundsDual vpos = this.GetVirtualBounds();
            // Stays true when there is no controller, its Page is not positive or the internal
            // area is too short; the fallback then makes the strip exactly fill the space between
            // the edges with no offset.
            bool bInErrorSection = true;
            double dEndValue = 0.0;
            if (vpos != null && vpos.Page > 0 && this.InternalAreaLengthValid)
            {
                do
                {
                    // A ratio of zero or less leaves the loop at once, and VirtualArea.Length
                    // keeps its previous value in that case.
                    double dKoeff = vpos.Overall / vpos.Page;
                    double dNewLength = 0.0;
                    if (dKoeff > 0.0)
                    {
                        dNewLength = (InternalArea.Length - nEdgeLength1 - nEdgeLength2) * dKoeff;
                        VirtualArea.Length = CommonProc.FloorDown(dNewLength);
                        // If the scaled length would come too close to int.MaxValue, the window is
                        // reset to the first half of Overall and the length is recomputed; vpos is
                        // the controller's own object, so every slot it controls sees this change.
                        if (dNewLength >= int.MaxValue - InternalArea.Length - nEdgeLength1 - nEdgeLength2)
                        {
                            vpos.Begin = 0.0;
                            dEndValue = vpos.Overall / 2;
                            vpos.End = dEndValue;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                } while (true);
                // Pixel offset of the visible window into the strip, proportional to Begin. In the
                // 800 px example, Begin 25000 of 100000 gives 800 * 25000 / 100000 = 200.
                ContentsVirtualOffset = CommonProc.FloorDown(((double)(VirtualArea.Length * vpos.Begin)) / vpos.Overall);
                bInErrorSection = false;
            }
            if (bInErrorSection == true)
            {
                // An internal length of zero or less gives an empty strip rather than a negative
                // one computed from the edges.
                if (InternalArea.Length > 0)
                {
                    VirtualArea.Length = (int)(InternalArea.Length - nEdgeLength1 - nEdgeLength2);
                }
                else
                {
                    VirtualArea.Length = 0;
                }
                ContentsVirtualOffset = 0;
            }
            // Must run last, because the rectangles are built from the VirtualArea.Length just
            // set.
            SetVirtualAreaSizes();

        }

        /// <summary>
        /// Builds the strip and edge rectangles from the current lengths; edge rects are only
        /// assigned when their length is positive, otherwise they keep the empty value set by
        /// RecalculateVirtualArea.
        /// </summary>
        protected void SetVirtualAreaSizes()
        {
            if (Orientation == DashSlotOrientation.Horizontal)
            {
                // The strip starts right after the begin edge and takes the internal area's full
                // cross-axis size.
                VirtualArea.Rect = new Rectangle(InternalArea.Rect.Left + EdgeBeginLength, InternalArea.Rect.Top, VirtualArea.Length, InternalArea.Wideness);
                if (EdgeBeginLength > 0)
                {
                    EdgeBeginRect = new Rectangle(InternalArea.Rect.Left, InternalArea.Rect.Top, EdgeBeginLength, InternalArea.Wideness);
                }
                if (EdgeEndLength > 0)
                {
                    // If the strip fills or overflows the space between the edges, the end edge
                    // follows the strip; otherwise it is pinned to the internal area's end. With
                    // left 0, width 240 and edges 20: a strip of 800 puts it at 820, and a strip
                    // of 150 puts it at 220.
                    if (VirtualArea.Rect.Width >= InternalArea.Rect.Width - EdgeEndLength - EdgeBeginLength)
                    {
                        EdgeEndRect = new Rectangle(VirtualArea.Rect.Left + VirtualArea.Length, InternalArea.Rect.Top, EdgeEndLength, InternalArea.Wideness);
                    }
                    else
                    {
                        EdgeEndRect = new Rectangle(InternalArea.Rect.Left + InternalArea.Length - EdgeEndLength, InternalArea.Rect.Top, EdgeEndLength, InternalArea.Wideness);
                    }
                }
            }
            else if (Orientation == DashSlotOrientation.Vertical)
            {
                VirtualArea.Rect = new Rectangle(InternalArea.Rect.Left, InternalArea.Rect.Top + EdgeBeginLength, InternalArea.Wideness, VirtualArea.Length);
                if (EdgeBeginLength > 0)
                {
                    EdgeBeginRect = new Rectangle(InternalArea.Rect.Left, InternalArea.Rect.Top, InternalArea.Wideness, EdgeBeginLength);
                }
                if (EdgeEndLength > 0)
                {
                    // In the vertical case the end edge always follows the strip directly; there
                    // is no pinning to the area's end.
                    EdgeEndRect = new Rectangle(InternalArea.Rect.Left, InternalArea.Rect.Top + VirtualArea.Length + EdgeBeginLength, InternalArea.Wideness, EdgeEndLength);
                }
            }
        }

        //возвращает true, если вижимый интервал слота intersects с вижимой областью родительского слота.
        public override bool IsViewable()
        {
            // A parent that is not a DashSlotInternalArea, or no parent, counts as showing this
            // slot, so it is treated as viewable.
            DashSlotInternalArea pSlot = this.ParentSlot as DashSlotInternalArea;
            if (pSlot != null)
            {
                DashArea ia = pSlot.GetInternalArea();
                return WholeArea.Rect.IntersectsWith(ia.Rect);
            }
            return true;
        }

        /// <summary>
        /// For a controller, true if at least one registered slot is valid and can scroll; a
        /// controller with no list gives false, and any other slot type always gives true.
        /// </summary>
        public bool GetControlledSlotsScrollable()
        {
            bool bControlledScrollable = false;
            if (GlobalType == SlotGlobalType.ScrollVirtual)
            {
                if (ControlledScrollSlotList != null)
                {
                    foreach (DashScroller slot in ControlledScrollSlotList)
                    {
                        if ((slot.GetScrollPossible() == true) && (slot.IsValid == true))
                        {
                            bControlledScrollable = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                bControlledScrollable = true;
            }
            return bControlledScrollable;
        }

        /// <summary>
        /// Null bounds or Overall of zero mean no scrolling. For example, Page 50 of Overall 100
        /// can scroll, while Page 100 of 100 scrolls only when OverallPageAllowed is set.
        /// </summary>
        public bool GetScrollPossible()
        {
            ScrollPositionBoundsDual pos = GetPositionBoundsDual();
            if (pos == null)
            {
                return false;
            }
            if (pos.Overall == 0.0)
            {
                return false;
            }
            if (pos.Page < pos.Overall)
            {
                return true;
            }
            if (OverallPageAllowed == true)
            {
                return true;
            }
            return false;
        }

        //---------------------------------------------------
        internal virtual bool RecalculateSliderRects(bool UpdateSliderLocationEnabled)
        {
            // Keeps the slider's previous leading coordinate, so the new rects start where the old
            // slider was until UpdateSliderLocation moves them.
            var nExtLength = 0;
            if (SliderExternalRect.IsEmpty == false)
            {
                if (Orientation == DashSlotOrientation.Horizontal)
                {
                    nExtLength = SliderExternalRect.Left;
                }
                else if (Orientation == DashSlotOrientation.Vertical)
                {
                    nExtLength = SliderExternalRect.Top;
                }
            }

            // Both rects are cleared first; if the method returns early or the gates are off, the
            // slider stays empty and DrawSlider has nothing to paint.
            SliderExternalRect = Rectangle.Empty;
            SliderInternalRect = Rectangle.Empty;

            ScrollPossible = false;
            ScrollPositionBoundsDual pos = GetPositionBoundsDual();
            if (pos == null)
            {
                return false;
            }

            // ScrollPossible is refreshed here, so the draw and wheel gates that read it follow
            // each call to this method.
            ScrollPossible = this.GetScrollPossible();

            var allow = ScrollPossible && (this.ScrollExternalEnabled && this.ScrollInternalEnabled && this.SliderDrawEnabled);

            int nILenToModify = 0;
            int nELenToModify = 0;

            if (allow == true)
            {
                // Slider length scales the strip by Page/Overall. For example, Page 25000, Overall
                // 100000 and a strip of 800 give 200 px internal; adding edges 20+20 gives 240 px
                // external.
                nILenToModify = CommonProc.FloorDown(pos.Page * this.VirtualArea.Length / pos.Overall);
                if (nILenToModify < 0)
                {
                    nILenToModify = 0;
                }
                nELenToModify = nILenToModify + EdgeBeginLength + this.EdgeEndLength;
            }

            if (allow == true)
            {
                bool isChange = true;
                if (SliderInternalRect != Rectangle.Empty && (nILenToModify == InternalSliderLength))
                {
                    isChange = false;
                }
                if (isChange == true)
                {
                    this.InternalSliderLength = nILenToModify;
                    this.ExternalSliderLength = nELenToModify;

                    if (Orientation == DashSlotOrientation.Horizontal)
                    {
                        // Only the leading coordinate comes from the saved position; the
                        // cross-axis position and size come from the internal area.
                        SliderExternalRect = new Rectangle(nExtLength, InternalArea.Rect.Top, ExternalSliderLength, InternalArea.Rect.Height);
                        SliderInternalRect = new Rectangle(nExtLength + EdgeBeginLength, InternalArea.Rect.Top, InternalSliderLength, InternalArea.Rect.Height);
                    }
                    else if (Orientation == DashSlotOrientation.Vertical)
                    {
                        SliderExternalRect = new Rectangle(InternalArea.Rect.Left, nExtLength, InternalArea.Rect.Width, ExternalSliderLength);
                        SliderInternalRect = new Rectangle(InternalArea.Rect.Left, nExtLength + EdgeBeginLength, InternalArea.Rect.Width, InternalSliderLength);
                    }
                }
            }

            // False also when any of the enable flags is off, even if scrolling itself is
            // possible.
            return allow;
        }



        public virtual int GetLeftFillerDrawLimit(bool Unilimited = false)
        {
            // Begin edge length minus the virtual offset, floored at zero. For example, edge 20
            // and offset 5 give 15; offset 30 gives 0.
            int nMinLim = this.EdgeBeginLength - this.ContentsVirtualOffset;
            if (nMinLim < 0)
            {
                nMinLim = 0;
            }
            return nMinLim;
        }

        public virtual int GetRightFillerDrawLimit(bool Unilimited = false)
        {
            // The right limit is simply the internal area's width.
            return InternalArea.Rect.Width;
        }

        public override void DrawInternalElements(Graphics g, ref DashboardUpdateMode Mode)
        {
            // With nothing changed and a slider that cannot be shown, nothing is repainted; any
            // other mode repaints the whole slot.
            if (Mode == DashboardUpdateMode.Unchanged)
            {
                if ((!ScrollPossible) || (!ScrollInternalEnabled) || (!ScrollExternalEnabled) || (!Enabled) || (!SliderDrawEnabled))
                {
                    return; // слайдер не подлежит перерисовке в данном контексте.
                }
            }
            // The order matters: the area fill would cover the slider, and the slider is
            // repositioned from the current Begin before it is painted, so the ghost lies under
            // the slider.
            DrawInternalArea(g);
            UpdateSliderLocation();

            if (MasterGhostEnabled == true)
            {
                DrawMasterGhostSlider(g);
            }

            DrawSlider(g);
        }

        public virtual void DrawMasterGhostSlider(Graphics g)
        {
            // Nothing is drawn when the board has no master bounds.
            ScrollPositionBoundsDual boundMaster = this.Board.GetMasterPositionBoundsDual();
            if (boundMaster == null)
            {
                return;
            }

            Rectangle cm = Rectangle.Empty;
            if (Orientation == DashSlotOrientation.Horizontal)
            {
                Rectangle ia = InternalArea.Rect;
                // Maps the master range onto the width between the edges. For example, width 240
                // and edges 20+20 give 200; Begin 250 and End 500 of Overall 1000 give p1 = 50 and
                // p2 = 125 - 50 = 75, so the overlay starts 50 + 1 + 20 - offset px from the left
                // and is 75 px wide.
                var dInternal = ia.Width - this.EdgeBeginLength - this.EdgeEndLength;
                var p1 = dInternal * boundMaster.Begin / boundMaster.Overall;
                var p2 = (dInternal * boundMaster.End / boundMaster.Overall) - p1;

                cm = new Rectangle(ia.Left + CommonProc.FloorDown(p1) + 1 - this.ContentsVirtualOffset + this.EdgeBeginLength, ia.Top,
                                    CommonProc.FloorDown(p2), ia.Height - 1);
            }

            // Blue with alpha 0x48, so the underlying contents stay visible under the overlay.
            Color Back = Color.FromArgb(0x48, Color.Blue);

            // A range narrower than a pixel becomes a one-pixel vertical line at its start, so a
            // tiny master range still shows.
            if (cm.Right > cm.Left)
            {
                using (SolidBrush bru = new SolidBrush(Back))
                {
                    g.FillRectangle(bru, cm);
                }
            }
            else
            {
                using (Pen pn = new Pen(Back))
                {
                    g.DrawLine(pn, cm.Left, cm.Top, cm.Left, cm.Bottom);
                }
            }
        }

        public override void DrawInternalArea(Graphics g)
        {
            // Nothing is painted when internal-area rendering is off or the area has no size.
            if (this.RenderInternalArea == false)
            {
                return;
            }
            if (InternalArea.Rect.IsEmpty == true)
            {
                return;
            }
            if (this.InternalAreaLengthValid == true)
            {
                // Debug drawing fills with random colours and a diagonal line, so each repaint of
                // the area can be seen.
                if (this.Board.DebugDrawing == true)
                {
                    var oBrushRandom = CommonProc.GetRandomColor();
                    var oFrameRandom = CommonProc.GetRandomColor();

                    DrawFramedRect(g, InternalArea.Rect, oBrushRandom, oFrameRandom);
                    using (Pen pen1 = new Pen(Color.Blue))
                    {
                        g.DrawLine(pen1, InternalArea.Rect.Left, InternalArea.Rect.Top, InternalArea.Rect.Right, InternalArea.Rect.Bottom);
                    }
                }
                else
                {
                    using (SolidBrush brush0 = new SolidBrush(SystemColors.Window))
                    {
                        g.FillRectangle(brush0, InternalArea.Rect);
                    }
                }
                // Edges are painted after the fill so they sit on top of it, and only when the
                // area is long enough.
                this.DrawEdges(g);
                return;
            }

            // An area too short for two edges plus a track gets the banner instead.
            DrawInternalAreaBanner(g);
        }

        public virtual void DrawEdges(Graphics g)
        {
            if (EdgesTransparent == true)
            {
                return;
            }
            var oRB = EdgeBeginRect;
            var oRE = EdgeEndRect;

            if (this.Board.DebugDrawing == true)
            {
                var oBrushRandom = CommonProc.GetRandomColor();
                var oFrameRandom = CommonProc.GetRandomColor();

                // In debug mode the begin and end edges swap fill and frame colours, so the two
                // can be told apart.
                this.DrawFramedRect(g, oRB, oBrushRandom, oFrameRandom);
                this.DrawFramedRect(g, oRE, oFrameRandom, oBrushRandom);
            }
            else
            {
                // Outside debug mode both edges use the window background colour, matching the
                // internal-area fill.
                var oColor = SystemColors.Window;
                this.DrawRect(g, oRB, oColor);
                this.DrawRect(g, oRE, oColor);
            }

        }

        /// <summary>
        /// Alpha out of 255 for the idle slider fill, applied to SliderBackColor; overridable
        /// together with the border alpha below.
        /// </summary>
        public virtual int GetSliderFill()
        {
            return 80;
        }

        public virtual int GetSliderBorderFill()
        {
            return 255;
        }

        public virtual void DrawSlider(Graphics g)
        {
            // The slider is skipped when its external rect lies wholly outside the parent's area,
            // when the area is too short, or when the board disables slider drawing.
            if (this.ParentSlot.WholeArea.Rect.IntersectsWith(SliderExternalRect) == false)
            {
                return;
            }
            if (InternalAreaLengthValid == false)
            {
                return;
            }
            if (Board.Pars.SliderDrawMode == ScrollSliderDrawMode.None)
            {
                return;
            }
            var MyState = this.ActiveFeature;
            Color Back = Color.Blue;
            Color Border = Color.Blue;
            // Idle sliders use SliderBackColor; hovering the body or either border grip shows
            // orange, and the red-orange pair is used while the slider is captured.
            switch (MyState)
            {
                case DashSlotFeature.None:
                    Back = Color.FromArgb(GetSliderFill(), SliderBackColor);
                    Border = Color.FromArgb(GetSliderBorderFill(), SliderBackColor);
                    break;
                case DashSlotFeature.HotAreaBody:
                case DashSlotFeature.HotAreaBeginBorder:
                case DashSlotFeature.HotAreaEndBorder:
                    if (this.Captured == true)
                    {
                        Back = Color.FromArgb(0x78, 0xFF, 0x60, 0x00);
                        Border = Color.FromArgb(0xFF, 0xFF, 0x60, 0x00);
                    }
                    else
                    {
                        Back = Color.FromArgb(0x78, Color.Orange);
                        Border = Color.FromArgb(0xFF, Color.Orange);
                    }
                    break;
                default:
                    Back = Color.FromArgb(GetSliderFill(), SliderBackColor);
                    Border = Color.FromArgb(GetSliderBorderFill(), SliderBackColor);
                    break;
            }

            if (this.SliderExternalRect.Left < -1000000)
            {
                return;
            }

            // The fill and frame use width-1 and height-1, so they stay within the rect; sliders
            // of one pixel or less on either axis get no fill or frame.
            if (this.SliderExternalRect.Width > 1 && this.SliderExternalRect.Height > 1)
            {
                var nWidth = SliderExternalRect.Width - 1;
                var nHeight = SliderExternalRect.Height - 1;
                if ((this.SliderMode & ScrollSliderDrawMode.Back) > 0) //фон
                {
                    using (SolidBrush brush0 = new SolidBrush(Back))
                    {
                        g.FillRectangle(brush0, SliderExternalRect.Left, SliderExternalRect.Top, nWidth, nHeight);
                    }
                }
                if ((this.SliderMode & ScrollSliderDrawMode.BackBorder) > 0)//граница
                {
                    // Doubled mode draws both sides fully opaque, and the top and bottom lines,
                    // each with a second line one pixel inside, at alpha 0xC0.
                    if ((this.SliderMode & ScrollSliderDrawMode.BackDoubled) > 0)
                    {
                        Color BorderTransp = Color.FromArgb(0xC0, Border);
                        using (Pen pen1 = new Pen(Border))
                        {
                            using (Pen pen2 = new Pen(BorderTransp))
                            {
                                var nRight = SliderExternalRect.Right - 1;
                                var nBottom = SliderExternalRect.Bottom - 1;
                                g.DrawLine(pen1, SliderExternalRect.Left, SliderExternalRect.Top, SliderExternalRect.Left, nBottom);
                                g.DrawLine(pen1, nRight, SliderExternalRect.Top, nRight, nBottom);
                                g.DrawLine(pen2, SliderExternalRect.Left, SliderExternalRect.Top, nRight, SliderExternalRect.Top);
                                g.DrawLine(pen2, SliderExternalRect.Left, nBottom, nRight, nBottom);
                                g.DrawLine(pen2, SliderExternalRect.Left, SliderExternalRect.Top + 1, nRight, SliderExternalRect.Top + 1);
                                g.DrawLine(pen2, SliderExternalRect.Left, nBottom - 1, nRight, nBottom - 1);
                            }
                        }
                    }
                    else
                    {
                        using (Pen pen3 = new Pen(Border))
                        {
                            g.DrawRectangle(pen3, SliderExternalRect.Left, SliderExternalRect.Top, nWidth, nHeight);
                        }
                    }
                }
            }

            switch (Orientation)
            {
                case DashSlotOrientation.Horizontal:
                    // Two grip lines just outside the internal part, inset 3 px from the top and 5
                    // px from the bottom; when the internal part is 1 px or less, one line is
                    // drawn at the external rect's centre instead.
                    if ((this.SliderMode & ScrollSliderDrawMode.InternalLines) == ScrollSliderDrawMode.InternalLines) //2 линии прокрутки
                    {
                        using (Pen pen4 = new Pen(Border))
                        {
                            var nTop = SliderInternalRect.Top + 3;
                            var nBottom = SliderInternalRect.Bottom - 5;
                            if (SliderInternalRect.Width > 1)
                            {
                                g.DrawLine(pen4, SliderInternalRect.Left - 1, nTop, SliderInternalRect.Left - 1, nBottom);
                                g.DrawLine(pen4, SliderInternalRect.Right, nTop, SliderInternalRect.Right, nBottom);
                            }
                            else
                            {
                                var nCentral = (this.SliderExternalRect.Left + this.SliderExternalRect.Right) / 2;
                                g.DrawLine(pen4, nCentral, nTop, nCentral, nBottom);
                            }
                        }
                    }
                    break;
                case DashSlotOrientation.Vertical:
                    // Internal lines are not drawn for vertical sliders.
                    if ((this.SliderMode & ScrollSliderDrawMode.InternalLines) == ScrollSliderDrawMode.InternalLines) //2 линии прокрутки
                    {
                        //не поддерживается
                    }
                    break;

            }
            // Shadow lines run 2 px inside the start and 3 px inside the end of the external rect,
            // across the cross axis.
            if ((this.SliderMode & ScrollSliderDrawMode.Shadows) == ScrollSliderDrawMode.Shadows) //2 линии тени
            {
                using (Pen pen1 = new Pen(Border))
                {

                    switch (Orientation)
                    {
                        case DashSlotOrientation.Horizontal:
                            {
                                var nTop = SliderExternalRect.Top;
                                var nBottom = SliderExternalRect.Bottom - 2;
                                g.DrawLine(pen1, SliderExternalRect.Left + 2, nTop, SliderExternalRect.Left + 2, nBottom);
                                g.DrawLine(pen1, SliderExternalRect.Right - 3, nTop, SliderExternalRect.Right - 3, nBottom);
                            }
                            break;
                        case DashSlotOrientation.Vertical:
                            {
                                var nLeft = SliderExternalRect.Left;
                                var nRight = SliderExternalRect.Right - 2;
                                g.DrawLine(pen1, nLeft, SliderExternalRect.Top + 2, nRight, SliderExternalRect.Top + 2);
                                g.DrawLine(pen1, nLeft, SliderExternalRect.Bottom - 3, nRight, SliderExternalRect.Bottom - 3);
                            }
                            break;
                    }


                }
            }
        }

        /// <summary>
        /// Stores the reference, so this slot and the caller share one bounds object; every change
        /// made by UpdateSliderBoundsPosition is seen by all holders.
        /// </summary>
        public void SetMasterScrollBounds(ScrollPositionBoundsDual MasterBounds)
        {
            Bounds = MasterBounds; // nu ne copy zhe!
        }

        public void SetCustomScrollBounds(ScrollPositionBoundsDual Bounds)
        {
            // A clone keeps this scroller's moves away from the object passed in.
            this.Bounds = Bounds.Clone() as ScrollPositionBoundsDual; // copying
        }

        public void SetCustomScrollBounds(int Begin, int End, int Overall)
        {
            // Always creates a new private bounds object from the three integers.
            Bounds = new ScrollPositionBoundsDual(Begin, End, Overall);
        }

        public DashScroller GetVirtualController()
        {
            return VirtualController;
        }



        public void SetVirtualBounds(ScrollPositionBoundsDual _VirtualBounds)
        {
            // Stores the reference; controlled slots read it through GetVirtualBounds, so they all
            // share it.
            this._VirtualBounds = _VirtualBounds;
        }

        /// <summary>
        /// Returns the controller's bounds, not this slot's own; a controller without a controller
        /// of its own gets null here and finds its bounds through GetPositionBoundsDual.
        /// </summary>
        public ScrollPositionBoundsDual GetVirtualBounds()
        {
            if (this.VirtualController != null)
            {
                return this.VirtualController._VirtualBounds;
            }
            return null;
        }



        /// <summary>
        /// Any slot type other than master, custom or virtual gets null, which makes most methods
        /// here return early or return zero.
        /// </summary>
        public ScrollPositionBoundsDual GetPositionBoundsDual()
        {
            switch (this.GlobalType)
            {
                case SlotGlobalType.ScrollMaster:
                case SlotGlobalType.ScrollCustom:
                    return Bounds;
                case SlotGlobalType.ScrollVirtual:
                    return _VirtualBounds;
            }
            return null;
        }

        //false -- контроллер не получит индивидуальную (от узла иерархии источника) линейку; связь контроллера с источником инвариантна.
        //true -- контроллер будет применять индивидуальную/индивидуальные линейки из источников операций.
        public bool VirtualControllerChangeBoundsEnabled
        {
            get
            {
                return this._virtualControllerChangeBoundsEnabled;
            }
            set
            {
                this._virtualControllerChangeBoundsEnabled = value;
            }
        }

        //true -- виртуальный контроллер при показе слота будет всегда видим
        public bool VirtualControllerChangeVisibilityEnabled
        {
            get
            {
                return this._virtualControllerChangeVisibilityEnabled;
            }
            // Only SetVirtualControl sets this flag.
            private set
            {
                this._virtualControllerChangeVisibilityEnabled = value;
            }
        }

        public void SetVirtualControl(DashScroller controllerslot, bool ChangeVirtualControllerVisibilityEnabled = false, bool ChangeVirtualControllerBoundsEnabled = false)
        {
            if (this == null)
            {
                return;
            }

            // The link and both flags are updated even when the controller is null; passing null
            // clears the link here only and leaves the previous controller's
            // ControlledScrollSlotList as it was.
            VirtualController = controllerslot;
            this.VirtualControllerChangeBoundsEnabled = ChangeVirtualControllerBoundsEnabled;
            this.VirtualControllerChangeVisibilityEnabled = ChangeVirtualControllerVisibilityEnabled;
            if (controllerslot == null)
            {
                return;
            }
            // Turning the controller into ScrollVirtual makes GetPositionBoundsDual return its
            // _VirtualBounds.
            controllerslot.GlobalType = SlotGlobalType.ScrollVirtual;
            // The first registration creates the controller's bounds through ResetForVirtual;
            // later registrations reuse them, so all controlled slots share one object.
            if (controllerslot._VirtualBounds == null)
            {
                ScrollPositionBoundsDual vp = new ScrollPositionBoundsDual();
                vp.ResetForVirtual();
                controllerslot.SetVirtualBounds(vp);
            }
            if (controllerslot.ControlledScrollSlotList == null)
            {
                controllerslot.ControlledScrollSlotList = new List<DashScroller>();
            }
            controllerslot.ControlledScrollSlotList.Add(this);

            // Evaluated only when a slot registers: if no listed slot can scroll, the controller's
            // internal scrolling is turned off; otherwise its Overall is set to 100000 and
            // scrolling is turned on.
            bool bVirtualScrollPossible = false;
            foreach (var slot in controllerslot.ControlledScrollSlotList)
            {
                if (slot.GetScrollPossible() == true)
                {
                    bVirtualScrollPossible = true;
                    break;
                }
            }
            if (bVirtualScrollPossible == false)
            {
                controllerslot.ScrollInternalEnabled = false;
            }
            else
            {
                controllerslot._VirtualBounds.Overall = 100000;
                controllerslot.ScrollInternalEnabled = true;
            }
        }

        public int AdjustVirtualBounds()
        {
            // Works on the controller's shared bounds, so the window it sets applies to every slot
            // that controller serves.
            ScrollPositionBoundsDual vpos = GetVirtualBounds();
            if (vpos == null)
            {
                return 0;
            }

            bool bErrorInPars = true;
            int nLen = 0;
            if (Children != null)
            {
                // Children are stacked end to end: each gets the running total as its
                // OwnVirtualOffset before its own FixedWideness is added.
                foreach (var child in Children)
                {
                    child.OwnVirtualOffset = nLen;
                    var al_mode = child.AlignMode;
                    switch (al_mode)
                    {
                        case DashSlotArrangementAlignMode.RightTail:
                        case DashSlotArrangementAlignMode.BottomTail:
                        case DashSlotArrangementAlignMode.RightBot:
                        case DashSlotArrangementAlignMode.BottomRight:
                        case DashSlotArrangementAlignMode.RightBotCopied:
                        case DashSlotArrangementAlignMode.BottomRightCopied:
                            nLen = nLen + child.FixedWideness;
                            break;
                        default:
                            nLen = nLen + child.FixedWideness;
                            break;
                    }
                }

                if (nLen > 0)
                {
                    var nIntLen = InternalArea.Length - EdgeBeginLength - EdgeEndLength;
                    // The visible share of Overall is Overall * visible length / content length.
                    // For example, Overall 100000, visible 200 (internal 240 minus edges 40) and
                    // content 800 give 25000; with Begin 0, End becomes 25000.
                    double dNewVirtOverall = Convert.ToDouble(vpos.Overall * nIntLen) / Convert.ToDouble(nLen);
                    vpos.End = vpos.Begin + dNewVirtOverall;
                    if (dNewVirtOverall < vpos.Overall)
                    {
                        // A window running past Overall is slid back, keeping its width. For
                        // example, Begin 90000 gives End 115000, which becomes End 100000 and
                        // Begin 75000.
                        if (vpos.End > vpos.Overall)
                        {
                            vpos.End = vpos.Overall;
                            vpos.Begin = vpos.End - dNewVirtOverall;
                        }
                        bErrorInPars = false;
                    }
                }
            }
            // Content that fits (its share is at least Overall), no children or zero total
            // wideness all show the whole range, from 0 to Overall.
            if (bErrorInPars == true)
            {
                vpos.Begin = 0.0;
                vpos.End = vpos.Overall;
            }
            return nLen;
        }

        /// <summary>
        /// Maps a position to a pixel: axis origin minus the virtual offset plus Pos * (strip
        /// length - slider length) / (Overall - Page), rounded by adding 0.5 before truncating.
        /// </summary>
        internal int BoundsPositionToLocation(double Pos)
        {
            ScrollPositionBoundsDual pos = GetPositionBoundsDual();
            if (pos == null)
            {
                return 0;
            }

            double Limit = pos.Overall - pos.Page;

            int GpAd = 0;
            if (Orientation == DashSlotOrientation.Horizontal)
            {
                GpAd = this.InternalArea.Rect.Left;
            }
            else if (Orientation == DashSlotOrientation.Vertical)
            {
                GpAd = this.InternalArea.Rect.Top;
            }
            // When Page equals Overall there is no travel, so the slider sits at the axis origin.
            if (Limit == 0)
            {
                return GpAd;
            }
            // For example, origin 10, offset 0, strip 800, slider 200, Overall 100000 and Page
            // 25000 give a limit of 75000; Pos 37500 maps to 10 + 37500 * 600 / 75000 = 310.
            return (int)(GpAd - this.ContentsVirtualOffset + (Pos) * (VirtualArea.Length - this.InternalSliderLength) / Limit + 0.5);
        }

        /// <summary>
        /// Inverse of BoundsPositionToLocation for dragging the whole slider; subtracting
        /// HotAreaCaptureLocation keeps the grab point fixed under the pointer.
        /// </summary>
        private double LocationToBoundsPosition(int X, int Y)
        {
            ScrollPositionBoundsDual pos = GetPositionBoundsDual();
            if (pos == null)
            {
                return 0;
            }

            int CoAx = 0;
            int GpAd = 0;

            if (Orientation == DashSlotOrientation.Horizontal)
            {
                CoAx = X;
                GpAd = this.InternalArea.Rect.Left;
            }
            else if (Orientation == DashSlotOrientation.Vertical)
            {
                CoAx = Y;
                GpAd = this.InternalArea.Rect.Top;
            }

            // With no travel left (slider as long as the strip, or longer), any pointer position
            // maps to 0.
            if (VirtualArea.Length - this.InternalSliderLength <= 0)
            {
                return 0;
            }

            double Limit = pos.Overall - pos.Page;
            // For example, X 330, origin 10, grab 20, offset 0, limit 75000 and travel 600 give
            // 300 * 75000 / 600 = 37500.
            return (CoAx - GpAd - this.HotAreaCaptureLocation + this.ContentsVirtualOffset) * Limit / (VirtualArea.Length - this.InternalSliderLength);
        }

        /// <summary>
        /// Maps a pointer to an absolute position across the whole strip, ignoring slider length;
        /// border drags use it because the pointer marks Begin or End directly.
        /// </summary>
        private double LocationToBoundsPositionStraight(int X, int Y)
        {
            ScrollPositionBoundsDual pos = GetPositionBoundsDual();
            if (pos == null)
            {
                return 0.0;
            }

            int CoAx = 0;
            int GpAd = 0;

            if (Orientation == DashSlotOrientation.Horizontal)
            {
                CoAx = X;
                GpAd = this.InternalArea.Rect.Left;
            }
            else if (Orientation == DashSlotOrientation.Vertical)
            {
                CoAx = Y;
                GpAd = this.InternalArea.Rect.Top;
            }

            if (VirtualArea.Length <= 0)
            {
                return 0.0;
            }

            var Limit = pos.Overall;
            // For example, X 210, origin 10, grab 0, offset 0, Overall 100000 and strip 800 give
            // 200 * 100000 / 800 = 25000.
            return (CoAx - GpAd - this.HotAreaCaptureLocation + this.ContentsVirtualOffset) * Limit / VirtualArea.Length;
        }

        /// <summary>
        /// Applies one user action to the bounds in place and reports whether they changed; the
        /// first switch handles drag and jump and computes a step, and the second handles stretch,
        /// jumps to either end and border drags.
        /// </summary>
        internal bool UpdateSliderBoundsPosition(SliderChangeBoundsMode Mode, int X, int Y, int Delta)
        {
            ScrollPositionBoundsDual pos = GetPositionBoundsDual();
            if (pos == null)
            {
                return false;
            }
            bool changes = false;

            double Fac = 0d;
            switch (Mode) // пределы
            {
                case SliderChangeBoundsMode.EntireDrag:
                    {
                        // Whole-slider drag is clamped to [0, Overall - Page] and, when BeginMax
                        // is positive, to BeginMax; End then follows at Begin + Page.
                        double dVal = this.LocationToBoundsPosition(X, Y);
                        if (dVal < 0)
                        {
                            dVal = 0.0;
                        }
                        if (dVal > pos.Overall - pos.Page)
                        {
                            dVal = pos.Overall - pos.Page;
                        }
                        if (pos.BeginMax > 0 && dVal > pos.BeginMax)
                        {
                            dVal = pos.BeginMax;
                        }
                        if (pos.Begin != dVal)
                        {
                            var dPage = pos.Page;
                            pos.Begin = dVal;
                            pos.End = dVal + dPage;
                            changes = true;
                        }
                    }
                    break;
                case SliderChangeBoundsMode.EntireJump:
                    {
                        if (Orientation == DashSlotOrientation.Horizontal)
                        {
                            // Subtracting half the external length centres the slider on the click
                            // point before the point is converted.
                            X -= this.ExternalSliderLength / 2;
                        }
                        else if (Orientation == DashSlotOrientation.Vertical)
                        {
                            Y -= this.ExternalSliderLength / 2;
                        }
                        var dVal = LocationToBoundsPosition(X, Y);
                        if (dVal < 0.0)
                        {
                            dVal = 0.0;
                        }
                        if (dVal > pos.Overall - pos.Page)
                        {
                            dVal = pos.Overall - pos.Page;
                        }
                        if (pos.Begin != dVal)
                        {
                            var dPage = pos.Page;
                            pos.Begin = dVal;
                            pos.End = dVal + dPage;
                            changes = true;
                        }
                    }
                    break;

                case SliderChangeBoundsMode.EntireShiftToBegin:
                    // A zero Delta steps 1 % of the page; otherwise Delta percent of the page. For
                    // example, Page 25000 and Delta 6 move Begin by 1500 toward the start.
                    if (Delta == 0)
                    {
                        Fac = -pos.Page / 100;
                    }
                    else
                    {
                        Fac = -(pos.Page * Delta / 100);
                    }
                    break;
                case SliderChangeBoundsMode.EntireShiftToEnd:
                    if (Delta == 0)
                    {
                        Fac = pos.Page / 100;
                    }
                    else
                    {
                        Fac = (pos.Page * Delta / 100);
                    }
                    break;
                case SliderChangeBoundsMode.EntirePageToBegin:
                    Fac = -pos.Page;
                    break;
                case SliderChangeBoundsMode.EntirePageToEnd:
                    Fac = +pos.Page;
                    break;
            }
            // The step is applied with the same [0, Overall - Page] clamp as the drags, and the
            // page width is kept.
            if (Fac != 0)
            {
                var dVal = pos.Begin + Fac;
                if (dVal < 0)
                {
                    dVal = 0;
                }
                if (dVal > pos.Overall - pos.Page)
                {
                    dVal = pos.Overall - pos.Page;
                }
                if (pos.Begin != dVal)
                {
                    var dPage = pos.Page;
                    pos.Begin = dVal;
                    pos.End = dVal + dPage;
                    changes = true;
                }
            }

            switch (Mode)
            {
                case SliderChangeBoundsMode.EntirePageStretchUp:
                case SliderChangeBoundsMode.EntirePageStretchDown:
                    double dOldPage = pos.Page;
                    // Stretching scales the page by 1.01 around its centre. For example, Page
                    // 25000 and Begin 10000 give a centre of 22500; stretching up gives a page of
                    // 25250 and a new Begin of 22500 - 12625 = 9875.
                    double dCenterPos = pos.Begin + pos.Page / 2;
                    double dNewPage = pos.Page;
                    if (Mode == SliderChangeBoundsMode.EntirePageStretchUp)
                    {
                        dNewPage = pos.Page * 1.01;
                    }
                    else if (Mode == SliderChangeBoundsMode.EntirePageStretchDown)
                    {
                        dNewPage = pos.Page / 1.01;
                    }
                    // The page is passed through the bounds' own validation before the new Begin
                    // is clamped to [0, Overall - new page].
                    dNewPage = pos.ValidatePage(dNewPage, dOldPage);
                    double dNewBegin = dCenterPos - dNewPage / 2;
                    if (dNewBegin < 0.0)
                    {
                        dNewBegin = 0.0;
                    }
                    if (dNewBegin > pos.Overall - dNewPage)
                    {
                        dNewBegin = pos.Overall - dNewPage;
                    }
                    if (pos.Begin == dNewBegin && dNewPage == dOldPage)
                    {
                        break;
                    }
                    pos.Begin = dNewBegin;
                    pos.End = dNewBegin + dNewPage;
                    if (dNewPage != dOldPage)
                    {
                        // Only a changed page length needs new slider rects; a pure move does not.
                        this.RecalculateSliderRects(true);
                    }
                    changes = true;
                    break;
                case SliderChangeBoundsMode.EntireToBegin:
                    double dValB = 0.0;
                    if (pos.Begin == dValB)
                    {
                        break;
                    }
                    {
                        var dPage = pos.Page;
                        pos.Begin = dValB;
                        pos.End = dValB + dPage;
                        changes = true;
                    }
                    break;
                case SliderChangeBoundsMode.EntireToEnd:
                    double dValE = pos.Overall - pos.Page;
                    if (pos.Begin == dValE)
                    {
                        break;
                    }

                    {
                        var dPage = pos.Page;
                        pos.Begin = dValE;
                        pos.End = dValE + dPage;
                        changes = true;
                    }
                    break;
                case SliderChangeBoundsMode.BeginDrag:
                    {
                        // Begin drag keeps End fixed and clamps Begin to BeginMin, to BeginMax
                        // when positive, to at least PageMin before End, and to no more than
                        // Overall before End.
                        double dVal = LocationToBoundsPositionStraight(X, Y);
                        double dOverall = pos.Overall;
                        if (dVal < pos.BeginMin)
                        {
                            dVal = pos.BeginMin;
                        }
                        if (pos.BeginMax > 0 && dVal > pos.BeginMax)
                        {
                            dVal = pos.BeginMax;
                        }
                        // For example, End 30000 with PageMin 1 and the pointer at 29999.5 gives
                        // Begin 29999.
                        if (pos.End - dVal < this.PageMin)
                        {
                            dVal = pos.End - this.PageMin;
                        }
                        if (pos.End - dVal > dOverall)
                        {
                            dVal = pos.End - dOverall;
                        }
                        
                        if (pos.Begin == dVal)
                        {
                            break;
                        }
                        pos.Begin = dVal;
                        changes = true;
                    }
                    break;
                case SliderChangeBoundsMode.EndDrag:
                    {
                        // End drag keeps Begin fixed and clamps End to at most Overall, at least
                        // Begin + PageMin, and at most Begin + Overall.
                        double dVal = LocationToBoundsPositionStraight(X, Y);
                        double dOverall = pos.Overall;
                        if (dVal > pos.Overall)
                        {
                            dVal = pos.Overall;
                        }
                        if (dVal - pos.Begin < this.PageMin)
                        {
                            dVal = pos.Begin + this.PageMin;
                        }
                        if (dVal - pos.Begin > dOverall)
                        {
                            dVal = pos.Begin + dOverall;
                        }

                        if (pos.End != dVal)
                        {
                            pos.End = dVal;
                            changes = true;
                        }
                    }
                    break;
            }

            return changes;
        }

        internal void UpdateSliderLocation()
        {
            ScrollPositionBoundsDual pos = GetPositionBoundsDual();
            if (pos == null)
            {
                return;
            }
            // Positions the slider from the current Begin; without bounds the slider rects are
            // left as they are.
            UpdateSliderLocation(pos.Begin);
        }

        internal void UpdateSliderLocation(double CurrentPosition)
        {
            // Only the leading coordinate changes: the external rect takes the mapped pixel and
            // the internal rect sits EdgeBeginLength after it. For example, 310 gives external X
            // 310 and internal X 330. Sizes come from RecalculateSliderRects.
            int GPx = BoundsPositionToLocation(CurrentPosition);
            int Gpd = GPx + EdgeBeginLength;
            int Xyb = GPx;

            if (Orientation == DashSlotOrientation.Horizontal)
            {
                SliderInternalRect.X = Gpd;
                SliderExternalRect.X = Xyb;
            }
            else if (Orientation == DashSlotOrientation.Vertical)
            {
                SliderInternalRect.Y = Gpd;
                SliderExternalRect.Y = Xyb;
            }
        }

        protected override DashSlotFeature GetFeature_(int X, int Y, FeatureContext context)
        {
            // Slider regions are only resolved for the active slot and for points inside the
            // internal area; anything else falls through to the base.
            if (context == FeatureContext.ActiveSlot) //интересуют регионы только 1-го слота. кэп
            {
                if (this.InternalArea.Contains(X, Y) == true)
                {
                    // If bit 1 or bit 2 is set, the threshold variant is used: bit 4 gates the
                    // body test, bit 1 the begin-border test and bit 2 the end-border test.
                    if (((int)LeftFeatureDetection & 3) > 0)
                    {
                        //если слайдер или край слайдера более 10 пкс области, то эта адаптация зачтется.
                        //иначе специальный крутой захват для манипуляций с короткими слайдерами срабатывает..
                        int nThresh = this.EdgeLocationDetectThreshold;
                        if (Orientation == DashSlotOrientation.Horizontal)
                        {
                            // For example, a 40 px slider at Left 100 gets threshold 5: body is X
                            // in [105,135), begin border [95,105), end border [135,145), before X
                            // < 95 and after X >= 145. Sliders 2 * threshold wide or less have no
                            // body zone.
                            if (SliderExternalRect.Width <= 20)
                            {
                                nThresh = 3;
                            }
                            else if (SliderExternalRect.Width <= 50)
                            {
                                nThresh = 5;
                            }
                            if (((int)LeftFeatureDetection & 4) > 0 && X >= SliderExternalRect.Left + nThresh && X < SliderExternalRect.Right - nThresh)
                            {
                                return DashSlotFeature.HotAreaBody;
                            }

                            if (((int)LeftFeatureDetection & 1) > 0 && X >= SliderExternalRect.Left - nThresh && X < SliderExternalRect.Left + nThresh)
                            {
                                return DashSlotFeature.HotAreaBeginBorder;  // начало
                            }
                            else if (((int)LeftFeatureDetection & 2) > 0 && X >= SliderExternalRect.Right - nThresh && X < SliderExternalRect.Right + nThresh)
                            {
                                return DashSlotFeature.HotAreaEndBorder;    //конечные
                            }
                            else if (((int)LeftFeatureDetection & (int)DashSlotFeature.HotAreaBefore) > 0 && X < SliderExternalRect.Left - nThresh)
                            {
                                return DashSlotFeature.HotAreaBefore;
                            }
                            else if (((int)LeftFeatureDetection & (int)DashSlotFeature.HotAreaAfter) > 0 && X >= SliderExternalRect.Right + nThresh)
                            {
                                return DashSlotFeature.HotAreaAfter;        // дальше
                            }
                        }
                        else if (Orientation == DashSlotOrientation.Vertical)
                        {
                            // The vertical case keeps the default threshold whatever the slider
                            // length; only the horizontal case narrows it.
                            if (((int)LeftFeatureDetection & 4) > 0 && Y >= SliderExternalRect.Top + nThresh && Y < SliderExternalRect.Bottom - nThresh)
                            {
                                return DashSlotFeature.HotAreaBody;
                            }
                            //крайние точки
                            if (((int)LeftFeatureDetection & 1) > 0 && Y >= SliderExternalRect.Top - nThresh && Y < SliderExternalRect.Top + nThresh)
                            {
                                return DashSlotFeature.HotAreaBeginBorder;  //верхний край
                            }
                            else if (((int)LeftFeatureDetection & 2) > 0 && Y >= SliderExternalRect.Bottom - nThresh && Y < SliderExternalRect.Bottom + nThresh)
                            {
                                return DashSlotFeature.HotAreaEndBorder;    //нижний
                            }
                            //основные части
                            else if (((int)LeftFeatureDetection & (int)DashSlotFeature.HotAreaBefore) > 0 && Y < SliderExternalRect.Top - nThresh)
                            {
                                return DashSlotFeature.HotAreaBefore;
                            }
                            else if (((int)LeftFeatureDetection & (int)DashSlotFeature.HotAreaAfter) > 0 && Y >= SliderExternalRect.Bottom + nThresh)
                            {
                                return DashSlotFeature.HotAreaAfter;
                            }
                        }
                    }
                    else
                    {
                        {//обычный 
                            // Without border bits, the whole external rect is the body, and the
                            // before and after zones start exactly at its edges.
                            if (((int)LeftFeatureDetection & 4) > 0 && Y >= SliderExternalRect.Top && Y < SliderExternalRect.Bottom && X >= SliderExternalRect.Left && X < SliderExternalRect.Right)
                            {
                                return DashSlotFeature.HotAreaBody;       //захват 
                            }
                            if (this.Orientation == DashSlotOrientation.Horizontal)
                            {
                                if (((int)LeftFeatureDetection & (int)DashSlotFeature.HotAreaBefore) > 0 && X < SliderExternalRect.Left)
                                {
                                    return DashSlotFeature.HotAreaBefore;
                                }
                                if (((int)LeftFeatureDetection & (int)DashSlotFeature.HotAreaAfter) > 0 && X >= SliderExternalRect.Right)
                                {
                                    return DashSlotFeature.HotAreaAfter;        // дальше
                                }
                            }
                            else if (this.Orientation == DashSlotOrientation.Vertical)
                            {
                                if (((int)LeftFeatureDetection & (int)DashSlotFeature.HotAreaBefore) > 0 && Y < SliderExternalRect.Top)
                                {
                                    return DashSlotFeature.HotAreaBefore;
                                }
                                if (((int)LeftFeatureDetection & (int)DashSlotFeature.HotAreaAfter) > 0 && Y >= SliderExternalRect.Bottom)
                                {
                                    return DashSlotFeature.HotAreaAfter;
                                }
                            }
                        }
                    }
                }
            }

            // Points that match none of the zones get the base class's feature.
            return base.GetFeature_(X, Y, context);
        }

        public override bool ProcessMouseWheel(int dir, bool ControlPressed, bool ShiftPressed)
        {
            // The wheel only scrolls when the cached ScrollPossible and every enable flag allow
            // it; returning false lets the caller handle the event.
            if (ScrollPossible && ScrollInternalEnabled && ScrollExternalEnabled && Enabled)
            {
                SliderChangeBoundsMode sd =
                    (dir > 0) ?
                        SliderChangeBoundsMode.EntireShiftToBegin :
                        SliderChangeBoundsMode.EntireShiftToEnd;

                // Wheel direction picks the side (positive toward Begin), and the magnitude
                // divided by 20 becomes the percent of the page. For example, dir -240 shifts
                // toward End by 12 % of the page; magnitudes under 20 become 0, which steps 1 %.
                int absDelta = ((dir < 0) ? -dir : dir) / 20;
                // The change goes through the board rather than straight into the bounds, tagged
                // as mouse-initiated.
                Board.ChangeScrollerBounds(this, sd, 0, 0, absDelta, ScrollStatus.Mouse);
                return true;
            }
            return false;
        }

        internal override void Capture(int X, int Y, DashSlotFeature Feature)
        {
            // Records where inside the slider the pointer grabbed; LocationToBoundsPosition and
            // its absolute variant subtract it so the grabbed point stays under the pointer.
            Captured = true;

            if (Orientation == DashSlotOrientation.Horizontal)
            {
                if (Feature == DashSlotFeature.HotAreaEndBorder)
                {
                    // An end-border grab is measured from the external start plus the internal
                    // length. For example, Left 100, internal width 200 and X 298 give -2; a body
                    // grab at X 130 gives 30.
                    HotAreaCaptureLocation = X - (SliderExternalRect.Left + SliderInternalRect.Width);
                }
                else
                {
                    HotAreaCaptureLocation = X - SliderExternalRect.Left;
                }
            }
            else if (Orientation == DashSlotOrientation.Vertical)
            {
                if (Feature == DashSlotFeature.HotAreaEndBorder)
                {
                    HotAreaCaptureLocation = Y - (SliderExternalRect.Top + SliderInternalRect.Height);
                }
                else
                {
                    HotAreaCaptureLocation = Y - SliderExternalRect.Top;
                }
            }
        }

        public DashButton GenerateDefaultButton(SlotGlobalType SlotType = SlotGlobalType.ButtonCustom, int Margin = 0)
        {
            DashButton Button = null;
            // All four margins start at Margin; each button type then forces its highlight or
            // shadow margin, or both, to 1.
            int Mb = Margin, Me = Margin, Mhs = Margin, Msh = Margin;

            switch (SlotType)
            {
                case SlotGlobalType.ButtonSelect:
                    Button = new DashButtonSelect(this.Board);
                    Button.AlignArea = SlotAlignArea.BeginFace;
                    if (Orientation == DashSlotOrientation.Horizontal)
                    {
                        Button.AlignMode = DashSlotArrangementAlignMode.Left;
                    }
                    else
                    {
                        Button.AlignMode = DashSlotArrangementAlignMode.Top;
                    }
                    Msh = 1;
                    Mhs = 1;
                    break;
                case SlotGlobalType.ButtonBegin:
                    // Begin and end buttons are repeaters on the begin and end faces, with glyphs
                    // chosen by orientation.
                    Button = new DashButtonRepeater(this.Board, 10);
                    Button.AlignArea = SlotAlignArea.BeginFace;
                    if (Orientation == DashSlotOrientation.Horizontal)
                    {
                        Button.AlignMode = DashSlotArrangementAlignMode.Right;
                        Button.GlyphImage = Properties.Resources.ScrollLeft_16;
                    }
                    else
                    {
                        Button.AlignMode = DashSlotArrangementAlignMode.Bottom;
                        Button.GlyphImage = Properties.Resources.ScrollUp_16;
                    }
                    Msh = 1;
                    break;
                case SlotGlobalType.ButtonEnd:
                    Button = new DashButtonRepeater(this.Board, 10);
                    Button.AlignArea = SlotAlignArea.EndFace;
                    if (Orientation == DashSlotOrientation.Horizontal)
                    {
                        Button.AlignMode = DashSlotArrangementAlignMode.Left;
                        Button.GlyphImage = Properties.Resources.ScrollRight_16;
                    }
                    else
                    {
                        Button.AlignMode = DashSlotArrangementAlignMode.Top;
                        Button.GlyphImage = Properties.Resources.ScrollDown_16;
                    }
                    Mhs = 1;
                    break;

                case SlotGlobalType.StretchUp:
                    Button = new DashButtonRepeater(this.Board, 10);
                    Button.AlignArea = SlotAlignArea.EndFace;
                    if (Orientation == DashSlotOrientation.Horizontal)
                    {
                        Button.AlignMode = DashSlotArrangementAlignMode.Right;
                        Button.GlyphImage = Properties.Resources.ScrollLeft_16;
                    }
                    else
                    {
                        Button.AlignMode = DashSlotArrangementAlignMode.Bottom;
                        Button.GlyphImage = Properties.Resources.StretchDown_16;
                    }
                    Msh = 1;
                    break;
                case SlotGlobalType.StretchDown:
                    Button = new DashButtonRepeater(this.Board, 10);
                    Button.AlignArea = SlotAlignArea.EndFace;
                    if (Orientation == DashSlotOrientation.Horizontal)
                    {
                        Button.AlignMode = DashSlotArrangementAlignMode.Left;
                        Button.GlyphImage = Properties.Resources.ScrollRight_16;
                    }
                    else
                    {
                        Button.AlignMode = DashSlotArrangementAlignMode.Top;
                        Button.GlyphImage = Properties.Resources.StretchUp_16;
                    }
                    Mhs = 1;
                    break;

                default:
                    // Any other type yields a plain button on the begin face with no glyph.
                    Button = new DashButton(this.Board);
                    Button.AlignMode = DashSlotArrangementAlignMode.Right;      //задает положение ярлыка в слоте относительно слота
                    Button.AlignArea = SlotAlignArea.BeginFace;                 //задает слот-приставку относительно родительского
                    break;
            }

            if (Button != null)
            {
                Button.MarginBeginLength = Mb;
                Button.MarginEndLength = Me;
                Button.MarginHighlightWideness = Mhs;
                Button.MarginShadowWideness = Msh;
                Button.Name = "btn" + SlotType.ToString();
                // The button's cross size is the scroller's wideness with the scroller's highlight
                // and shadow margins replaced by the button's, less the button's begin and end
                // margins. For example, 18 with scroller margins 1+1 and a begin button (shadow 1,
                // highlight 0, Margin 0) gives 18 - 2 + 1 = 17.
                Button.FixedWideness = FixedWideness - MarginHighlightWideness - MarginShadowWideness + Button.MarginHighlightWideness + Button.MarginShadowWideness - Button.MarginBeginLength - Button.MarginEndLength;
                Button.BorderThickness = 0;
                Button.MarginsTransparent = true;
                Button.GlobalType = SlotType;
                Button.ToolTipMode = TipControlMode.Hot;
                // Buttons run across the scroller, so their orientation is the opposite of the
                // scroller's.
                if (Orientation == DashSlotOrientation.Horizontal)
                {
                    Button.Orientation = DashSlotOrientation.Vertical;
                }
                else
                {
                    Button.Orientation = DashSlotOrientation.Horizontal;
                }
            }
            return Button;
        }

        public DashLabel GenerateLabel(int Margin = 0)
        {
            DashLabel lb = null;
            // Labels always get highlight and shadow margins of 1, whatever Margin is passed.
            int Mb = Margin, Me = Margin, Mhs = Margin, Msh = Margin;

            lb = new DashLabel(this.Board);
            lb.AlignArea = SlotAlignArea.BeginFace;
            if (Orientation == DashSlotOrientation.Horizontal)
            {
                lb.AlignMode = DashSlotArrangementAlignMode.Left;
            }
            else
            {
                lb.AlignMode = DashSlotArrangementAlignMode.Top;
            }
            Msh = 1;
            Mhs = 1;
            if (lb != null)
            {
                lb.MarginBeginLength = Mb;
                lb.MarginEndLength = Me;
                lb.MarginHighlightWideness = Mhs;
                lb.MarginShadowWideness = Msh;
                lb.Name = "label";
                // Same cross-size rule as the buttons. For example, 18 with scroller margins 1+1
                // and label margins 1+1 stays 18.
                lb.FixedWideness = FixedWideness - MarginHighlightWideness - MarginShadowWideness + lb.MarginHighlightWideness + lb.MarginShadowWideness - lb.MarginBeginLength - lb.MarginEndLength;
                lb.BorderThickness = 0;
                lb.MarginsTransparent = true;
                lb.GlobalType = SlotGlobalType.ButtonCustom;
                lb.ToolTipMode = TipControlMode.Hot;
                if (Orientation == DashSlotOrientation.Horizontal)
                {
                    lb.Orientation = DashSlotOrientation.Vertical;
                }
                else
                {
                    lb.Orientation = DashSlotOrientation.Horizontal;
                }
            }
            return lb;
        }
        /// <summary>
        /// Builds a vertical info slot on the end face with fixed margins of 2, the given width as
        /// its fixed wideness and a face length of 10.
        /// </summary>
        public DashSlotInfo GenerateInfoSlot(int _width)
        {
            DashSlotInfo info = null;
            int Mb = 2, Me = 2, Mhs = 2, Msh = 2;
            var SlotType = SlotGlobalType.Info;
            info = new DashSlotInfo(this.Board, InfoDrawMode.InfoSections);
            info.AlignMode = DashSlotArrangementAlignMode.Left;
            info.AlignArea = SlotAlignArea.EndFace;
            info.Orientation = DashSlotOrientation.Vertical;
            if (info != null)
            {
                info.MarginBeginLength = Mb;
                info.MarginEndLength = Me;
                info.MarginHighlightWideness = Mhs;
                info.MarginShadowWideness = Msh;
                info.Name = "INFO";
                info.FixedWideness = _width;
                info.FaceArea.Length = 10;
                info.BorderThickness = 0;
                info.MarginsTransparent = true;
                info.GlobalType = SlotType;
            }
            return info;
        }
        /// <summary>
        /// Tooltip text that RecalculateCurrentValue fills in; it stays null for the controller
        /// named "VCON".
        /// </summary>
        private string _CurrentValueToolTipText;
        public string CurrentValueToolTipText
        {
            get { return _CurrentValueToolTipText; }
            protected set { _CurrentValueToolTipText = value; }
        }


        /// <summary>
        /// The base has no current value to reset and reports false.
        /// </summary>
        public virtual bool ResetCurrentValue()
        {
            return false;
        }
        /// <summary>
        /// Chooses behaviour by slot name: "VCON" clears the tooltip, "MASTERSCROLL" with a bound
        /// session builds a clock time plus elapsed offset, and any other name keeps the existing
        /// tooltip and returns None.
        /// </summary>
        public virtual CurrentValueRecalculateResult RecalculateCurrentValue(bool Forced)
        {
            var nResult = CurrentValueRecalculateResult.None;
            if (this.Name == "VCON")
            {
                CurrentValueToolTipText = null;
                nResult = CurrentValueRecalculateResult.None;
            }
            else if (this.Name == "MASTERSCROLL" && this.Board.BoundSession != null)
            {
                Session sess = this.Board.BoundSession;
                string sTime = "";
                GraphicOccurrence pProbe = null;
                double TotalSeconds = 0.0;
                if (sess != null)
                {
                    long TicksAct = 0;
                    // During input the tick stays 0; otherwise the view tick is used, with
                    // negative values treated as 0.
                    if (sess.Parameters.Inputing == false)
                    {
                        TicksAct = sess.Parameters.ViewTick;
                        if (TicksAct < 0) TicksAct = 0;
                    }
                    pProbe = sess.LocateActiveProbe(false, TicksAct) as GraphicOccurrence;
                    long lRelTicks = 0, lAbsTicks = 0, lModTicks = 0, lOffTicks = 0;
                    // The relative ticks become the elapsed seconds shown after the time; the
                    // absolute ticks feed the clock time below.
                    sess.RetrieveCurrentOffsets(pProbe, TicksAct, ref lAbsTicks, ref lRelTicks, ref lModTicks, ref lOffTicks);
                    TotalSeconds = sess.Parameters.TicksToSeconds(lRelTicks);
                    DateTime dt = sess.Info.RegisterDateTime;

                    // The session's registration time is used unless a global recording start is
                    // set, in which case an absolute time is computed for the probe and tick.
                    if (sess.Info.GlobalRecStartDateTime != DateTime.MinValue)
                    {
                        dt = sess.GetAbsoluteDateTime(pProbe, lAbsTicks, TimeRetrieveCalculationMode.Auto, TimeRetrieveTicksMode.Relative);
                    }
                    sTime = dt.ToLongTimeString();
                }
                // Seconds are floored before formatting, so the offset shows whole seconds; the
                // tooltip is the clock time, a space, then that offset.
                var sDelta = CommonProc.ShowTimeOffset(CommonProc.FloorDown(TotalSeconds), ShowTimeOptions.millisecond_msec, ShowTimeMode.Numeric, false, false);
                string sTip = sTime + " " + sDelta;

                CurrentValueToolTipText = sTip;
                nResult = CurrentValueRecalculateResult.Updated;
            }
            return nResult;
        }

        /// <summary>
        /// The base draws nothing extra and reports false.
        /// </summary>
        public virtual bool RedrawCurrentInfoValue(bool Forced)
        {
            return false;
        }
    } // } class DashScroller
}
