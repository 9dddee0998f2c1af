/*
 * A scrolling slot that paints its contents through an ordered list of fillers into an off-screen
 * shadow bitmap and then copies that bitmap to the screen. On each draw, DrawInternalElements
 * holds a lock and calls RebuildFillers. RebuildFillers uses CheckRebuildConditions to reallocate
 * the bitmap, guarantee at least one filler, refresh the filler rectangles and offset, and consult
 * the main filler. It repaints the bitmap when any reason is found or the mode asks for a full
 * redraw. A full pass paints whole-scoped fillers in list order and then the edges. A partial pass
 * repaints only the partial-scoped fillers and the main filler.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;

using Ralvidor.CommonData;
using Ralvidor.Parameters;

namespace Ralvidor.GARLARAView.Dashboard
{
	public class DashScrollerWithFillers : DashScroller
	{
		protected bool DebugFillerRender;
		
		//Values and states
		
		private DashFillersState _FillersState = DashFillersState.Unknown;

		// Fillers
		
		internal List<Filler> Fillers = new List<Filler>();
		public bool Selectable;
		
		// Cached values
		
		private object ShadowLocker = new object();

		/// <summary>
		/// Internal-area size last seen; a change clears FillersVirtualRect so the filler
		/// rectangles are recomputed.
		/// </summary>
		protected Rectangle FillersInternalRect = Rectangle.Empty;
		/// <summary>
		/// Virtual-area size the filler rectangles were last built for; Empty makes the next size
		/// comparison in CheckRebuildConditions differ unless the virtual area is itself empty.
		/// </summary>
		protected Rectangle FillersVirtualRect = Rectangle.Empty;

		/// <summary>
		/// Starts at -1 so the first check reports an offset change, unless the contents offset is
		/// also -1.
		/// </summary>
		protected int FillerVirtualOffset = -1;

		/// <summary>
		/// The only filler that gets current-value updates; it is frustrated whenever the state
		/// leaves OK.
		/// </summary>
		Filler mainFiller = null;
		/// <summary>
		/// Created on the first qualifying AddFiller; while null, a partial pass draws nothing.
		/// </summary>
		protected List <Filler> partialScopeFillers = null;
		/// <summary>
		/// Sized to the internal area rounded up, and addressed in coordinates relative to the
		/// internal area's top-left.
		/// </summary>
		public Bitmap bitmapNestedShadow = null;
		
		// Construction

		public DashScrollerWithFillers(DashboardCompound Board) : base(Board)
		{
			GlobalType = SlotGlobalType.ScrollCustom;
		}
		
		// Overrides 

		public override bool IsValid
		{
			get
			{
				return true;
			}
		}

		public long TotalSamplesMax
		{
			get;
			private set;
		}

		protected void SetTotalSamplesMax (long TotalSamples)
		{
			TotalSamplesMax = TotalSamples;
		}
		
		public override DashboardUpdateMode GetInheritedRedrawMode(DashboardUpdateMode Mode)
		{
			// Only a mode whose FullMask bits equal Full passes Full on to the children; any other
			// mode gives them DynamicRefresh.
			if ((Mode & DashboardUpdateMode.FullMask) == DashboardUpdateMode.Full)
			{
				return DashboardUpdateMode.Full;
			}
			else
			{
				return DashboardUpdateMode.DynamicRefresh;
			}
		}

		public DashButtonSelect GetButtonSelect ()
		{
			if (Children != null)
			{
				// Returns the first child typed ButtonSelect, cast to DashButtonSelect, or null
				// when no such child exists.
				foreach (DashSlot Button in Children)
				{
					if (Button.GlobalType == SlotGlobalType.ButtonSelect)
					{
						return Button as DashButtonSelect;
					}
				}
			}

			return null;
		}

		// Destruction

		protected override void DestroyContents()
		{
			DestroyShadow ();
		}

		// Fillers

		protected virtual bool FillersBanned ()
		{
			return false;
		}

		public DashFillersState FillersState
		{
			get { return _FillersState; }
			protected set { _FillersState = value; }
		}
		
		public void SetState (DashFillersState state)
		{
			_FillersState = state;
			
			// Any state other than OK, including Unknown, frustrates the main filler's current
			// value; OK leaves it untouched.
			if (state != DashFillersState.OK)
			{
				if (mainFiller != null)
				{
					mainFiller.FrustrateCurrentValue();
				}
			}
		}
		
		public Filler MainFiller
		{
			get { return mainFiller; }
		}
		
		public List<Filler> GetFillers ()
		{
			return Fillers;
		}

		public void AddFiller (Filler filler, bool IsMainFiller = false)
		{
			// The filler is bound to this slot before it joins the list; adding the same filler
			// twice lists it twice.
			filler.Slot = this;
			Fillers.Add(filler);

			if (filler.Grouping == null)
			{
				filler.Grouping = new FillerGroupingParameters (0, 100);
			}
															// KOSTYL, Grouping cannot be included into the constructor
															// to unify the declaration.
															// Attmpt to unify caused horrible problems
			
			if (IsMainFiller)
			{
				mainFiller = filler;
			}
			
			// The main filler joins the partial list even without the Partial scope flag, so it is
			// redrawn on every partial pass.
			if ((filler.RenderScope & FillerRenderScope.Partial) > 0 || IsMainFiller)
			{
				if (partialScopeFillers == null)
				{
					partialScopeFillers = new List<Filler>();
				}

				partialScopeFillers.Add (filler);
			}

			// Only the main filler has current-value updates enabled; every other filler has them
			// switched off here.
			filler.CurrentValueUpdateEnabled = IsMainFiller;
		}
		
		public T GetFiller <T>() where T : Filler
		{
			if (Fillers != null)
			{
				// Returns the first filler, in list order, that is a T or derives from it; returns
				// null when none is found.
				foreach (Filler filler in Fillers)
				{
					if (filler is T)
					{
						return filler as T;
					}
				}
			}
			
			return null;
		}

		protected bool ContainsOccurrenceRelatedFillers ()
		{
			bool isRelated = false;
			foreach (Filler filler in Fillers)
			{
				if (filler.OccurrenceRelated)
				{
					isRelated = true;
					break;
				}
			}
			return isRelated;
		}
		
		protected bool CreateShadow (Rectangle FillerRect)
		{
			// Sizes are rounded up to the next multiple of 50 in width and 10 in height, e.g.
			// 123x47 becomes 150x50; an exact multiple still grows, so 100 becomes 150.
			int w = (FillerRect.Width / 50 + 1) * 50;
			int h = (FillerRect.Height / 10 + 1) * 10;

			bool created = true;
			if (bitmapNestedShadow != null)
			{
				// A bitmap of the same rounded size is kept, which avoids reallocating while the
				// size changes by a few pixels.
				if (bitmapNestedShadow.Width == w && bitmapNestedShadow.Height == h)
				{
					created = false;
				}
			}
			if (created)
			{
				GraphicUtility.CreateBitmapDelicate(ref bitmapNestedShadow, w, h);
			}
			// True means a fresh bitmap, which CheckRebuildConditions reports as ShadowRecreated
			// so it gets repainted.
			return created;
			
		}

		private void DestroyShadow ()
		{
			GraphicUtility.DestroyBitmapDelicate(ref bitmapNestedShadow);
		}

		internal override void RecalculateInternalArea()
		{
			base.RecalculateInternalArea();
			
			bool ClearVital = false;
			if (FillersInternalRect.Width != InternalArea.Rect.Width ||
				FillersInternalRect.Height != InternalArea.Rect.Height
			   )
			{
				ClearVital = true;
				FillersInternalRect = InternalArea.Rect;
			}
			
			if (ClearVital) // force rebuild fillers
			{
				FillersVirtualRect = Rectangle.Empty;
			}
		}

		
		// Drawing fillers
		
		private void RenderSingleFiller (Graphics g, Filler filler, bool Partial)
		{
			// A clipped filler is limited to its virtual rect grown by 1 px on each side; the
			// finally block resets the clip even if Render throws.
			if (filler.Grouping != null && filler.Grouping.Clipped)
			{
				try
				{
					Rectangle r = filler.VirtualRect;
					
					r.Inflate(1, 1);
					g.SetClip(r);
					
					filler.Render(g, Partial);
				}
				finally
				{
					g.ResetClip();
				}
			}
			else
			{
				filler.Render(g, Partial);
			}
		}
		
		protected void RenderFillersContents (Graphics g, DashboardUpdateMode Mode)
		{
			// Full mode draws the whole-scoped fillers; information about full mode
			// is handed over to functions that decide if something has to be drawn at all.
			// For instance, full BACKground must not be drawn within partial refresh.
			
			// Partial mode redraws only partial-scoped fillers

			bool Partial = (Mode & DashboardUpdateMode.PartialFull) == DashboardUpdateMode.PartialFull;
			// Input mode comes from the master plot's session; it is false when the master plot or
			// session link is missing.
			bool Input = false;
			if (Board.MasterPlot != null)
			{
				if (Board.MasterPlot.Compound.SessionLink != null)
				{
					Input = Board.MasterPlot.Compound.SessionLink.Parameters.Inputing;
				}
			}

			// Any scope bit lets every whole-scoped filler render; without one, only
			// occurrence-related fillers under OccurrenceRelatedFullRedraw and backgrounds
			// qualify.
			bool OccurrenceRelatedMode = (Mode & DashboardUpdateMode.Scope) != 0;
			// full mode and, in additional, occurrence related refresh

			if (!Partial)
			{
				// fills are drawn in this sequence, backgrounds first, then more foreground
				foreach (Filler filler in Fillers)
				{
					if ((filler.RenderScope & FillerRenderScope.Whole) != 0)
					{
						// A filler tagged Input or Browse is drawn only in the matching mode; one
						// tagged with neither is drawn in both.
						if ((filler.RenderScope & (FillerRenderScope.Input | FillerRenderScope.Browse)) > 0)
						{
							if (Input)
							{
								if ((filler.RenderScope & FillerRenderScope.Input) == 0) continue;
							}
							else
							{
								if ((filler.RenderScope & FillerRenderScope.Browse) == 0) continue;
							}
						}

						bool RenderIt = OccurrenceRelatedMode;
						if (filler.OccurrenceRelated)
						{
							if (Mode == DashboardUpdateMode.OccurrenceRelatedFullRedraw)
							{
								RenderIt = true;
							}
						}
						// Backgrounds always render, except outside input mode when they check
						// coverage and the internal area is already fully covered.
						FillerBackground fb = filler as FillerBackground;
						if (fb != null)
						{
							RenderIt = true;
							if (!Input)
							{
								if (fb.CheckFullCoverage)
								{
									if (InternalAreaFullCovered)
									{
										RenderIt = false;
									}
								}
							}
						}

						if (RenderIt)
						{
							RenderSingleFiller (g, filler, Partial);
						}
					}
				}
				
				// Edges are painted over all whole-scoped fillers, and only in the full pass.
				DrawEdges(g);
			}
			else // Partial
			{
				if (partialScopeFillers != null)
				{
					foreach (Filler filler in partialScopeFillers)
					{
						// The main filler passes this test even without the Partial flag.
						if ((filler.RenderScope & FillerRenderScope.Partial) != 0 || filler == mainFiller)
						{
							if ((filler.RenderScope & (FillerRenderScope.Input | FillerRenderScope.Browse)) > 0)
							{
								if (Input)
								{
									if ((filler.RenderScope & FillerRenderScope.Input) == 0) continue;
								}
								else
								{
									if ((filler.RenderScope & FillerRenderScope.Browse) == 0) continue;
								}
							}
							RenderSingleFiller(g, filler, Partial);
						}
					}
				}
				// normally and partial-scoped only background fillers
			}
		}

		
		/// <summary>
		/// Returns false without painting when no shadow bitmap exists, so the caller leaves the
		/// state unchanged.
		/// </summary>
		protected virtual bool RenderFillersContents (DashboardUpdateMode Mode)
		{
			if (bitmapNestedShadow == null)
			{
				return false;
			}

			using (Graphics g = Graphics.FromImage(bitmapNestedShadow))
			{
				RenderFillersContents (g, Mode);
			}
			
			return true;
		}

		// Rebuilding fillers

		protected FillerRebuildReason CheckRebuildConditions ()
		{
			FillerRebuildReason Reason = FillerRebuildReason.None;
			
			// Bitmap reallocation runs first, so every later reason refers to the current bitmap.
			if (CreateShadow (FillersInternalRect))
			{
				Reason |= FillerRebuildReason.ShadowRecreated;
			}

			if (FillersState == DashFillersState.FullyFrustrated)
			{
				Reason |= FillerRebuildReason.Frustrated;
			}

			if (Fillers == null)
			{
				Fillers = new List<Filler>();
			}
			
			// An empty list gets a default background filler, so the bitmap always has something
			// painting it.
			if (Fillers.Count == 0)
			{
				AddFiller(new FillerBackground());
				Reason |= FillerRebuildReason.NoFillers;
			}
			
			// On a size change, the filler rectangles are recomputed immediately, before the main
			// filler is asked.
			if (FillersVirtualRect.Width != VirtualArea.Rect.Width ||
				FillersVirtualRect.Height != VirtualArea.Rect.Height
			   )
			{
				FillersVirtualRect = VirtualArea.Rect;
				Reason |= FillerRebuildReason.VirtualSizeChanged;
				UpdateFillersVirtualRects_();
			}
				
			if (FillerVirtualOffset != ContentsVirtualOffset)
			{
				FillerVirtualOffset = ContentsVirtualOffset;
				Reason |= FillerRebuildReason.VirtualOffsetChanged;
			}

			if (MainFiller != null)
			{
				// The main filler learns whether any reason was already found, and may add its own
				// rebuild request.
				if (MainFiller.CheckRebuildConditions (Reason != FillerRebuildReason.None))
				{
					Reason |= FillerRebuildReason.FillerRequildRequest;
				}
			}
			
			return Reason;
		}

		protected void UpdateFillersVirtualRects_ ()
		{
			// to be used by TCD and render only
			int PercentageWideness = InternalArea.Wideness;
			
			// The view rect is the internal area moved to the origin, matching the shadow bitmap's
			// coordinates.
			var SlotViewRect = new Rectangle (0, 0,
				FillersInternalRect.Width, FillersInternalRect.Height
			);
			
			foreach (Filler filler in Fillers)
			{
				int Wideness = PercentageWideness;
				int TopOffset = 0;
				
				if ((filler.Grouping != null) && filler.Grouping.PercentWideness != 100)
				{
					// Grouping shares are percentages of the internal-area wideness, e.g. wideness
					// 60 with PercentWideness 50 and PercentTop 25 gives 30 and 15.
					Wideness = (filler.Grouping.PercentWideness * PercentageWideness) / 100;
					TopOffset = (filler.Grouping.PercentTop * PercentageWideness) / 100;
						// we don't have ContentsVirtualOffset now to calculate TopOffset

					// the whole area must be sufficiently large to use different fillers
				}

				// rect in virtual dash coordinates
                Rectangle VirtualFillerRect = Rectangle.Empty;

				if (Orientation == DashSlotOrientation.Horizontal)
				{
					// Horizontal fillers start at the virtual area's left relative to the internal
					// area, so they scroll with it; the cross-axis band is narrowed by both margin
					// widths.
					VirtualFillerRect = new Rectangle (
						VirtualArea.Rect.Left - InternalArea.Rect.Left,
							TopOffset + filler.MarginHighlightWideness,
						FillersVirtualRect.Width,
						Wideness - filler.MarginHighlightWideness - filler.MarginShadowWideness
					);
				}
				else if (Orientation == DashSlotOrientation.Vertical)
				{
					// The vertical case mirrors the horizontal one, with the scroll axis on Y and
					// the band on X.
					VirtualFillerRect = new Rectangle (
						TopOffset + filler.MarginHighlightWideness,
						VirtualArea.Rect.Top - InternalArea.Rect.Top,  // TOP DRAWING GLITCH fix
						Wideness - filler.MarginHighlightWideness - filler.MarginShadowWideness,
						FillersVirtualRect.Height // TOP DRAWING GLITCH fix
					);
				}
				
				if (filler.Overcover)
				{
					// Overcover fillers are at least as wide as the view, whatever their grouping.
					if (VirtualFillerRect.Width < SlotViewRect.Width)
					{
						VirtualFillerRect.Width = SlotViewRect.Width;
					}
				}

				filler.UpdateRects(SlotViewRect, VirtualFillerRect);
			}
		}
		
		public virtual void RebuildFillers (DashboardFillerRebuildMode mode, ref DashboardUpdateMode Mode)
		{
			FillerRebuildReason Reason = CheckRebuildConditions();
			// Only the scope bits of the incoming mode count; any rebuild reason overrides them
			// with FullRedraw.
			DashboardUpdateMode FillerMode = Mode & DashboardUpdateMode.Scope;

			if (Reason != FillerRebuildReason.None)
			{
				FillerMode = DashboardUpdateMode.FullRedraw;
			}
			
			if (FillerMode == DashboardUpdateMode.FullRedraw || FillerMode == DashboardUpdateMode.OccurrenceRelatedFullRedraw)
			{
				// The bitmap is repainted only for full or occurrence-related full redraws, and
				// the state becomes OK only when a bitmap was actually painted.
				if (RenderFillersContents(FillerMode))
				{
					SetState(DashFillersState.OK);
				}
			}
		}



		public override void DrawSlider (Graphics g)
		{
			// Some fillers are Partial: only the Sweep is being redrawn,
			// not the background or the midfiller (if such a filler exists).
			// Such slider DashboardUpdateMode is associated with Partial

			if (IsValid)
			{
				base.DrawSlider(g);
			}
		}

		private void DrawFillersBitmap (Graphics g)
		{
			if (bitmapNestedShadow != null)
			{
				g.DrawImageUnscaled(bitmapNestedShadow, InternalArea.Rect.Left, InternalArea.Rect.Top);
			}
			else
			{
				using (SolidBrush br = new SolidBrush(Color.White))
				{
					g.FillRectangle(br, InternalArea.Rect);
				}
			}
		}

		// Drawing

		public override void DrawInternalArea (Graphics g)
		{
			// nothing here as we draw it all in DrawInternalContents
		}

		public override void DrawInternalElements(Graphics g, ref DashboardUpdateMode Mode)
		{
			lock(ShadowLocker)
			{
				// Internal contents exist only with valid last session existing.

				if(InternalAreaLengthValid)
				{
					// The sample maximum is refreshed before the rebuild, so fillers see the
					// current session's count.
					SetTotalSamplesMax(Board.GetTotalSampleCount (Board.BoundSession));
					
					RebuildFillers(DashboardFillerRebuildMode.OnDebutFull, ref Mode);

					// In full mode without a ghost slider or a filler ban, only the slider strip
					// is copied from the bitmap; every other case blits the whole bitmap.
					if (Mode == DashboardUpdateMode.Full && !MasterGhostEnabled && !FillersBanned())
					{
						Rectangle BitmapSliderRect = Rectangle.Empty;
						Rectangle BitmapShadowRect = Rectangle.Empty;

						if (Orientation == DashSlotOrientation.Horizontal)
						{
							// The slider rect is grown by 1 px to cover its outline; the source
							// rect has the same size at the slider's position in bitmap
							// coordinates.
							BitmapSliderRect = new Rectangle (
								SliderExternalRect.Left - 1,
								SliderExternalRect.Top,
								SliderExternalRect.Width + 1,
								SliderExternalRect.Height + 1
							);  
							BitmapShadowRect = new Rectangle (
								SliderExternalRect.Left - InternalArea.Rect.Left - 1,
								0,
								BitmapSliderRect.Width,
								BitmapSliderRect.Height
							);
						}
						else if (Orientation == DashSlotOrientation.Vertical)
						{
							BitmapSliderRect = new Rectangle (
								SliderExternalRect.Left,
								SliderExternalRect.Top,
								SliderExternalRect.Width + 1,
								SliderExternalRect.Height + 1
							);
							BitmapShadowRect = new Rectangle (
								0,
								SliderExternalRect.Top - InternalArea.Rect.Top,
								BitmapSliderRect.Width,
								BitmapSliderRect.Height
							);
						}

						// The copy is skipped when the slider strip lies outside the parent's
						// whole area.
						if (ParentSlot.WholeArea.Rect.IntersectsWith (BitmapSliderRect))
						{
							// The following instructions are to redraw in one operation
							// the slider and everything that slider sweathed from bitmapShadow
							// (i.e. the mini sweep).

							if (bitmapNestedShadow != null)
							{
								using (ImageAttributes imgAttr = new ImageAttributes())

								g.DrawImage (bitmapNestedShadow, BitmapSliderRect, BitmapShadowRect, GraphicsUnit.Pixel);
							}
						}
					}
					else
					{
						DrawFillersBitmap (g);
					}
				}
				else
				{
					// Without a valid internal length, a banner replaces the fillers.
					DrawInternalAreaBanner(g);
				}
			}
			
			// Any SliderOnly bit repositions and draws the slider, with the ghost first, so the
			// slider is drawn after both the full copy and the strip copy.
			if (((int)(Mode & DashboardUpdateMode.SliderOnly)) > 0)
			{
				UpdateSliderLocation();
				
				if (MasterGhostEnabled)
				{
					DrawMasterGhostSlider(g);
				}
				
				DrawSlider(g);
			}
		}

		public override void DrawEdges (Graphics g)
		{
			if (EdgesTransparent)
			{
				return;
			}

			// The edge rects are shifted into shadow-bitmap coordinates by removing the
			// internal-area origin, plus the contents offset along the scroll axis.
			Rectangle EdgeLeft = EdgeBeginRect;
			Rectangle EdgeRight = EdgeEndRect;

			if (Orientation == DashSlotOrientation.Horizontal)
			{
				EdgeLeft.X -= ContentsVirtualOffset + InternalArea.Rect.Left;
				EdgeRight.X -= ContentsVirtualOffset + InternalArea.Rect.Left;

				EdgeLeft.Y -= InternalArea.Rect.Top;
				EdgeRight.Y -= InternalArea.Rect.Top;
			}
			else if (Orientation == DashSlotOrientation.Vertical)
			{
				EdgeLeft.Y -= ContentsVirtualOffset + InternalArea.Rect.Top;
				EdgeRight.Y -= ContentsVirtualOffset + InternalArea.Rect.Top;

				EdgeLeft.X -= InternalArea.Rect.Left;
				EdgeRight.X -= InternalArea.Rect.Left;
			}

			// Each edge is drawn only when it reaches past its draw limit: the left edge's right
			// side at or beyond the left limit, the right edge's left side at or before the right
			// limit.
			int LeftDrawLimit = GetLeftFillerDrawLimit(true);
			int RightDrawLimit = GetRightFillerDrawLimit (true);

			if (Board.DebugDrawing)
			{
				// Debug drawing frames each edge in random colours, swapped between the two edges.
				Color EdgeLeftColor = CommonProc.GetRandomColor();
				Color EdgeRightColor = CommonProc.GetRandomColor();
				if (EdgeLeft.Right >= LeftDrawLimit)
				{
					DrawFramedRect(g, EdgeLeft, EdgeLeftColor, EdgeRightColor);
				}

				if (EdgeRight.Left <= RightDrawLimit)
				{
					DrawFramedRect(g, EdgeRight, EdgeRightColor, EdgeLeftColor);
				}
			}
			else
			{
				// The edge colour is the system window colour, or the trend layout's background
				// colour when this slot is a trend.
				Color BackColor = SystemColors.Window;
				
				var trend = this as DashScrollerTrend;
				if (trend != null)
				{
					BackColor = trend.Layout.KindPars.BackColor;
				}

                if (EdgeLeft.Right >= LeftDrawLimit)
				{
					DrawRect(g, EdgeLeft, BackColor);
				}
				if (EdgeRight.Left <= RightDrawLimit)
				{
					DrawRect(g, EdgeRight, BackColor);
				}
			}
		}
	}
}
