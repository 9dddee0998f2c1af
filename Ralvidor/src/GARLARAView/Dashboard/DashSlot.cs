/*
 * Arranges dashboard slots in a tree of nested rectangles. AddChild links a parent to its
 * children, and the recursive members (GetSlot, Destroy_, _SetVisible, _SetEnabled, OffsetArea)
 * walk that tree depth first. For layout, Fit cuts this slot's rectangle out of an area of the
 * parent by moving that area's shift counters. RecalculatePhysicalAreas then splits the rectangle
 * into margin strips along the slot's orientation. Hit testing first clips the point to the region
 * the ancestors leave visible, then GetFeature_ checks margins and the whole area for each mouse
 * button. Capture and Release record and clear where a drag began along the slot's length.
 */
namespace Ralvidor.GARLARAView.Dashboard
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using Ralvidor.CommonData;

	public class DashSlot : DashSlotBase
	{
		/// <summary>
		/// Set by AddChild, and null on the root; GetParentIntersection stops climbing at null,
		/// while Fit reads it with no null check, so Fit needs a parent.
		/// </summary>
		public DashSlot ParentSlot;
		public DashSlotAutoSizeMode AutoSizeMode;
		/// <summary>
		/// Stays null until the first AddChild and is set back to null by Destroy_, so every
		/// traversal checks for null first.
		/// </summary>
		public List<DashSlot> Children;
		public bool Viewable;
		/// <summary>
		/// Decides which axis counts as length: Horizontal uses width for length and height for
		/// wideness, Vertical the reverse; Fit may overwrite it to match AlignMode.
		/// </summary>
		public DashSlotOrientation Orientation = DashSlotOrientation.Horizontal;
		public TipControlMode ToolTipMode;
		public string ToolTipText;

		/// <summary>
		/// Begin and end margins are measured along the length axis, highlight and shadow across
		/// the wideness; RecalculatePhysicalAreas clamps negative values to 0.
		/// </summary>
		public int MarginBeginLength;
		public int MarginEndLength;
		public int MarginHighlightWideness;
		public int MarginShadowWideness;
		public int WholeAreaWidenessMin;
		public int WholeAreaWidenessMax;
		/// <summary>
		/// Picks which area of the parent, through GetArea, this slot is laid out in by Fit and
		/// clipped to by GetParentIntersection.
		/// </summary>
		public SlotAlignArea AlignArea;
		/// <summary>
		/// Fit subtracts this from the y of Top and Bottom children aligned in VirtualDataArea,
		/// only when this slot, as their parent, is Vertical.
		/// </summary>
		public int ContentsVirtualOffset;
		public int OwnVirtualOffset;
		/// <summary>
		/// Thickness Fit gives a docked slot; 0 means 16 pixels.
		/// </summary>
		public int FixedWideness;
		/// <summary>
		/// Used by Fit for Left and Right docking only: a positive value centres a strip of this
		/// height, and 0 or less takes the full free height.
		/// </summary>
		public int FixedLength;
		public bool MarginsTransparent;

		public DashSlotFeature ActiveFeature;
		/// <summary>
		/// Bit flags that choose which features GetFeature_ tests on a left or right click.
		/// </summary>
		public DashSlotFeature LeftFeatureDetection;
		public DashSlotFeature RightFeatureDetection;
		protected bool Captured;

		bool _visible = true;
		/// <summary>
		/// When false, a parent's Enabled change stops at this slot and does not reach its subtree.
		/// </summary>
		public bool InheritParentEnabled = true;
		bool _enabled = true;

		/// <summary>
		/// Rebuilt by RecalculatePhysicalAreas; Empty means no strip, and the draw helpers skip
		/// empty rectangles.
		/// </summary>
		internal Rectangle MarginBeginRect = Rectangle.Empty;
		internal Rectangle MarginEndRect = Rectangle.Empty;
		internal Rectangle MarginHighlightRect = Rectangle.Empty;
		internal Rectangle MarginShadowRect = Rectangle.Empty;
		public int BorderThickness = 5;
		/// <summary>
		/// The full rectangle, plus the shift counters that children's Fit calls use up.
		/// </summary>
		internal DashArea WholeArea = new DashArea();

		public DashSlotArrangementAlignMode AlignMode = DashSlotArrangementAlignMode.Fill;
		public int GlyphIndex = -1;
		public bool RenderExternalElements = true;
		public bool RenderInternalElements = true;
		public DashSlotUpdateDependentContentMode UpdateDependentContentMode = DashSlotUpdateDependentContentMode.Drag;

		/// <summary>
		/// The drag start coordinate along the length, or -1 while not captured.
		/// </summary>
		internal int HotAreaCaptureLocation = -1;
		
		public DashSlot(DashboardCompound Board) : base(Board)
		{
		}
		
		/// <summary>
		/// Nothing checks for duplicates: a slot added twice appears twice, and a slot moved here
		/// from another parent stays in that parent's list.
		/// </summary>
		public void AddChild(DashSlot slot)
		{
			if (Children == null)
				Children = new List<DashSlot>();
			slot.ParentSlot = this;
			Children.Add(slot);
		}

		/// <summary>
		/// Pre-order depth-first search: this slot is tested before its children, so with duplicate
		/// names the first found in that order wins; returns null when none match.
		/// </summary>
		public DashSlot GetSlot(string name)
		{
			if (Name == name)
				return this;
			if (Children != null)
			{
				foreach (DashSlot childslot in Children)
				{
					DashSlot slot = childslot.GetSlot(name);
					if (slot != null)
						return slot;
				}
			}
			return null;
		}

		protected virtual void DestroyContents()
		{
		}

		/// <summary>
		/// Destroys this slot's own contents before its children's, then drops the list; the
		/// children's ParentSlot links are left as they are.
		/// </summary>
		protected virtual void Destroy_()
		{
			DestroyContents();
			if (Children != null)
			{
				foreach (DashSlot childslot in Children)
					childslot.Destroy_();
				Children = null;
			}
		}

		public void Destroy()
		{
			this.Destroy_();
		}

		public virtual bool IsValid
		{
			get
			{
				return true;
			}
		}

		public virtual bool MasterBoundsAffected
		{
			get
			{
				// True by default only for slots whose GlobalType is ScrollMaster.
				return GlobalType == SlotGlobalType.ScrollMaster;
			}
		}
		
		public virtual bool UpdateMasterBoundsAffectedElements()
		{
			return false;
		}

		public virtual DashboardUpdateMode GetInheritedRedrawMode(DashboardUpdateMode Mode)
		{
			return Mode;
		}

		/// <summary>
		/// Pushes the value to the whole subtree with no opt-out, unlike _SetEnabled.
		/// </summary>
		protected void _SetVisible(bool value)
		{
			this._visible = value;
			if (Children != null)
			{
				foreach (DashSlot childslot in Children)
					childslot._SetVisible(value);
			}
		}
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				_SetVisible(value);
			}
		}

		protected void _SetEnabled(bool value)
		{
			_enabled = value;
			if (Children != null)
			{
				// A child with InheritParentEnabled false keeps its value, and its own children
				// are not visited either.
				foreach (DashSlot childslot in Children)
				{
					if (childslot.InheritParentEnabled)
						childslot._SetEnabled(value);
				}
			}
		}
		internal bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				_SetEnabled(value);
			}
		}

		/// <summary>
		/// For a horizontal 200x20 slot the length is 200 and the wideness 20; vertical swaps them.
		/// </summary>
		protected int WholeLength
		{
			get
			{
				if (Orientation == DashSlotOrientation.Horizontal)
					return WholeArea.Rect.Width;
				return WholeArea.Rect.Height;
			}
		}
		protected int WholeWideness
		{
			get
			{
				if (Orientation == DashSlotOrientation.Horizontal)
					return WholeArea.Rect.Height;
				return WholeArea.Rect.Width;
			}
		}


		public virtual int StaticLength
		{
			get
			{
				return 0;
			}
		}
		/// <summary>
		/// Moves every rectangle in the subtree by the same amount; the shift counters are not
		/// touched.
		/// </summary>
		public virtual void OffsetArea(int XOffset, int YOffset)
		{
			WholeArea.Rect.Offset(XOffset, YOffset);
			MarginBeginRect.Offset(XOffset, YOffset);
			MarginEndRect.Offset(XOffset, YOffset);
			MarginHighlightRect.Offset(XOffset, YOffset);
			MarginShadowRect.Offset(XOffset, YOffset);
			if (Children != null)
			{
				foreach (DashSlot childslot in Children)
					childslot.OffsetArea(XOffset, YOffset);
			}
		}
		public virtual void ResetShifts()
		{
			WholeArea.ResetShifts();
		}

		/// <summary>
		/// ClipMode only matters for scrollers: true gives the visible internal area for clipping,
		/// false the virtual area used for layout. Returns null when this slot type lacks the
		/// requested area; the virtual and face cases also show a message box, the internal case
		/// does not.
		/// </summary>
		internal virtual DashArea GetArea(SlotAlignArea Alignmode, bool ClipMode)
		{
			switch (Alignmode)
			{
				case SlotAlignArea.WholeArea:
					return WholeArea;
				case SlotAlignArea.InternalArea:
					DashSlotInternalArea internalslot = this as DashSlotInternalArea;
					if (internalslot != null)
						return internalslot.GetInternalArea();
					break;
				case SlotAlignArea.VirtualDataArea:
					DashScroller scroller = this as DashScroller;
					if (scroller != null)
					{
						if (ClipMode)
							return scroller.GetInternalArea();
						return scroller.GetVirtualArea();
					}
					else
						MessageBox.Show("Unable to arrange in this slot (" + Name + ") in virtual area. Slot has no virtual area.");
					break;
				case SlotAlignArea.BeginFace:
					DashSlotDoubleFaced faceslotperspective = this as DashSlotDoubleFaced;
					if (faceslotperspective != null)
						return faceslotperspective.FaceBeginArea;
					else
						MessageBox.Show("Unable to arrange in this slot (" + Name + ") in face area. Slot has no face area.");
					break;
				case SlotAlignArea.EndFace:
					DashSlotDoubleFaced faceslotstereo = this as DashSlotDoubleFaced;
					if (faceslotstereo != null)
						return faceslotstereo.FaceEndArea;
					else
						MessageBox.Show("Unable to arrange in this slot (" + Name + ") in face area. Slot has no face area.");
					break;
			}
			return null;
		}

		public Rectangle GetParentIntersection()
		{
			// Each level intersects the parent's align area in clip mode with the parent's own
			// result, up to the root, which gives its whole rect. Example: parent area
			// (0,0,100,50) and grandparent result (0,20,100,100) give (0,20,100,30).
			if (ParentSlot != null)
			{
				DashArea alignarea = this.ParentSlot.GetArea(this.AlignArea, true);
				if (alignarea == null)
					return Rectangle.Empty;
				Rectangle myarea = alignarea.Rect;
				Rectangle parentarea = ParentSlot.GetParentIntersection();
				myarea.Intersect(parentarea);
				// A zero width or height becomes Empty, so Contains fails for every point.
				if (myarea.Height == 0 || myarea.Width == 0)
					return Rectangle.Empty;
				return myarea;
			}
			return WholeArea.Rect;
		}

		public virtual bool IsViewable()
		{
			return true;
		}


		/// <summary>
		/// Coordinates come out relative to the free area and are moved by its Left and Top at the
		/// end. The shifts only grow here, so siblings stack in the order they are fitted, and
		/// repeated passes keep using up space unless the shifts are reset in between.
		/// </summary>
		public virtual Rectangle Fit()
		{
			// Layout mode, not clip mode: for a scroller parent this is the virtual area.
			DashArea freeArea = ParentSlot.GetArea(this.AlignArea, false);
			if (freeArea == null)
				return Rectangle.Empty;
			int x = 0, y = 0, width = 0, height = 0;

			// сдвиг на фиксированную величину прокрутки
			int verticaloffset = 0;
			if (AlignArea == SlotAlignArea.VirtualDataArea)
			{
				if (ParentSlot.Orientation == DashSlotOrientation.Vertical)
				{
					verticaloffset = ParentSlot.ContentsVirtualOffset;
				}
			}

			// Top and Bottom docking forces Horizontal and Left and Right forces Vertical, with a
			// message box reporting the change; Fill keeps the current orientation.
			if (AlignMode == DashSlotArrangementAlignMode.Top || AlignMode == DashSlotArrangementAlignMode.Bottom)
			{
				if (Orientation != DashSlotOrientation.Horizontal)
				{
					Orientation = DashSlotOrientation.Horizontal;
					MessageBox.Show("Orientation was corrected to Horizontal to match align: " + AlignMode.ToString());
				}
			}
			else if (AlignMode == DashSlotArrangementAlignMode.Left || AlignMode == DashSlotArrangementAlignMode.Right)
			{
				if (Orientation != DashSlotOrientation.Vertical)
				{
					Orientation = DashSlotOrientation.Vertical;
					MessageBox.Show("Orientation was corrected to Vertical to match align: " + AlignMode.ToString());
				}
			}
			int fixedwideness = this.FixedWideness;
			if (fixedwideness == 0)
				fixedwideness = 16;
			switch (AlignMode)
			{
				// Example: free rect (10,10,200,100) with no shifts and FixedWideness 0 gives x 0,
				// width 16 and Rectangle(10,10,16,100); the next Left sibling starts at x 16.
				case DashSlotArrangementAlignMode.Left:
					x = freeArea.LeftShift;
					freeArea.LeftShift = freeArea.LeftShift + fixedwideness;
					width = fixedwideness;
					if (FixedLength > 0)
					{
						// Centring ignores BottomShift: height 100, TopShift 0 and FixedLength 40
						// give y 30.
						y = freeArea.TopShift + (int)((freeArea.Rect.Height - FixedLength) / 2d);
						height = FixedLength;
					}
					else
					{
						y = freeArea.TopShift;
						height = freeArea.Rect.Height - freeArea.TopShift - freeArea.BottomShift;
					}
					break;
				case DashSlotArrangementAlignMode.Top:
					x = freeArea.LeftShift;
					y = freeArea.TopShift - verticaloffset;
					freeArea.TopShift = freeArea.TopShift + fixedwideness;
					width = freeArea.Rect.Width - freeArea.LeftShift - freeArea.RightShift;
					height = fixedwideness;
					break;
				case DashSlotArrangementAlignMode.Right:
					// The shift grows before x is read: width 200 with RightShift going to 16
					// gives x 184.
					freeArea.RightShift = freeArea.RightShift + fixedwideness;
					x = freeArea.Rect.Width - freeArea.RightShift;
					width = fixedwideness;
					if (FixedLength > 0)
					{
						y = freeArea.TopShift + (int)((freeArea.Rect.Height - FixedLength) / 2d);
						height = FixedLength;
					}
					else
					{
						y = freeArea.TopShift;
						height = freeArea.Rect.Height - freeArea.TopShift - freeArea.BottomShift;
					}
					break;
				case DashSlotArrangementAlignMode.Bottom:
					x = freeArea.LeftShift;
					freeArea.BottomShift = freeArea.BottomShift + fixedwideness;
					y = freeArea.Rect.Height - freeArea.BottomShift - verticaloffset;
					width = freeArea.Rect.Width - freeArea.LeftShift - freeArea.RightShift;
					height = fixedwideness;
					break;
				// Fill uses up no shift, so any slot fitted after it takes space from the same
				// remainder and overlaps it.
				case DashSlotArrangementAlignMode.Fill:
				default:
					x = freeArea.LeftShift;
					y = freeArea.TopShift;
					width = freeArea.Rect.Width - freeArea.LeftShift - freeArea.RightShift;
					height = freeArea.Rect.Height - freeArea.TopShift - freeArea.BottomShift;
					break;
			}
			// Same as x < 0, which happens when RightShift exceeds the free width.
			if (freeArea.Rect.Left + x < freeArea.Rect.Left)
				return Rectangle.Empty;
			return new Rectangle(freeArea.Rect.Left + x, freeArea.Rect.Top + y, width, height);
		}		
		
		/// <summary>
		/// An empty WholeRect keeps the current whole area, and the margins are built from that
		/// kept area.
		/// </summary>
		internal virtual void RecalculatePhysicalAreas(Rectangle WholeRect)
		{
			// The margins are rebuilt from scratch on each call, so a margin set to 0 leaves no
			// strip behind.
			if (WholeRect != Rectangle.Empty)
				WholeArea.Rect = WholeRect;
			else
				WholeRect = WholeArea.Rect;
			MarginBeginRect = Rectangle.Empty;
			MarginEndRect = Rectangle.Empty;
			MarginHighlightRect = Rectangle.Empty;
			MarginShadowRect = Rectangle.Empty;
			if (MarginBeginLength < 0)
				MarginBeginLength = 0;
			if (MarginEndLength < 0)
				MarginEndLength = 0;
			if (MarginHighlightWideness < 0)
				MarginHighlightWideness = 0;
			if (MarginShadowWideness < 0)
				MarginShadowWideness = 0;
			// Example: horizontal 100x20, highlight 2, shadow 3, begin 10, end 10 gives highlight
			// (L,T,100,2), shadow (L,B-3,100,3), begin (L,T+2,10,15) and end (R-10,T+2,10,15).
			int hideSize = WholeWideness - MarginHighlightWideness - MarginShadowWideness;
			if (Orientation == DashSlotOrientation.Horizontal)
			{
				if (MarginHighlightWideness > 0)
					MarginHighlightRect = new Rectangle(WholeRect.Left, WholeRect.Top, WholeRect.Width, MarginHighlightWideness);
				if (MarginShadowWideness > 0)
					MarginShadowRect = new Rectangle(WholeRect.Left, WholeRect.Bottom - MarginShadowWideness, WholeRect.Width, MarginShadowWideness);
				if (MarginBeginLength > 0)
					MarginBeginRect = new Rectangle(WholeRect.Left, WholeRect.Top + MarginHighlightWideness, MarginBeginLength, hideSize);
				if (MarginEndLength > 0)
					MarginEndRect = new Rectangle(WholeRect.Right - MarginEndLength, WholeRect.Top + MarginHighlightWideness, MarginEndLength, hideSize);
			}
			else if (Orientation == DashSlotOrientation.Vertical)
			{
				if (MarginHighlightWideness > 0)
					MarginHighlightRect = new Rectangle(WholeRect.Left, WholeRect.Top, MarginHighlightWideness, WholeRect.Height);
				if (MarginShadowWideness > 0)
					MarginShadowRect = new Rectangle(WholeRect.Right - MarginShadowWideness, WholeRect.Top, MarginShadowWideness, WholeRect.Height);
				if (MarginBeginLength > 0)
					MarginBeginRect = new Rectangle(WholeRect.Left + MarginHighlightWideness, WholeRect.Top, hideSize, MarginBeginLength);
				if (MarginEndLength > 0)
					MarginEndRect = new Rectangle(WholeRect.Left + MarginHighlightWideness, WholeRect.Bottom - MarginEndLength, hideSize, MarginEndLength);
			}
		}

		internal virtual void RecalculateInternalArea()
		{
		}

		public virtual Rectangle GetDrawingRect()
		{
			return Rectangle.Empty;
		}
		
		public virtual void DrawExternalElements(Graphics g, DashboardUpdateMode Mode)
		{
			// The whole area is drawn first, so the margins paint over it.
			DrawWhole(g);
			DrawMargins(g);
		}
		
		public void DrawWhole(Graphics g)
		{
		}

		public void DrawMargins(Graphics g)
		{
			if (MarginsTransparent)
				return;
			Color DetectableFrameColor;
			Color DetectableColor;
			// Debug mode picks new random colours on every call; otherwise the margins are filled
			// with the board's background colour.
			if (Board.DebugDrawing)
			{
				DetectableFrameColor = CommonProc.GetRandomColor(false);
				DetectableColor = CommonProc.GetRandomColor(false);
				DrawFramedRect(g, MarginBeginRect, DetectableFrameColor, DetectableColor);
				DrawFramedRect(g, MarginEndRect, DetectableFrameColor, DetectableColor);
				DrawFramedRect(g, MarginHighlightRect, DetectableFrameColor, DetectableColor);
				DrawFramedRect(g, MarginShadowRect, DetectableFrameColor, DetectableColor);
			}
			else
			{
				Color color = Board.GlobalBackColor;
				DrawRect(g, MarginBeginRect, color);
				DrawRect(g, MarginEndRect, color);
				DrawRect(g, MarginHighlightRect, color);
				DrawRect(g, MarginShadowRect, color);
			}
		}

		public virtual DashSlotCursorMode GetCursorMode(DashSlotFeature feature)
		{
			switch (feature)
			{
				case DashSlotFeature.HotAreaBeginBorder:
				case DashSlotFeature.HotAreaEndBorder:
					// Margins always get the vertical border cursor whatever the orientation; any
					// other feature gets Default.
					if (Orientation == DashSlotOrientation.Horizontal)
						return DashSlotCursorMode.BorderDetectHorizontal;
					else if (Orientation == DashSlotOrientation.Vertical)
						return DashSlotCursorMode.BorderDetectVertical;
					break;
				case DashSlotFeature.MarginBegin:
				case DashSlotFeature.MarginEnd:
				case DashSlotFeature.MarginHighlight:
				case DashSlotFeature.MarginShadow:
					return DashSlotCursorMode.BorderDetectVertical;
			}
			return DashSlotCursorMode.Default;
		}
		
		/// <summary>
		/// The point must lie in WholeArea and the slot must be visible.
		/// </summary>
		public virtual bool CanDetectFeatures(int X, int Y)
		{
			if (!WholeArea.Contains(X, Y))
				return false;
			return CanDetectFeatures();
		}

		public virtual bool CanDetectFeatures()
		{
			if (!Visible)
				return false;
			return true;
		}

		public bool InParentAlignArea(int X, int Y)
		{
			return true;
		}
		/// <summary>
		/// defines way in wich area is clipped by its parent
		/// </summary>
		public DashSlotFeature GetFeature(int X, int Y, FeatureContext context)
		{
			// Points outside the region the ancestors leave visible give None before any feature
			// test runs.
			if (!GetParentIntersection().Contains(X, Y))
				return DashSlotFeature.None;
			return GetFeature_(X, Y, context);
		}

		protected virtual DashSlotFeature GetFeature_(int X, int Y, FeatureContext context)
		{
			if (context == FeatureContext.LeftMouseButton)
			{
				// The margin flags are tested in an else-if chain, so only the first set flag in
				// the order begin, end, highlight, shadow is checked; with both MarginBegin and
				// MarginEnd set, only the begin rect is tested.
				if ((LeftFeatureDetection & DashSlotFeature.Margin) > 0)
				{
					if ((LeftFeatureDetection & DashSlotFeature.MarginBegin) > 0)
					{
						if (MarginBeginRect.Contains(X, Y))
							return DashSlotFeature.MarginBegin;
					}
					else if ((LeftFeatureDetection & DashSlotFeature.MarginEnd) > 0)
					{
						if (MarginEndRect.Contains(X, Y))
							return DashSlotFeature.MarginEnd;
					}
					else if ((LeftFeatureDetection & DashSlotFeature.MarginHighlight) > 0)
					{
						if (MarginHighlightRect.Contains(X, Y))
							return DashSlotFeature.MarginHighlight;
					}
					else if ((LeftFeatureDetection & DashSlotFeature.MarginShadow) > 0)
					{
						if (MarginShadowRect.Contains(X, Y))
							return DashSlotFeature.MarginShadow;
					}
				}
				if ((LeftFeatureDetection & DashSlotFeature.WholeArea) > 0)
				{
					if (WholeArea.Rect.Contains(X, Y))
						return DashSlotFeature.WholeArea;
				}

			}
			else if (context == FeatureContext.RightMouseButton)
			{
				// The right button only reports the whole area; any other context gives None.
				if ((RightFeatureDetection & DashSlotFeature.WholeArea) > 0)
				{
					if (WholeArea.Rect.Contains(X, Y))
						return DashSlotFeature.WholeArea;
				}
			}
			
			return DashSlotFeature.None;
		}
		
		internal virtual void Capture(int X, int Y, DashSlotFeature Feature)
		{
			Captured = true;
			// Stores X for horizontal slots and Y for vertical ones, the coordinate along the
			// length.
			if (Orientation == DashSlotOrientation.Horizontal)
				HotAreaCaptureLocation = X;
			else if (Orientation == DashSlotOrientation.Vertical)
				HotAreaCaptureLocation = Y;
		}
		
		internal virtual void Release()
		{
			Captured = false;
			HotAreaCaptureLocation = -1;
		}

		protected virtual DashBoardButtonEventArgs GetDashBoardButtonEventArgs()
		{
			return null;
		}
		
		public event DashBoardButtonEventHandler EventHotAreaBodyMouseDown;

		public virtual bool FireHotAreaBodyMouseDown(int Clicks)
		{
			// Returns true only when a handler is attached and GetDashBoardButtonEventArgs gives
			// args; the base version returns null, so a plain slot never raises the event.
			if (this.EventHotAreaBodyMouseDown != null)
			{
				DashBoardButtonEventArgs e = GetDashBoardButtonEventArgs();
				if (e != null)
				{
					e.Clicks = Clicks;
					this.EventHotAreaBodyMouseDown(this, e);
					return true;
				}
			}
			return false;
		}

		public event DashBoardButtonEventHandler EventHotAreaBodyMouseUp;

		public virtual bool FireHotAreaBodyMouseUp(int Clicks)
		{
			if (this.EventHotAreaBodyMouseUp != null)
			{
				DashBoardButtonEventArgs e = GetDashBoardButtonEventArgs();
				if (e != null)
				{
					e.Clicks = Clicks;
					this.EventHotAreaBodyMouseUp(this, e);
					return true;
				}
			}
			return false;
		}

		public virtual bool ProcessMouseWheel(int dir, bool ControlPressed, bool ShiftPressed)
		{
			return false;
		}

		public override string ToString()
		{
			return Name + " " + Enabled.ToString() + " " + ActiveFeature.ToString();
		}
	}
}
