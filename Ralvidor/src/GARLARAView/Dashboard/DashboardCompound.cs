/*
 * A custom-painted WinForms panel that arranges a tree of DashSlot elements under one root slot,
 * draws them into an off-screen "shadow" bitmap and copies that bitmap to the window. Render
 * decides whether a rebuild is needed (an explicit Rebuild flag, no bitmap yet, or a changed
 * client size). A rebuild recreates the glyphs, repeats the recursive layout pass until sizes
 * settle, recalculates slider rectangles and resizes the shadow; then the slots are drawn into it.
 * OnPaint and Drop only copy pixels from the shadow. Mouse down, move and up walk the same tree to
 * find and capture the deepest slot with a feature, turning drags into scroller bound changes,
 * height changes or rebuilds, and report outward through events and virtual hooks for derived
 * compounds.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;

namespace Ralvidor.GARLARAView.Dashboard
{
    /// <summary>
    /// Holds the state that layout, rendering and mouse handling share. The root slot, glyph
    /// container and tooltip are created in the constructor, the shadow bitmap on the first
    /// rebuild, and all of them are released in DestroyControlContents.
    /// </summary>
    public class DashboardCompound : global::Elegant.Ui.Panel
    {
        public bool DebugDrawing = false;
        public bool DebugMessages = false;
        public bool TestModeEnabled = false;
        /// <summary>
        /// Optional lookup delegate behind GetResourceString; while it is null every lookup yields
        /// null, so stretch slots then get no static tooltip text.
        /// </summary>
        public GetString GetResourceString_ = null;
        public IHardwareResource mainHardwareResource = null;

        #region Resource support

        /// <summary>
        /// Set only through SetMasterPlot, which keeps BoundSession in step with it. When non-null,
        /// its renderer supplies the glyph scale factor, the graphics and the string format used
        /// for fonts on every rebuild.
        /// </summary>
        public PlotView MasterPlot { get; private set; }
        public Session BoundSession { get; protected set; }

        /// <summary>
        /// Passing null clears both the plot and the session. Otherwise the session reference is
        /// read from the plot at the moment of the call, so BoundSession follows a later change of
        /// the plot's session only if this method is called again.
        /// </summary>
        public void SetMasterPlot(PlotView MasterPlot)
        {
            this.MasterPlot = MasterPlot;
            if (MasterPlot != null)
                this.BoundSession = MasterPlot.BoundSession;
            else
                this.BoundSession = null;
        }

        /// <summary>
        /// Yields null instead of a string when no lookup delegate has been assigned.
        /// </summary>
        public string GetResourceString(string s)
        {
            if (GetResourceString_ != null)
                return GetResourceString_(s);
            else
                return null;
        }

        #endregion Resource support

        #region Basic members

        /// <summary>
        /// Replaced by the constructor argument in Init and set to null by DestroyControlContents.
        /// Layout heights, scaled pixel sizes, the system scale factor and the publishing flag are
        /// all read from it, so most members rely on it being set.
        /// </summary>
        public DashboardConfigParameters Pars = new DashboardConfigParameters();

        /// <summary>
        /// Root of the slot tree; layout, rendering, hit testing and master-bounds propagation all
        /// start their recursion here. Its name "HOST" is what RenderMasterSlots_ uses to descend
        /// into the children.
        /// </summary>
        public DashSlot HostSlot = null;
        /// <summary>
        /// Guard for RearrangeChildSlots_: until CreateHostSlot sets it, a layout pass returns true
        /// at once without touching any slot.
        /// </summary>
        private bool HostInitialized = false;
        /// <summary>
        /// Shared cache of button glyphs. Slots keep only an index into it, and Render destroys and
        /// refills it on every rebuild attempt.
        /// </summary>
        public PGlyphContainer GlyphCon = null;

        public int FixedComplexHeight = 0;
        /// <summary>
        /// When positive, it becomes the end margin of the MASTERSCROLL scroller during layout;
        /// zero or a negative value gives no end margin.
        /// </summary>
        public int TargetCornerOffset = 0;
        /// <summary>
        /// Starts at -1, which makes the MASTERSCROLL begin area the fixed 9 + 16 scaled pixels. A
        /// positive value sets the begin area to that value plus 24 scaled pixels, e.g. 30 gives 30
        /// + GetScaledPixels(24).
        /// </summary>
        public int TargetDerivationOffset = -1;
        /// <summary>
        /// When true, each slot is clipped to its intersection with its parent, and a slot whose
        /// intersection is empty is not drawn. When false, drawing is unclipped and every visible,
        /// viewable slot is drawn.
        /// </summary>
        protected bool Clipping = true;

        /// <summary>
        /// Off-screen ARGB bitmap that every slot is drawn into; OnPaint and Drop copy from it to
        /// the window. It is null before the first rebuild and after DestroyShadow, and while it is
        /// null both slot drawing and copying do nothing.
        /// </summary>
        protected Bitmap bitmapAreaShadow = null;

        /// <summary>
        /// Size of the area the shadow was last built for. Render compares the current entire
        /// rectangle against these two values to detect a resize that needs a rebuild.
        /// </summary>
        private int SourceMasterClientWidth = 0;
        private int SourceMasterClientHeight = 0;
        /// <summary>
        /// Holds a clone of the last non-null bounds given to SetMasterBounds. It is passed to
        /// every master scroller and placed in the scroll-status event args, and it stays null
        /// until first set.
        /// </summary>
        private ScrollPositionBoundsDual MasterBounds = null;

        /// <summary>
        /// Last mouse position that was processed; OnMouseMove skips events at the same spot, and
        /// mouse leave resets it to Point.Empty so the next move is always handled.
        /// </summary>
        private Point OldMouseLocation = Point.Empty;

        /// <summary>
        /// Gets the mouse-pointed Slot. Required as keyboard e. is impossible to get Active Slot as cursor pointed items.
        /// </summary>
        protected DashSlot PointedSlot = null;

        /// <summary>
        /// Gets the mouse-captured Slot.
        /// </summary>
        private DashSlot capturedSlot_ = null;

        /// <summary>
        /// Gets or sets the mouse-captured Slot value.
        /// </summary>
        public DashSlot CapturedSlot
        {
            get { return capturedSlot_; }
            // Only this class changes the capture: a mouse down on a feature sets it, while mouse
            // up and mouse leave clear it.
            private set { capturedSlot_ = value; }
        }

        /// <summary>
        /// Colour used to clear the shadow on every rebuild: the glyph container's colour on
        /// screen, plain white when publishing or when no container exists.
        /// </summary>
        public Color GlobalBackColor
        {
            get
            {
                if (GlyphCon != null && !Pars.IsPublishing)
                    return GlyphCon.BackColor;
                else
                    return Color.White;
            }
        }

        #endregion Basic members

        #region Tooltip support

        /// <summary>
        /// Created in Init and destroyed in DestroyControlContents. Every tooltip helper checks it
        /// for null, so tooltip calls after destruction do nothing.
        /// </summary>
        private EnhancedToolTip etip = null;

        #endregion Tooltip support

        #region Construction

        public DashboardCompound(DashboardConfigParameters Pars)
        {
            Init(Pars);
        }

        /// <summary>
        /// Sets the paint styles, then builds the tooltip, the glyph container and the root slot.
        /// No shadow bitmap is made here, so nothing appears until the first Render, which rebuilds
        /// because the bitmap is still null.
        /// </summary>
        private void Init(DashboardConfigParameters _Pars)
        {
            Pars = _Pars;

            SetStyle(ControlStyles.ResizeRedraw, false);
            // Opaque together with the empty OnPaintBackground means the background is never
            // erased before painting, so only pixels copied from the shadow reach the screen.
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.Selectable, false);

            SetStyle(ControlStyles.UserMouse, true);

            // The Elegant.Ui base panel keeps its own extended style flags, which are set
            // separately from the standard WinForms styles above.
            SetStyleEx(global::Elegant.Ui.ControlStylesEx.OptimizedDoubleBuffer, true);
            SetStyleEx(global::Elegant.Ui.ControlStylesEx.UserMouse, false);
            SetStyleEx(global::Elegant.Ui.ControlStylesEx.UserKeyboard, false);
            SetStyleEx(global::Elegant.Ui.ControlStylesEx.ResizeRedraw, true);
            SetStyleEx(global::Elegant.Ui.ControlStylesEx.AllPaintingInWmPaint, true);

            // Setting DoubleBuffered to false clears the OptimizedDoubleBuffer style set above, so
            // WinForms adds no buffer of its own and the shadow bitmap is the only back buffer.
            DoubleBuffered = false;
            base.AutoScroll = false;
            SetAutoSizeMode(AutoSizeMode.GrowAndShrink);

            // The tooltip is created first. CreateControlContents then makes the glyph container
            // and the root slot, which also enables layout through HostInitialized.
            CreateToolTip();
            CreateControlContents();
            ScreenTip.Text = null;
        }

        /// <summary>
        /// Destroys the tree below the root through HostSlot.Destroy. Unlike
        /// DestroyControlContents, the HostSlot field stays set and the glyphs, tooltip and shadow
        /// are left untouched.
        /// </summary>
        public virtual void DestroyAllSlots()
        {
            HostSlot.Destroy();
        }

        /// <summary>
        /// New slots attach under the root. Their layout and glyphs take effect only after
        /// Rearrange or a rebuilding Render.
        /// </summary>
        public void AddChildToHost(DashSlot slot)
        {
            HostSlot.AddChild(slot);
        }

        /// <summary>
        /// The root fills the whole compound horizontally and draws nothing itself, so only its
        /// descendants render. Setting HostInitialized here is what allows later layout passes to
        /// run.
        /// </summary>
        private void CreateHostSlot()
        {
            HostSlot = new DashSlot(this);
            HostSlot.AlignMode = DashSlotArrangementAlignMode.Fill;
            HostSlot.Orientation = DashSlotOrientation.Horizontal;
            HostSlot.AlignArea = SlotAlignArea.WholeArea;
            HostSlot.RenderExternalElements = false;
            HostSlot.RenderInternalElements = false;

            HostSlot.Enabled = true;
            HostSlot.Name = "HOST";

            HostInitialized = true;
        }

        private void CreateControlContents()
        {
            GlyphCon = new PGlyphContainer();
            CreateHostSlot();
        }

        /// <summary>
        /// Releases references and resources. Afterwards HostSlot and Pars are null, so layout,
        /// rendering and mouse handling can no longer run on this instance.
        /// </summary>
        public virtual void DestroyControlContents()
        {
            MasterPlot = null;
            BoundSession = null;
            Pars = null;
            mainHardwareResource = null;

            DestroyToolTip();

            HostSlot.Destroy();
            HostSlot = null;
            GlyphCon.DestroyContents();
            DestroyShadow();
        }

        /// <summary>
        /// Checks a requested height against the layout rules and applies the valid value.
        /// HeightLimit plus Pars.MasterWideness is the bound given to ValidateHeight; when that sum
        /// is 0 or less, nothing changes and false is returned. A user drag always stores the raw
        /// request in UserAdvancedModeWideness, while CorrectedAdvancedModeWideness gets the value
        /// actually applied. Example: if ValidateHeight turns 350 into 300, the user value is 350
        /// and the control becomes 300 high. The result is true only when the control's height
        /// really changed.
        /// </summary>
        public bool UpdateHeight(int NewHeight, int HeightLimit, bool UserAction = false)
        {
            int fullmax = HeightLimit + Pars.MasterWideness;
            if (fullmax <= 0)
                return false;

            int resultHeight = NewHeight;
            int correctedHeight = Pars.Layout.ValidateHeight(NewHeight, fullmax);

            // check value
            if (correctedHeight == NewHeight)
            {
                if (UserAction)
                    Pars.Layout.UserAdvancedModeWideness = NewHeight;

                Pars.Layout.CorrectedAdvancedModeWideness = NewHeight;
            }
            else
            {
                if (UserAction)
                    Pars.Layout.UserAdvancedModeWideness = NewHeight;

                Pars.Layout.CorrectedAdvancedModeWideness = correctedHeight;
                resultHeight = correctedHeight;
            }

            bool heightChanged = false;
            // The shadow was sized for the old height, so it is dropped first; the next Render
            // finds no bitmap and does a full rebuild with a fresh shadow.
            if (Height != resultHeight)
            {
                DestroyShadow();
                Height = resultHeight;
                heightChanged = true;
            }

            return heightChanged;
        }

        /// <summary>
        /// Destroys the shadow. Takes no effect if shadow is already 'nulled'.
        /// </summary>
        public void DestroyShadow()
        {
            GraphicUtility.DestroyBitmapDelicate(ref bitmapAreaShadow);
        }

        /// <summary>
        /// Gets the actual Rectangle of Compound.
        /// </summary>
        /// <returns>Rectangle of Compound.</returns>
        protected Rectangle GetEntireRectangle()
        {
            // Restore previous logic: shadow leftover exactly fit ClientSize on non-published dashboards
            if (!Pars.IsPublishing)
                return ClientRectangle;
            else
                return new Rectangle(new Point(0, 0), this.Size);
        }

        /// <summary>
        /// Sizes the shadow above the area it covers, rounding the width up to the next multiple of
        /// 50 and the height up to the next multiple of 24. Small resizes within one step therefore
        /// reuse the bitmap. Example: 730 x 250 gives 750 x 264, and 740 x 260 maps to the same
        /// size, so no new bitmap is made. An exact multiple still rounds up: a width of 750 gives
        /// 800.
        /// </summary>
        public void RecreateShadow(Rectangle entireRect)
        {
            int shadowWidth = 100;
            int shadowHeight = 100;

            Control host = Parent;
            // Without a parent the rounding is skipped, and a fixed size taken from the primary
            // screen is used instead.
            if (host != null)
            {
                shadowWidth = (entireRect.Width / 50 + 1) * 50;
                shadowHeight = (entireRect.Height / 24 + 1) * 24;
            }
            else
            {
                shadowWidth = Screen.PrimaryScreen.Bounds.Height;
                shadowHeight = Screen.PrimaryScreen.Bounds.Height;
            }

            bool needRecreate = true;
            if (bitmapAreaShadow != null)
                if (bitmapAreaShadow.Width == shadowWidth && bitmapAreaShadow.Height == shadowHeight)
                    needRecreate = false;

            // The stored size is updated even when the bitmap is reused, so Render's resize check
            // compares against the latest area and not against the rounded bitmap size.
            SourceMasterClientWidth = entireRect.Width;
            SourceMasterClientHeight = entireRect.Height;

            if (needRecreate)
            {
                // The field is passed by ref so the helper can replace the bitmap in place; this
                // happens only when the rounded size differs or no bitmap exists.
                GraphicUtility.CreateBitmapDelicate(ref bitmapAreaShadow, shadowWidth, shadowHeight, PixelFormat.Format32bppArgb, false);
            }
        }

        #endregion Construction

        // SOME COMMONS DUAL:
        // : INITIAL RECALCULATION 
        // : RECALCULATE PHYSICAL
        // : RECALCULATE INTERNAL
        // : RECALCULATE VIRTUAL
        // : RECALCULATE SLIDER = RecalculateSliderRects

        #region common: Initialization

        private DashSlot GetSlot(DashSlot slot, string Name)
        {
            // Depth-first, pre-order search: a slot is checked before its children, and the first
            // match wins. With duplicate names, the slot reached first in child order is returned.
            if (slot.Name == Name)
                return slot;

            if (slot.Children != null)
                foreach (DashSlot childslot in slot.Children)
                {
                    DashSlot resultslot = GetSlot(childslot, Name);

                    if (resultslot != null)
                        return resultslot;
                }

            // No slot in this subtree carries the name.
            return null;
        }

        public DashSlot GetSlot(string Name)
        {
            // Searches the whole tree from the root. An unknown name yields null, which the
            // name-based RenderSlot overload treats as nothing to draw.
            return GetSlot(HostSlot, Name);
        }

        /// <param name="ReallocateSelf">
        /// Recalculates the physical size of the slot.
        /// Internal and External areas are not affected (they are calculated by layout procedures).
        /// </param>
        protected bool RearrangeChildSlots_(DashSlot slot, bool ReallocateSelf, bool AdjustEnabled, bool InitializationPass)
        {
            // The result drives a retry loop. False means a size changed during this pass (the
            // compound's height or width, a slot's FixedWideness, or a virtual controller's
            // visibility), so the caller must run the whole pass again from the root. True means
            // this subtree was fully laid out. Before the root exists, and for hidden slots and
            // their subtrees, there is nothing to lay out, so true is returned.
            if (!HostInitialized) 
                return true;

            if (!slot.Visible) 
                return true;

            // autosize all slots having AutoSizeMode (corresponding new size will be reported on IsValid).
            if (slot.AutoSizeMode != DashSlotAutoSizeMode.None && slot.Children != null)
            {
                // Adds up the fixed lengths of the visible children. A single visible child with a
                // relative size (FixedWideness == -1) turns off autosizing for this pass.
                int wideness = 0;
                bool fixedsizeuntilchildren = true;

                foreach (DashSlot testslot in slot.Children)
                {
                    if (testslot.Visible)
                    {
                        if (testslot.FixedWideness != -1)
                        {
                            wideness += testslot.FixedWideness;
                        }
                        else
                        {
                            fixedsizeuntilchildren = false;
                        }
                    }
                }

                // might be invalidated if at least 1 child has relative size
                if (fixedsizeuntilchildren)
                    switch (slot.AutoSizeMode)
                    {
                        // Height and Width autosizing resize the whole compound, not the slot.
                        // After a change the current layout no longer matches, so the pass stops
                        // and is restarted. Example: visible children fixed at 40 and 60 make the
                        // compound 100 high.
                        case DashSlotAutoSizeMode.Height:
                            if (Height != wideness)
                            {
                                Height = wideness;
                                return false;
                            }
                            break;
                        case DashSlotAutoSizeMode.Width:
                            if (Width != wideness)
                            {
                                Width = wideness;
                                return false;
                            }
                            break;
                        // The slot's own fixed length becomes its static part plus the children's
                        // sum, e.g. StaticLength 10 with children of 40 and 60 gives 110. A slot
                        // with a relative size (-1) is left alone.
                        case DashSlotAutoSizeMode.FixedWideness:
                            if (slot.FixedWideness != -1)
                            {
                                int newfw = slot.StaticLength + wideness;
                                if (slot.FixedWideness != newfw)
                                {
                                    slot.FixedWideness = newfw;
                                    return false;
                                }
                            }
                            break;
                        default:
                            break;
                    }
            }

            // 1. Recalc Physical Sizes
            if (ReallocateSelf)
            {
                // The root is fitted into the compound's entire rectangle; every other slot fits
                // itself into the space its parent gives it.
                Rectangle parentFit = Rectangle.Empty;
                if (slot.ParentSlot != null)
                {
                    parentFit = slot.Fit();
                }
                else
                {
                    parentFit = GetEntireRectangle();
                }

                // MASTERSCROLL gets its begin area and end margin from the compound offsets before
                // its areas are computed, so the areas computed below already include them.
                if (slot.Name == "MASTERSCROLL")
                {
                    DashScroller sldr = slot as DashScroller;
                    if (sldr != null)
                    {
                        if (TargetDerivationOffset > 0)
                            sldr.FaceBeginArea.Length = TargetDerivationOffset + Pars.GetScaledPixels(24);
                        else
                            sldr.FaceBeginArea.Length = Pars.GetScaledPixels(9 + 16);

                        if (TargetCornerOffset > 0)
                            sldr.MarginEndLength = TargetCornerOffset;
                        else
                            sldr.MarginEndLength = 0;
                    }
                }

                // Follows the numbered steps: physical areas, then the internal area, then virtual
                // areas, and only after that the children, which fit themselves into these
                // results.
                slot.RecalculatePhysicalAreas(parentFit);

                // 2. Recalc Internal
                slot.RecalculateInternalArea();
            }
            // When publishing, every slot counts as viewable, so the renderer's Viewable checks
            // skip nothing. On screen, the slot decides this itself through IsViewable.
            if (!Pars.IsPublishing)
                slot.Viewable = slot.IsViewable();
            else
                slot.Viewable = true;

            // 3. Virtuals
            DashScroller scroller = slot as DashScroller;
            if (scroller != null)
            {
                if (AdjustEnabled)
                {
                    // INTERNAL / VISIBLE ADJUSTMENT CODE:

                    int virtualBoundsLength = scroller.FixedWideness;

                    // Scrollers with changeable virtual bounds recompute them, and their internal
                    // area is rendered only while the virtual length is shorter than the internal
                    // area's length.
                    if (scroller.VirtualControllerChangeBoundsEnabled)
                    {
                        virtualBoundsLength = scroller.AdjustVirtualBounds();
                        DashArea area = scroller.GetInternalArea();

                        scroller.RenderInternalArea = virtualBoundsLength < area.Length;

                        DashScroller virtualController = null;
                        if (scroller.VirtualControllerChangeVisibilityEnabled)
                        {
                            virtualController = scroller.GetVirtualController();
                            if (virtualController != null)
                            {
                                virtualController.GetPositionBoundsDual();

                                // bypass internal area for controller
                                bool oldVC = virtualController.Visible;
                                virtualController.Visible = virtualController.GetScrollPossible();

                                // A visibility flip of the virtual controller changes the space
                                // available to the other slots, so the pass stops and is restarted
                                // with the new visibility.
                                if (oldVC != virtualController.Visible)
                                    return false;
                            }
                        }

                        // A visible controller is enabled only when scrolling is possible and it
                        // is also allowed from outside (ScrollExternalEnabled).
                        if (virtualController != null && virtualController.Visible)
                        {
                            virtualController.GetPositionBoundsDual();

                            virtualController.ScrollPossible = virtualController.GetScrollPossible();
                            virtualController.ScrollInternalEnabled = virtualController.ScrollPossible;
                            virtualController.Enabled = virtualController.ScrollInternalEnabled && virtualController.ScrollExternalEnabled;
                        }
                    }

                    // Scrollers that are visible and have position bounds get their scroll state
                    // refreshed. Scrollers without bounds keep their previous scroll and enabled
                    // flags.
                    if (scroller.Visible && scroller.GetPositionBoundsDual() != null)
                    {
                        bool inscrollpossible = scroller.GetScrollPossible();

                        // Timelength fix
                        if (inscrollpossible && scroller.Name == "TIMELINE")
                        {
                            // A TIMELINE scroller can scroll only when the time line has a
                            // positive total length, so a zero-length time line stays fixed.
                            inscrollpossible = Pars.Layout.TimeLinePar.TotalSeconds > 0;
                        }

                        scroller.ScrollPossible = inscrollpossible;
                        scroller.ScrollInternalEnabled = scroller.ScrollPossible;

                        DashScrollerTrend trendscroller = scroller as DashScrollerTrend;
                        // Trend scrollers stay enabled whatever their scroll state. Their RECALC
                        // child is shown only when the trends compound allows recalculation for
                        // that layout, which requires this compound to be a
                        // DashboardTrendsCompound.
                        if (trendscroller != null)
                        {
                            DashSlot updslot = trendscroller.GetSlot("RECALC");
                            if (updslot != null)
                            {
                                bool inds = ((this as DashboardTrendsCompound).RecalculateAllowed(trendscroller.Layout));
                                updslot.Visible = inds;
                            }

                            scroller.Enabled = true;
                        }
                        else
                            scroller.Enabled = scroller.ScrollInternalEnabled && scroller.ScrollExternalEnabled;
                    }
                }

                // Virtual areas are recalculated for every scroller, even when AdjustEnabled is
                // false.
                scroller.RecalculateVirtualArea();
            }
            
            // 4. Glyphs
            if (InitializationPass && slot.GlobalType.IsButton())
            {
                // Buttons get a glyph sized to their internal area on initialization passes.
                // GetGlyphIndex may adjust the size through its ref arguments; a result of -1
                // leads to a new glyph being generated and added, and any other index reuses the
                // stored glyph.
                DashSlotInternalArea button = slot as DashSlotInternalArea;
                if (button != null)
                {
                    DashArea area = button.GetInternalArea();

                    float w = area.Rect.Width;
                    float h = area.Rect.Height;

                    PGlyph bmp = null;
                    int GlyphIndex = GlyphCon.GetGlyphIndex(ref w, ref h);
                    // Select buttons are generated without the Normal and Disabled states, other
                    // buttons with all five states. In both cases the glyph's reference count
                    // grows by one for every button that takes it.
                    if (GlyphIndex == -1)
                    {
                        // generate glyph onsite
                        if (slot.GlobalType == SlotGlobalType.ButtonSelect)
                            bmp = new PGlyph("ToggleButton.SmallImage", new GlyphState[] { 
                                GlyphState.Hovered, 
                                GlyphState.Pressed,
                                GlyphState.PressedHovered
                            }, w, h, false);
                        else
                            bmp = new PGlyph("ToggleButton.SmallImage", new GlyphState[] { 
                                GlyphState.Normal, 
                                GlyphState.Hovered, 
                                GlyphState.Pressed,
                                GlyphState.PressedHovered,
                                GlyphState.Disabled
                            }, w, h, false);

                        GlyphIndex = GlyphCon.AddGlyph(bmp);
                    }
                    else
                        bmp = GlyphCon.GetGlyph(GlyphIndex);

                    // 2. Add reference
                    if (bmp != null)
                        bmp.RefCount++;

                    // 3. Add glyph to slot
                    slot.GlyphIndex = GlyphIndex;
                }
            }

            // Recurse
            if (slot.Children != null)
            {
                // ResetShifts runs before the children are laid out. The first child that returns
                // false ends the loop, and the false travels up to the root caller.
                slot.ResetShifts();

                foreach (DashSlot childslot in slot.Children)
                {
                    if (!RearrangeChildSlots_(childslot, true, AdjustEnabled, InitializationPass))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Walks the whole tree, hidden slots included, and recalculates the slider rectangles of
        /// every scroller with true. Render calls it once after layout has settled.
        /// </summary>
        protected void RecalculateSliderRect_(DashSlot slot)
        {
            DashScroller scroller = slot as DashScroller;
            if (scroller != null)
                scroller.RecalculateSliderRects(true);

            if (slot.Children != null)
                foreach (DashSlot childslot in slot.Children)
                    RecalculateSliderRect_(childslot);
        }

        /// <summary>
        /// Repeats the full layout pass from the root until one completes without changing a size;
        /// resetCount counts the attempts. Unlike Render, it neither rebuilds glyphs nor touches
        /// the shadow, and it always returns true.
        /// </summary>
        public bool Rearrange()
        {
            int resetCount = 1;

            while (!RearrangeChildSlots_(HostSlot, true, true, true))
            {
                resetCount++;
            }

            return true;
        }
        #endregion common: Initialization

        #region Initial rendering

        /// <summary>
        /// Draws one slot, without its children. Nothing happens for a null, hidden or non-viewable
        /// slot, for Mode None, or when the slot renders neither element group. Internal elements
        /// are drawn first, clipped to the internal area cut by the parent intersection; external
        /// elements follow, clipped to the parent intersection. The clip is reset at the end so the
        /// next slot starts unclipped. Mode is passed by ref, so DrawInternalElements can change
        /// the flags that DrawExternalElements then receives.
        /// </summary>
        public void RenderSlotElements(Graphics g, DashSlot slot, ref DashboardUpdateMode Mode)
        {
            if (slot == null)
                return;
            if (!slot.Visible)
                return;

            if (!slot.Viewable)
                return;

            if (Mode == DashboardUpdateMode.None)
                return;

            if (!slot.RenderExternalElements && !slot.RenderInternalElements)
                return;

            Rectangle entireRect = Rectangle.Empty;
            // With clipping on, an empty intersection with the parent means the slot lies fully
            // outside it, and nothing is drawn.
            if (Clipping)
                entireRect = slot.GetParentIntersection();

            if (!entireRect.IsEmpty || !Clipping)
            {
                // internal elements
                if (slot.RenderInternalElements)
                    if ((Mode & (DashboardUpdateMode.InternalLast | DashboardUpdateMode.Internal)) > 0) 
                    {
                        DashSlotInternalArea slotinternal = slot as DashSlotInternalArea;
                        if (slotinternal != null)
                        {
                            DashArea area = slotinternal.GetInternalArea();
                            Rectangle intersectRect = area.Rect;
                            if (Clipping)
                                intersectRect = Rectangle.Intersect(entireRect, area.Rect);

                            if (!intersectRect.IsEmpty)
                            {
                                g.SetClip(intersectRect);
                                slotinternal.DrawInternalElements(g, ref Mode);
                            }
                        }
                    }

                // external elements
                if (Clipping)
                    g.SetClip(entireRect);
                else
                    g.ResetClip();

                if (slot.RenderExternalElements)
                    if ((Mode & (DashboardUpdateMode.ExternalFirst | DashboardUpdateMode.External)) > 0)
                    {
                        slot.DrawExternalElements(g, Mode);
                    }

                g.ResetClip();
            }
        }

        /// <summary>
        /// Recursive renderer: the slot is drawn with Mode, then each viewable child gets its own
        /// mode. A child placed in the external area is fully redrawn whenever the parent's
        /// external part is. A child in the internal area gets the mode it inherits from the
        /// parent's internal redraw, plus any ExternalLast flag. A child whose mode ends up None is
        /// still visited, but nothing is drawn for it, and its own children receive None as well.
        /// </summary>
        protected void RenderSlot__(Graphics g, DashSlot slot, DashboardUpdateMode Mode)
        {
            RenderSlotElements(g, slot, ref Mode);

            if (slot != null)
            {
                if (!slot.Viewable)
                    return;

                if (slot.Children != null)
                    foreach (DashSlot childslot in slot.Children)
                    {
                        if (childslot.Viewable)
                        {
                            DashboardUpdateMode assignedMode = DashboardUpdateMode.None;

                            // BOUNDS INVALIDATION BLOCK
                            if ((Mode & (DashboardUpdateMode.ExternalFirst | DashboardUpdateMode.External)) > 0 &&
                                childslot.AlignArea.IsAlignedInExternalArea())
                            {
                                assignedMode |= DashboardUpdateMode.Full;
                            }
                            
                            if ((Mode & (DashboardUpdateMode.InternalLast | DashboardUpdateMode.Internal)) > 0 && 
                                childslot.AlignArea.IsAlignedInInternalArea())
                            {
                                assignedMode |= (childslot.GetInheritedRedrawMode(Mode));

                                // exclude uninvalidated if internal should be redrawn
                                if (assignedMode != DashboardUpdateMode.None)
                                         assignedMode |= (Mode & DashboardUpdateMode.ExternalLast);
                            }

                            RenderSlot__(g, childslot, assignedMode);
                        }
                    }
            }
        }

        /// <summary>
        /// Name-based overload; an unknown name draws nothing.
        /// </summary>
        protected void RenderSlot(string Name, DashboardUpdateMode Mode, bool DropEnabled = false)
        {
            DashSlot slot = GetSlot(Name);
            if (slot != null)
                RenderSlot(slot, Mode, DropEnabled);
        }

        /// <summary>
        /// Draws the slot's subtree into the shadow and, when DropEnabled is set and the slot is
        /// viewable, copies the slot's area straight to the window without waiting for a paint.
        /// Without a shadow bitmap, both steps do nothing.
        /// </summary>
        public void RenderSlot(DashSlot slot, DashboardUpdateMode Mode, bool DropEnabled = false)
        {
            if (slot == null)
                return;

            if (bitmapAreaShadow != null)
                using (Graphics g = Graphics.FromImage(bitmapAreaShadow))
                {
                    RenderSlot__(g, slot, Mode);
                }

            if (DropEnabled && slot.Viewable)
                Drop(slot);
        }

        // SHADOW RENDERING: Zero Slot Rendering Stage
        public void Render(DashboardUpdateMode Mode)
        {
            // Entry point for drawing the compound. A rebuild happens when Mode has Rebuild, when
            // there is no shadow, or when the entire rectangle differs from the stored size; only
            // the last two also recreate the bitmap. Example: Full|Rebuild at an unchanged size
            // lays out again and clears the existing bitmap but keeps it. Afterwards the root's
            // subtree is drawn into the shadow, and Refresh paints it.
            bool rebuild = false;
            bool complexResized = false;

            if ((Mode & DashboardUpdateMode.Rebuild) > 0)
                rebuild = true;

            // complex resize
            Rectangle entireRect = GetEntireRectangle();

            if (bitmapAreaShadow == null || entireRect.Width != SourceMasterClientWidth || entireRect.Height != SourceMasterClientHeight)
            {
                rebuild = true;
                complexResized = true;
            }

            // rebuild public rects (static) rectangles and rearrange (AdjustEnabled)
            if (rebuild)
            {
                // Each attempt rebuilds glyphs and fonts from scratch and runs one layout pass. At
                // most 11 passes run (tryCount 0 to 10); after that, processing continues with
                // whatever layout the last pass left.
                int tryCount = 0;
                do
                {
                    GlyphCon.DestroyContents();

                    // Glyph sizes follow the plot renderer's scale factor; without a plot, a
                    // factor of 1 is used.
                    if (MasterPlot != null)
                        GlyphCon.CreateBaseContents(MasterPlot.Renderer.ScaleFactor);
                    else
                        GlyphCon.CreateBaseContents(1);

                    string regularFontFamily = SystemFonts.MessageBoxFont.Name;
                    StringFormat sf = null;

                    // Fonts are set up only when a plot exists. The first renderer stamp's string
                    // format is used when one is present, otherwise null.
                    if (MasterPlot != null)
                    {
                        if (MasterPlot.Renderer.Stamp != null && MasterPlot.Renderer.Stamp.Count > 0)
                            sf = MasterPlot.Renderer.Stamp[0].StringFormat;

                        GlyphCon.InitFont(MasterPlot.Renderer.GraphicsOverride, regularFontFamily, sf);
                    }

                    // Set again on every attempt so the guard in RearrangeChildSlots_ never skips
                    // the pass below.
                    HostInitialized = true;

                    if (RearrangeChildSlots_(HostSlot, true, true, true))
                        break;

                    tryCount++;
                } 
                while (tryCount <= 10);

                // Derived compounds hook in here, once per rebuild after the layout loop, whether
                // or not the loop settled, and before slider rectangles, the shadow and glyph
                // bitmaps are produced.
                PostRebuild();
                RecalculateSliderRect_(HostSlot);

                // Shadow render must be executed last, after all recalculation are done
                if (complexResized)
                    RecreateShadow(entireRect);

                GlyphCon.DeployGlyphBitmaps();

                // the area no slot covers any more (below the last trend) is cleared
                if (bitmapAreaShadow != null)
                    using (Graphics g = Graphics.FromImage(bitmapAreaShadow))
                        g.Clear(GlobalBackColor);
            }

            // SHADOW: Other contents
            RenderSlot(HostSlot, Mode, false);
            // Refresh invalidates the control and repaints it at once, so OnPaint copies the
            // freshly drawn shadow before Render returns.
            Refresh();
        }
        #endregion Initial rendering

        #region Master-related updater

        /// <summary>
        /// Empty by default; see Render for when it is called.
        /// </summary>
        protected virtual void PostRebuild()
        {

        }

        /// <summary>
        /// Redraws only slots whose content depends on the master bounds. Such a slot first updates
        /// its dependent elements; for master and virtual scrollers, a recalculation adds the
        /// internal flags so the internal area is redrawn too. Recursion reaches only the children
        /// of slots named HOST or BIG, and they receive Mode with any flags already added for the
        /// current slot.
        /// </summary>
        public void RenderMasterSlots_(DashSlot slot, DashboardUpdateMode Mode)
        {
            // 1. Render particular slot (mouse pointed actually)
            // ** Not required at the moment.

            // 2. Render slots depending on master bounds
            if (slot.MasterBoundsAffected)
            {
                bool recalculated = slot.UpdateMasterBoundsAffectedElements();

                // fast/dirty compound to master upd
                if (slot.GlobalType == SlotGlobalType.ScrollMaster)
                {
                    if (recalculated)
                        Mode |= (DashboardUpdateMode.InternalLast | DashboardUpdateMode.Internal);
                }
                else
                    if (slot.GlobalType == SlotGlobalType.ScrollVirtual)
                    {
                        if (recalculated)
                            Mode |= (DashboardUpdateMode.InternalLast | DashboardUpdateMode.Internal);
                    }
                    
                RenderSlot(slot, Mode, false);
            }

            // 3. Render slots enclosed in special needy
            //    Inner render has no effect on Timeline (gray-green button area tested).
            if (slot.Name == "HOST" || slot.Name == "BIG")
                if (slot.Children != null)
                    foreach (DashSlot childslot in slot.Children)
                        {
                            RenderMasterSlots_(childslot, Mode);
                        }
        }

        #endregion Master-related updater

        #region On activities

        /// <summary>
        /// Copies the slot's whole area from the shadow to the window at the same position, outside
        /// the paint cycle. The source and destination rectangles match because shadow and client
        /// coordinates coincide.
        /// </summary>
        private void Drop(DashSlot slot)
        {
            if (Handle != IntPtr.Zero)
            {
                using (Graphics g = Graphics.FromHwnd(Handle))
                {
                    Rectangle entireRect = slot.WholeArea.Rect;

                    if (bitmapAreaShadow != null)
                    {
                        g.DrawImage(bitmapAreaShadow, entireRect, entireRect, GraphicsUnit.Pixel);
                    }
                }
            }
        }

        /// <summary>
        /// Raised when a master scroll starts, moves or ends; the args carry the compound's
        /// MasterBounds clone together with the status.
        /// </summary>
        public event ScrollStatusChangeEventHandler EventScrollMasterStatusChange;
        protected void PerformChangeMasterScrollStatus(DashSlot parentslot, ScrollStatus Status)
        {
            if (EventScrollMasterStatusChange != null)
            {
                ScrollStatusChangeEventArgs e = new ScrollStatusChangeEventArgs(MasterBounds, Status);

                EventScrollMasterStatusChange(this, e);
            }
        }

        // Drop Shadow
        protected override void OnPaint(PaintEventArgs e)
        {
            // Copies only the invalidated rectangle from the shadow; with no shadow, nothing is
            // painted at all.
            if (bitmapAreaShadow != null)
            {
                e.Graphics.DrawImage(bitmapAreaShadow, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // Do not call default paint procedure
        }

        #endregion On activities

        #region Mouse handling

        #region Master scrolling support

        /// <summary>
        /// Returns the stored clone, or null before any non-null bounds have been set.
        /// </summary>
        public ScrollPositionBoundsDual GetMasterPositionBoundsDual()
        {
            return MasterBounds;
        }

        /// <summary>
        /// Gives the same MasterBounds instance to every master scroller in the tree, visible or
        /// not, and recalculates their slider rectangles with false, whereas the rebuild path
        /// passes true.
        /// </summary>
        private void SetMasterBounds_(DashSlot slot)
        {
            //target
            DashScroller scroller = slot as DashScroller;
            if (scroller != null)
                if (scroller.GlobalType == SlotGlobalType.ScrollMaster)
                {
                        scroller.SetMasterScrollBounds(MasterBounds);
                        scroller.RecalculateSliderRects(false);
                }

            if (slot.Children != null)
                foreach (DashSlot childslot in slot.Children)
                {
                    SetMasterBounds_(childslot);
                }
        }

        /// <summary>
        /// A null argument is ignored and the previous bounds stay. Otherwise a clone is stored in
        /// place of the caller's instance and pushed to all master scrollers.
        /// </summary>
        public void SetMasterBounds(ScrollPositionBoundsDual masterbounds)
        {
            if (masterbounds != null)
            {
                MasterBounds = masterbounds.Clone() as ScrollPositionBoundsDual;

                SetMasterBounds_(HostSlot);
            }
        }

        #endregion Master scrolling support

        #region Scroller-specific data

        /// <summary>
        /// Shortcut for modes that need no position or delta.
        /// </summary>
        internal void ChangeScrollerBounds(DashScroller scroller, SliderChangeBoundsMode mode, ScrollStatus status)
        {
            ChangeScrollerBounds(scroller, mode, 0, 0, 0, status);
        }

        /// <summary>
        /// Moves a scroller's slider as the mode demands and redraws only when the bounds actually
        /// changed. Custom scrollers redraw themselves. The TELESCOPE master scroller also
        /// recalculates its slider rectangles; other master scrollers redraw every master-dependent
        /// slot. Virtual scrollers only refresh, and other types do nothing. Master scrollers in
        /// Drag mode also raise the scroll status event, so dependents follow while dragging.
        /// </summary>
        internal virtual void ChangeScrollerBounds(DashScroller scroller, SliderChangeBoundsMode mode, int X = 0, int Y = 0, int Delta = 0, ScrollStatus status = ScrollStatus.Repaint)
        {
            if (scroller == null) 
                return;

            bool boundsReCalculated = scroller.UpdateSliderBoundsPosition(mode, X, Y, Delta);

            if (boundsReCalculated)
            {
                switch (scroller.GlobalType)
                {
                    default:
                        return;
                    case SlotGlobalType.ScrollCustom:
                        RenderSlot(scroller, DashboardUpdateMode.Internal, false);
                        Refresh();
                        break;

                    case SlotGlobalType.ScrollMaster:
                        {
                            if (scroller.Name == "TELESCOPE")
                            {
                                scroller.RecalculateSliderRects(true);
                                RenderSlot(scroller, DashboardUpdateMode.Internal, false);
                                Refresh();
                                if (scroller.UpdateDependentContentMode == DashSlotUpdateDependentContentMode.Drag)
                                    PerformChangeMasterScrollStatus(CapturedSlot, status);
                            }
                            else
                            {
                                RenderMasterSlots_(HostSlot, DashboardUpdateMode.Internal);
                                Refresh();

                                if (scroller.UpdateDependentContentMode == DashSlotUpdateDependentContentMode.Drag)
                                    PerformChangeMasterScrollStatus(CapturedSlot, status);
                            }

                        }
                        break;

                    case SlotGlobalType.ScrollVirtual:
                        Refresh();
                        break;
                }

                return;
            }

        }

        #endregion Scroller-specific data

        #region  common: Mouse CORE
        /// <summary>
        /// Updates ActiveSlots state
        /// </summary>
        /// <param name="Slot">Slot that needs update active slots</param>
        /// <returns>true if active slots are updated.</returns>
        private bool ProcessMouseDown_(DashSlot slot, MouseEventArgs e)
        {
            // Searches for the deepest slot under the point that reports a feature and acts on it;
            // true tells the parent to stop. A slot that cannot detect features at the point is
            // skipped together with its subtree. Children are tried first, in order, so inner
            // slots win over their parents.
            if (!slot.CanDetectFeatures(e.X, e.Y))
                return false;

            bool childClicked = false;
            if (slot.Children != null)
                foreach (DashSlot childslot in slot.Children)
                {
                    if (ProcessMouseDown_(childslot, e))
                    {
                        childClicked = true;
                        break;// must not go any deeper
                    }
                }

            if (!childClicked)
            {
                FeatureContext context = FeatureContext.LeftMouseButton;
                if (e.Button == MouseButtons.Right)
                    context = FeatureContext.RightMouseButton;

                DashSlotFeature feature = slot.GetFeature(e.X, e.Y, context);
                if (feature != DashSlotFeature.None)
                {
                    // PointedSlot becomes the slot itself or its nearest DashScrollerWithFillers
                    // ancestor, or null when there is none.
                    PointedSlot = GetSelectableSlot_(slot) as DashScrollerWithFillers;

                    // analyzing context menu
                    if (e.Button == MouseButtons.Right)
                    {
                        // A right click only captures the slot and stores the feature, even on a
                        // disabled slot; the context menu is requested on mouse up.
                        CapturedSlot = slot;
                        CapturedSlot.ActiveFeature = feature;
                        childClicked = true;
                        return childClicked;
                    }

                    // Left clicks act only on enabled slots. Hot-area features also require
                    // IsValid; margin features do not.
                    if (e.Button == MouseButtons.Left && slot.Enabled)
                    {
                        // clicked successfully - all of the features requiring change within
                        if (slot.IsValid)
                            switch (feature)
                            {
                                // Starting a body drag: Capture records the active feature set by
                                // the last mouse move. The slot is redrawn and copied to the
                                // screen, and one move at the same point applies the drag state
                                // and cursor before master listeners are told a scroll starts.
                                case DashSlotFeature.HotAreaBody:
                                    slot.Capture(e.X, e.Y, slot.ActiveFeature);
                                    CapturedSlot = slot;
                                    RenderSlot(slot, DashboardUpdateMode.Internal, true);

                                    // redraw slot
                                    ProcessMouseMove(e.X, e.Y, true);

                                    if (slot.GlobalType == SlotGlobalType.ScrollMaster)
                                        PerformChangeMasterScrollStatus(slot, ScrollStatus.Start);

                                    slot.FireHotAreaBodyMouseDown(e.Clicks);

                                    childClicked = true;
                                    return childClicked;

                                case DashSlotFeature.HotAreaBeginBorder:
                                case DashSlotFeature.HotAreaEndBorder:
                                    slot.Capture(e.X, e.Y, slot.ActiveFeature);
                                    CapturedSlot = slot;
                                    RenderSlot(slot, DashboardUpdateMode.Internal, true);

                                    // redraw slot
                                    ProcessMouseMove(e.X, e.Y, true);

                                    childClicked = true;
                                    return childClicked;

                                // A single click pages toward the beginning, and a double click
                                // (Clicks == 2) jumps to the clicked point, so the first click of
                                // a double click has already paged once. HotAreaAfter mirrors this
                                // toward the end.
                                case DashSlotFeature.HotAreaBefore:
                                    if (e.Clicks == 2)
                                        ChangeScrollerBounds(slot as DashScroller, SliderChangeBoundsMode.EntireJump, e.X, e.Y, 0, ScrollStatus.Repaint);
                                    else
                                        ChangeScrollerBounds(slot as DashScroller, SliderChangeBoundsMode.EntirePageToBegin, 0, 0, 0, ScrollStatus.Repaint);

                                    childClicked = true;
                                    return childClicked;

                                case DashSlotFeature.HotAreaAfter:
                                    if (e.Clicks == 2)
                                        ChangeScrollerBounds(slot as DashScroller, SliderChangeBoundsMode.EntireJump, e.X, e.Y, 0, ScrollStatus.Repaint);
                                    else
                                        ChangeScrollerBounds(slot as DashScroller, SliderChangeBoundsMode.EntirePageToEnd, 0, 0, 0, ScrollStatus.Repaint);

                                    childClicked = true;
                                    return childClicked;
                            }

                        // here we support individual something
                        switch (feature)
                        {
                            // Margin drags record the vertical mouse position at mouse down. The
                            // BIG slot's height drag adds it as an offset so the edge does not
                            // jump.
                            case DashSlotFeature.MarginBegin:
                            case DashSlotFeature.MarginEnd:
                            case DashSlotFeature.MarginHighlight:
                            case DashSlotFeature.MarginShadow:
                                slot.Capture(e.X, e.Y, slot.ActiveFeature);
                                slot.HotAreaCaptureLocation = e.Y;
                                CapturedSlot = slot;

                                // redraw slot
                                ProcessMouseMove(e.X, e.Y, true);
                                childClicked = true;
                                return childClicked;
                        }
                    }
                } // feature != none
            }// !childclicked

            return childClicked;
        }

        /// <summary>
        /// Walks up through the parents until a DashScrollerWithFillers is found; null when the
        /// root is passed without finding one.
        /// </summary>
        protected DashSlot GetSelectableSlot_(DashSlot Slot)
        {
            if (Slot is DashScrollerWithFillers)
                return Slot;
            else
                if (Slot.ParentSlot != null)
                    return GetSelectableSlot_(Slot.ParentSlot);
                else
                    return null;
        }


        /// <summary>
        /// PointedSlot is cleared first, so it stays null unless this press hits a feature.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            PointedSlot = null;
            ProcessMouseDown_(HostSlot, e);
        }

        // ON Capture OR common moves
        private void ProcessMouseMoveCaptured(DashSlot slot, int X, int Y, ref DashSlotCursorMode CursorMode, bool Initial)
        {
            // While a slot is captured, moves go only to it. Body and border drags become
            // EntireDrag, BeginDrag or EndDrag on scrollers. Then the current value of master
            // scrollers and of the TIMELINE virtual scroller is recalculated, and the tooltip
            // follows the slot's tooltip mode.
            if (slot.ActiveFeature == DashSlotFeature.HotAreaBody || slot.ActiveFeature == DashSlotFeature.HotAreaBeginBorder || slot.ActiveFeature == DashSlotFeature.HotAreaEndBorder)
            {
                if (slot.GlobalType.IsScroller())
                {
                    DashScroller target = slot as DashScroller;

                    if (target != null)
                    {
                        SliderChangeBoundsMode mode = SliderChangeBoundsMode.EntireDrag;
                        if (slot.ActiveFeature == DashSlotFeature.HotAreaBeginBorder)
                            mode = SliderChangeBoundsMode.BeginDrag;
                        else if (slot.ActiveFeature == DashSlotFeature.HotAreaEndBorder)
                            mode = SliderChangeBoundsMode.EndDrag;

                        ChangeScrollerBounds(target, mode, X, Y, 0, ScrollStatus.Scroll);

                        if (target.GlobalType == SlotGlobalType.ScrollMaster)
                            UpdateSingleCurrentValue(target, false, false);
                        else if (target.GlobalType == SlotGlobalType.ScrollVirtual && target.Name == "TIMELINE")
                            UpdateSingleCurrentValue(target, false, false);

                        if (slot.ToolTipMode == TipControlMode.Dynamic)
                            UpdateDynamicToolTip(target);
                        else
                            HideToolTip();
                    }
                }
            }
            else if ((slot.ActiveFeature & DashSlotFeature.MarginAny) > 0)
            {
                // Dragging a margin of BIG resizes the compound using the screen mouse position:
                // the parent's height, minus the mouse's offset below the parent's top, plus the
                // offset recorded at mouse down. Example: a parent 600 high, the mouse 450 below
                // its top and an offset of 5 give 155, so moving up makes the compound taller.
                if (slot.Name == "BIG")
                {
                    if (MasterPlot != null)
                    {
                        Point mp = Control.MousePosition;
                        Point absolute = new Point(mp.X, mp.Y);

                        Control parentControl = Parent;
                        if (parentControl != null)
                        {
                            Point screenParentTopLeft = parentControl.PointToScreen(Point.Empty);

                            // Drag height direction depends on anchor.
                            // Increase height as mouse moves up relative to its original position (detected in MouseDown).
                            int newHeight = parentControl.Height - (absolute.Y - screenParentTopLeft.Y) + slot.HotAreaCaptureLocation;

                            bool isChanged = UpdateHeight(newHeight, parentControl.Height, true);
                            // The plot is resized only when UpdateHeight reports an actual height
                            // change.
                            if (isChanged)
                                MasterPlot.ComplexResize();
                        }

                    }
                }
                else
                {
                    // STATIC SLOT - BOTTOM MARGIN ADJUSTS ITS OWN HEIGHT
                    DashScrollerTrend slotparent = slot as DashScrollerTrend;
                    // Other margin drags set a trend's width in unscaled units: the distance from
                    // the slot top divided by the system scale factor, e.g. 180 pixels at 1.5
                    // gives 120. The value stored by the layout is read back, scaled into
                    // FixedWideness, and followed by a full rebuilding render.
                    int value = (int)((float)(Y - slot.WholeArea.Rect.Y) / Pars.SystemScaleFactor);

                    slotparent.Layout.KindPars.SetCommonWidenesss(value);
                    slotparent.Layout.Wideness = slotparent.Layout.KindPars.CommonWideness;

                    slot.FixedWideness = Pars.GetScaledPixels(slotparent.Layout.Wideness);

                    slot.WholeArea.Rect = slot.Fit();

                    // redraw entire area
                    DashboardUpdateMode updmode = DashboardUpdateMode.Full | DashboardUpdateMode.Rebuild;
                    Render(updmode);
                }
            }
            
            // The cursor follows the captured feature even when the pointer leaves the slot.
            CursorMode = slot.GetCursorMode(slot.ActiveFeature);
        }

        /// <summary>
        /// And ALSO this function calculates ActiveSlots changes after mouse is moved at least 1 pixel.
        /// </summary>
        /// <returns>Slot that is pointed by current mouse location.</returns>
        private DashSlot ProcessMouseMove_(DashSlot slot, int X, int Y, ref DashSlotCursorMode CursorMode)
        {
            // Returns the slot under the point that reports a feature, searching children first.
            // An enabled slot that no child claims always runs the self check, even with the point
            // outside it; the feature is then None, which clears a previous one.
            bool possibilityToDetectFeatures = slot.CanDetectFeatures(X, Y);

            // 1. Recurse childs (normal recurse scan)
            DashSlot idslot = null;
            if (possibilityToDetectFeatures && slot.Children != null)
                foreach (DashSlot childslot in slot.Children)
                {
                    DashSlot trslot = ProcessMouseMove_(childslot, X, Y, ref CursorMode);
                    if (trslot != null)
                    {
                        idslot = trslot;
                        break;
                    }
                }

            // 2. If child not found, try detect features on self
            if (idslot == null && slot.Enabled)
            {
                // use left button border detection feature only (is absent if slot in IsValid mode)
                DashSlotFeature prevFeature = slot.ActiveFeature;
                DashSlotFeature newFeature = DashSlotFeature.None;
                if (possibilityToDetectFeatures)
                    newFeature = slot.GetFeature(X, Y, FeatureContext.LeftMouseButton);

                bool featureChanged = prevFeature != newFeature;

                // Valid slots store the new feature and, on a change, redraw: Full when the
                // feature type changes, otherwise internal only (plus InternalLast for
                // non-scrollers). Whole-area detection with no feature or a whole-area feature
                // skips the redraw, and redraws happen only when the old or new feature has an
                // active-area bit.
                if (slot.IsValid)
                {
                    slot.ActiveFeature = newFeature;

                    if (featureChanged)
                    {
                        DashboardUpdateMode rm = DashboardUpdateMode.None;

                        if ((prevFeature & DashSlotFeature.IsTypeMask) != (newFeature & DashSlotFeature.IsTypeMask))
                            rm = DashboardUpdateMode.Full;
                        else
                            if (slot.GlobalType.IsScroller())
                                rm = DashboardUpdateMode.Internal;
                            else
                                rm = DashboardUpdateMode.InternalLast | DashboardUpdateMode.Internal;

                        bool featureNotAssigned = slot.LeftFeatureDetection == DashSlotFeature.WholeArea &&
                            (newFeature == DashSlotFeature.None || newFeature == DashSlotFeature.WholeArea);

                        if (!featureNotAssigned)
                            if ((newFeature & DashSlotFeature.IsActiveAreaMask) > 0 || (prevFeature & DashSlotFeature.IsActiveAreaMask) > 0)
                                RenderSlot(slot, rm, true);
                    }

                    if (newFeature != DashSlotFeature.None)
                    {
                        idslot = slot;
                        CursorMode = slot.GetCursorMode(newFeature);
                    }

                    // Static tooltips are refreshed only when the feature changes, so moving
                    // within one feature does not query the text again.
                    if (featureChanged)
                        if (slot.ToolTipMode == TipControlMode.Static)
                            UpdateStaticToolTip(slot);
                        else
                            HideToolTip();
                }
                else
                {
                    // Slots that are not valid store only margin features as active, so their
                    // margins can still be dragged.
                    if ((newFeature & DashSlotFeature.MarginAny) > 0)
                        slot.ActiveFeature = newFeature;

                    if (newFeature != DashSlotFeature.None)
                    {
                        idslot = slot;
                        CursorMode = slot.GetCursorMode(newFeature);
                    }

                    if (featureChanged)
                        HideToolTip();
                }
            }

            return idslot;
        }

        /// <summary>
        /// Resets and redraws every slot in the subtree that has an active feature, except
        /// ExcludedSlot; passing null clears all of them.
        /// </summary>
        private void ClearFeature_(DashSlot slot, DashSlot ExcludedSlot)
        {
            if (slot != ExcludedSlot && slot.ActiveFeature != DashSlotFeature.None)
            {
                slot.ActiveFeature = DashSlotFeature.None;
                RenderSlot(slot, DashboardUpdateMode.Full, true);
            }

            if (slot.Children != null)
                foreach (DashSlot childslot in slot.Children)
                {
                    ClearFeature_(childslot, ExcludedSlot);
                }
        }

        // ON MOUSE MOVE CATCH
        private void ProcessMouseMove(int X, int Y, bool Initial)
        {
            DashSlotCursorMode cc = DashSlotCursorMode.Default;

            // Captured moves skip hit testing. Otherwise the tree is hit-tested, features on every
            // other slot are cleared, and the hit slot is remembered for mouse leave.
            if (CapturedSlot != null)
            {
                ProcessMouseMoveCaptured(CapturedSlot, X, Y, ref cc, Initial);
            }
            else
            {
                DashSlot idd = ProcessMouseMove_(HostSlot, X, Y, ref cc);

                // If pointed slot was changed
                ClearFeature_(HostSlot, idd);
                hoveredSlot = idd;
            }

            // Any cursor mode not listed falls back to the default arrow.
            switch (cc)
            {
                default:
                    this.Cursor = Cursors.Default;
                    return;
                case DashSlotCursorMode.BorderDetectHorizontal:
                    this.Cursor = Cursors.SizeWE;
                    return;
                case DashSlotCursorMode.BorderDetectVertical:
                    this.Cursor = Cursors.SizeNS;
                    return;
                case DashSlotCursorMode.Hand:
                    this.Cursor = Cursors.Hand;
                    return;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Repeated move events at the same position are ignored, so features and redraws are
            // not worked out again.
            if (e.Location != OldMouseLocation)
            {
                ProcessMouseMove(e.X, e.Y, false);
                OldMouseLocation = e.Location;
            }
        }

        /// <summary>
        /// Ends a capture; without a captured slot it does nothing. It releases the slot, sends End
        /// for master scrollers, fires body mouse up and reports a width change after a
        /// MarginShadow drag. A right click on the whole or internal area raises a context-menu
        /// change with the click point when a session is bound and it is not a components session.
        /// Two hit-test passes then refresh features under the pointer, and the slot is redrawn and
        /// copied to the screen before the capture is cleared.
        /// </summary>
        protected void ProcessMouseUp(MouseEventArgs e)
        {
            if (CapturedSlot != null)
            {
                DashSlot activeslot = CapturedSlot;
                activeslot.Release();

                if (activeslot.GlobalType == SlotGlobalType.ScrollMaster)
                    PerformChangeMasterScrollStatus(activeslot, ScrollStatus.End);

                if (activeslot.ActiveFeature == DashSlotFeature.HotAreaBody)
                    activeslot.FireHotAreaBodyMouseUp(e.Clicks);

                if (activeslot.ActiveFeature == DashSlotFeature.MarginShadow)
                {
                    FireDashboardChanged(DashBoardChangeType.WidenessChanged );
                }

                if (e.Button == MouseButtons.Right )
                    if (activeslot.ActiveFeature == DashSlotFeature.WholeArea || activeslot.ActiveFeature == DashSlotFeature.InternalArea)
                    {
                        if (BoundSession != null && !BoundSession.IsComponents)
                            FireDashboardChanged(DashBoardChangeType.ContextMenu , activeslot, e.X, e.Y);
                    }

                DashSlotCursorMode cc = DashSlotCursorMode.Default;
                ProcessMouseMove_(HostSlot, e.X, e.Y, ref cc);
                ProcessMouseMove_(activeslot, e.X, e.Y, ref cc);

                RenderSlot(activeslot, DashboardUpdateMode.Internal, true);
                HideToolTip();

                CapturedSlot = null;

            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            ProcessMouseUp(e);
        }

        /// <summary>
        /// Clears every active feature in the subtree and copies the subtree's area to the window.
        /// </summary>
        private void ProcessLeave(DashSlot TargetSlot)
        {
            ClearFeature_(TargetSlot, null);
            Drop(TargetSlot);
        }

        #endregion  common: Mouse CORE
        /// <summary>
        /// Indicates if Mouse Cursor is moved above the compound (not it's parent).
        /// </summary>
        public bool AreaHovered{ get; set; }

        protected override void OnMouseEnter(EventArgs e)
        {
            AreaHovered = true;
        }

        /// <summary>
        /// Clears features on the captured slot, on the last hovered slot and then on the whole
        /// tree, drops the capture and resets the stored location so the next move is always
        /// handled.
        /// </summary>
        private void _MouseLeave()
        {
            if (CapturedSlot != null)
                ProcessLeave(CapturedSlot);

            if (hoveredSlot != null)
                ProcessLeave(hoveredSlot);

            ProcessLeave(HostSlot);
            CapturedSlot = null;
            OldMouseLocation = Point.Empty;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            AreaHovered = false;

            _MouseLeave();
        }

        #endregion Mouse handling

        #region Mouse Wheel handling

        /// <summary>
        /// Derived compounds return the scroller the wheel should act on; the base class has none.
        /// </summary>
        public virtual DashScroller GetMouseWheelSlot()
        {
            return null;
        }

        /// <summary>
        /// False for a null slot or when the scroller does not handle the wheel.
        /// </summary>
        public virtual bool ProcessMouseWheel(DashScroller Slot, int dir, bool ControlPressed, bool ShiftPressed)
        {
            if (Slot == null) 
                return false;

            if (Slot.ProcessMouseWheel(dir, ControlPressed, ShiftPressed))
                return true;

            return false;
        }

        #endregion Mouse Wheel handling

        #region Syncing with control

        /// <summary>
        /// Last slot found under the mouse without a capture; mouse leave clears its features.
        /// </summary>
        private DashSlot hoveredSlot = null;

        // managing Custom
        public event DashBoardButtonEventHandler EventCustomButtonDown;

        /// <summary>
        /// Relays the button event with the compound as sender; does nothing without subscribers.
        /// </summary>
        public void OnCustomButtonDown(object sender, DashBoardButtonEventArgs e)
        {
            if (EventCustomButtonDown != null)
                EventCustomButtonDown(this, e);
        }

        public event DashBoardButtonEventHandler EventCustomButtonUp;

        public void OnCustomButtonUp(object sender, DashBoardButtonEventArgs e)
        {
            if (EventCustomButtonUp != null)
                EventCustomButtonUp(this, e);
        }

        #endregion Syncing with control

        #region Function-polution support

        /// <summary>
        /// Derived compounds count a session's samples; the base class reports none.
        /// </summary>
        public virtual long GetTotalSampleCount(Session session)
        {
            return 0;
        }

        /// <summary>
        /// Uses the session taken from the plot in SetMasterPlot.
        /// </summary>
        public virtual long GetTotalSampleCount()
        {
            return GetTotalSampleCount(BoundSession);
        }

        #endregion Function-polution support

        #region Update functions

        public virtual void UpdateAllButtons(bool RenderEnabled)
        {
        }

        /// <summary>
        /// An invalid scroller is treated as a recalculation error, and its current value is reset.
        /// A None result means nothing changed and returns early; any other result keeps the
        /// recalculated value.
        /// </summary>
        public virtual void UpdateSingleCurrentValue(DashScroller scroller, bool Forced, bool RedrawEnabled)
        {
            CurrentValueRecalculateResult crcre = CurrentValueRecalculateResult.None;

            if (scroller.IsValid)
            {
                // 2. Recalculate
                crcre = scroller.RecalculateCurrentValue(Forced);
            }
            else
                crcre = CurrentValueRecalculateResult.Error;

            if (crcre == CurrentValueRecalculateResult.None)
                return;

            // 3. Show error

            if (crcre == CurrentValueRecalculateResult.Error)
            {
                scroller.ResetCurrentValue();
            }
        }

        #endregion Update functions

        #region Tooltip support
        private void CreateToolTip()
        {
            etip = new EnhancedToolTip(this);
        }

        private void DestroyToolTip()
        {
            if (etip != null)
            {
                etip.Destroy();
                etip = null;
            }
        }

        /// <summary>
        /// Shows the scroller's current text as a dynamic tooltip; null text hides a tooltip that
        /// is showing.
        /// </summary>
        private void UpdateDynamicToolTip(DashScroller scroller)
        {
            if (etip == null)
                return;

            string result = null;
            string title = null;
            UpdateToolTipText(scroller, ref result, ref title);

            if (result != null)
                etip.Activate(result, title, TipControlMode.Dynamic);

            if (result == null)
                if (etip.Activated)
                    etip.Activate(null, null, TipControlMode.Dynamic);
        }

        /// <summary>
        /// By default the text is the scroller's current-value tooltip with no title; derived
        /// compounds may supply both.
        /// </summary>
        protected virtual void UpdateToolTipText(DashScroller scroller, ref string _toolTipText, ref string _title)
        {
            _toolTipText = scroller.CurrentValueToolTipText;
            _title = null;
        }

        private void UpdateStaticToolTip(DashSlot slot)
        {
            if (etip == null)
                return;

            string text = null;

            if (slot.ToolTipMode == TipControlMode.Static)
                text = GetStaticSlotToolTipText(slot);

            if (text != null)
                etip.Activate(text, null, TipControlMode.Static);
            else if (etip.Activated)
                etip.Activate(null, null, TipControlMode.Static);
        }

        /// <summary>
        /// Hiding is done by activating the tooltip with null text, and only when it is showing.
        /// </summary>
        private void HideToolTip()
        {
            if (etip == null)
                return;

            if (etip.Activated)
                etip.Activate(null, null, TipControlMode.Static);
        }

        /// <summary>
        /// A slot's own ToolTipText wins. Otherwise stretch slots get resource strings, the listed
        /// button types get none, and all other types get a generic text built from the slot.
        /// </summary>
        protected virtual string GetStaticSlotToolTipText(DashSlot slot)
        {
            if (slot.ToolTipText != null)
                return slot.ToolTipText;
            else
            {
                string tipText = null;
                switch (slot.GlobalType)
                {
                    case SlotGlobalType.StretchUp:
                        tipText = GetResourceString("Menu_Telescope_StretchDown");
                        break;
                    case SlotGlobalType.StretchDown:
                        tipText = GetResourceString("Menu_Telescope_StretchUp");
                        break;
                    case SlotGlobalType.ButtonCustom:
                        break;
                    case SlotGlobalType.ButtonBegin:
                        break;
                    case SlotGlobalType.ButtonEnd:
                        break;
                    default:
                        tipText = "STATIC TIP FOR " + slot.ToString();
                        break;
                }

                return tipText;

            }
        }

        #endregion Tooltip support

        #region Compound-parent communication

        public event DashBoardChangedEventHandler EventDashboardChanged;

        /// <summary>
        /// Packs the change with the bound session into event args; X and Y stay -1 when no
        /// position applies, and nothing is raised without subscribers.
        /// </summary>
        internal void FireDashboardChanged(DashBoardChangeType ChangeType, DashSlot TargetSlot = null, int X = -1, int Y = -1)
        {
            if (EventDashboardChanged != null)
            {
                DashBoardChangedEventArgs e = new DashBoardChangedEventArgs(BoundSession, ChangeType, TargetSlot, X, Y);
                EventDashboardChanged(this, e);
            }
        }

        #endregion Compound-parent communication
    }
}
