/*
 * Draws a side panel of per-channel columns next to a bound PlotView and turns mouse input on that
 * panel into view operations. RecalculateElementParameters measures fonts and sequence spans,
 * rebuilds the glyphs, lays the ElementList columns out left to right, gives every positioned
 * sequence a ButtonRect, and sizes the control and its ShadowBmp. Render captures a Graphics,
 * clears and redraws only the column kinds whose DerivationsUpdateMode flags are set, then
 * releases it; OnPaint copies ShadowBmp to the screen. The mouse handlers hit-test columns and
 * sequences, select or fit leads, fire ICA operations and context menus, and run a lead drag whose
 * slide back toward the zero line is animated by ReverseTimer. Layout state such as BackArea, the
 * highlight bounds and glyph indices is shared between recalculation and drawing, so
 * RecalculateElementParameters must run before any drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using System.Diagnostics;

using Ralvidor.Parameters;

using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.CommonData.Composite;

using Ralvidor.Render;

using Ralvidor.Win32API;

using Ralvidor.GARLARAView.Properties;

namespace Ralvidor.GARLARAView
{
	/// <summary>
	/// Ordered columns in ElementList are placed left to right. Only visible columns take width.
	/// The column under the mouse and the channel under the mouse decide what a click does.
	/// </summary>
	public class DerivationPanel : Elegant.Ui.Panel
	{
		/// <summary>
		/// Picks the context menu kind on right click. None means no menu is shown. Derivation also
		/// passes the channel's EnumerationID and anchors the menu at the channel's top.
		/// </summary>
		private enum MenuMode
		{
			None = 0,
			Derivation,
			General
		}

			#region Elements info

		/// <summary>
		/// Column order here is the on-screen order. Each element's Index equals its position, so
		/// GetHighlightedElement results can index back into this list. DestroyControlContents sets
		/// it to null.
		/// </summary>
		List<DerivationPanelElement> ElementList = null;
			
		/// <summary>
		/// Index must be assigned before the add so it matches the element's list position.
		/// OnMouseDown and ProcessMove rely on that to index ElementList directly.
		/// </summary>
		public void AddElement(DerivationPanelElement elem)
		{
			elem.Index = ElementList.Count;
			ElementList.Add(elem);
		}

		/// <summary>
		/// Returns the Visible flag of the first element of the given type, or false when there is
		/// none or the list has been released. Separator visibility in RecalculateElementParameters
		/// depends on the first layout pass having already set these flags.
		/// </summary>
		public bool IsElementVisible(DerivationPanelElementType ElemType)
		{
			if (ElementList != null)
			{
				foreach (DerivationPanelElement elem in ElementList)
				{
					if (elem.ElementType==ElemType)
					{
						return elem.Visible;
					}
				}
			}
			return false;
		}

		#endregion

			#region Fields

		/// <summary>
		/// When true, backgrounds and info cells get random colors and every visible column gets a
		/// colored outline in Render.
		/// </summary>
		bool DrawDebugMode = false;

		/// <summary>
		/// Render and RecalculateElementParameters return early while this is null. Every other
		/// drawing path reaches the session, renderer and operation manager through it.
		/// </summary>
		public PlotView BoundPlot = null;
		bool _present = true;

		/// <summary>
		/// Turns each error bit of a channel's joint type into tooltip text. While it is null, no
		/// static tooltip is shown.
		/// </summary>
		public GetJointTypeErrorString GetErrorString = null;

		/// <summary>
		/// Holds the button glyphs keyed by height, the selector checkbox glyph, the font name, the
		/// string format and the panel colors. It is emptied and rebuilt on every recalculation.
		/// </summary>
		PGlyphContainer GlyphCon = null;

		/// <summary>
		/// While false, the panel leaves its own Visible and Width alone, Render does not call
		/// Refresh, and OnPaint draws nothing. Output then goes only to overlay or print graphics.
		/// </summary>
		public bool DropEnabled = true;

		/// <summary>
		/// Snaps the shadow bitmap size to the next multiple, which is always strictly larger. A
		/// BackArea width of 50 gives (50/16+1)*16 = 64, and a width of 64 gives 80.
		/// </summary>
		int HeightSnap = 32;
		int WidthSnap = 16;

		/// <summary>
		/// Drawing rectangle of the panel. On screen it starts at 0,0. When printing it starts at
		/// the print area origin. Its width is the sum of the visible column widths.
		/// </summary>
		public Rectangle BackArea = Rectangle.Empty;
		/// <summary>
		/// Horizontal span from the HighlightStart column's left edge to the HighlightStop column's
		/// right edge. Clicks inside it act on lead buttons; clicks outside act on the column hit.
		/// </summary>
		Rectangle ActiveZoneArea = Rectangle.Empty;

		/// <summary>
		/// Height of the plot's view area, or of the print area, for the current layout. It is
		/// passed to the plot to compute the complex-area shifts.
		/// </summary>
		int BoundViewAreaHeight = 0;

		/// <summary>
		/// Top and bottom bands copied from the plot after RecalculateVerticalShifts. The ruler
		/// stays between them and centers on the space they leave.
		/// </summary>
		int BoundComplexTopShift = 0;
		int BoundComplexBottomShift = 0;

		/// <summary>
		/// These presence flags are cleared and recomputed on each recalculation. They control
		/// which optional columns become visible and what DrawColorBox draws.
		/// </summary>
		bool GroupsPresent = false;
		bool ColorBoxesPresent = false;
		bool InvalidsPresent = false;
		public bool SelectorsPresent = false;
		public bool ColoredDerivations = false;

		/// <summary>
		/// Cleared when any channel's name height plus the subtitle height, less 5, exceeds that
		/// channel's enclosing height. Then no channel shows a gain or energy subtitle.
		/// </summary>
		bool SubTitlePlaceAvailable = false;
		/// <summary>
		/// Set when any name's text height is more than 2.5 times its channel's height. Names and
		/// info cells are then drawn as short dashes, and color boxes are skipped.
		/// </summary>
		bool SuperCompactHeightMode = false;

		/// <summary>
		/// X bounds copied from the columns marked HighlightStart and HighlightStop. They are set
		/// even when those columns are hidden. Every ButtonRect spans exactly this range.
		/// </summary>
		float HighlightLeft = 0;
		float HighlightRight = 0;

		/// <summary>
		/// False while the session is taking input or the plot is scrolling. A mouse press then
		/// does not arm a lead drag.
		/// </summary>
		bool DragEnabled = true;

		/// <summary>
		/// Set by SetPrintArea before a print layout. After the print layout it is replaced by the
		/// computed BackArea.
		/// </summary>
		Rectangle PrintArea = Rectangle.Empty;

		/// <summary>
		/// Minimum panel width before scaling. It is also the initial control width.
		/// </summary>
		const int OverallPanelWidthMin = 40;

		const float SubTitleFontSize = 7F;
		/// <summary>
		/// Measured size of the widest gain subtitle sample at SubTitleFontSize. It sets the
		/// vertical space reserved under names and the minimum width of the Name column.
		/// </summary>
		float SubTitleFontHeight = 0;
		float SubTitleFontWidth = 0;

		public bool InfoAreaPresent = true;

		/// <summary>
		/// Alpha used for fills and frames in overlay mode, so the plot stays visible under the
		/// panel.
		/// </summary>
		int OverlayAlpha = 162;

		bool SignsVisible_ = true;

		/// <summary>
		/// True only when Render's mode is exactly ComplexAreaInfoValues plus InfoValues. In that
		/// mode the info column is not cleared, its caption is not redrawn, and DrawInfoArea skips
		/// values that have not changed.
		/// </summary>
		public bool InfoValuesOnly;

		/// <summary>
		/// Glyph index of the selector checkbox, or -1 when no Selector column exists. DrawSelector
		/// draws nothing while the index yields no glyph.
		/// </summary>
		int SelectorsGlyphIndex = -1;

		/// <summary>
		/// Smallest BackArea.Top plus ZeroLine over the positioned channels. The info column
		/// caption is drawn only when this lies between 0 and the column height.
		/// </summary>
		float ButtonZeroLineMin = -1;

		/// <summary>
		/// Measured size of the info sample text. It sets the info column width (1.1 times this
		/// width) and the height of every info cell.
		/// </summary>
		SizeF InfoAreaFontSize = SizeF.Empty;
		/// <summary>
		/// 0 draws filled, framed info cells. 1 draws a background strip with the text in the fill
		/// color. Mode 1 is chosen when the info text is taller than the tallest button.
		/// </summary>
		int InfoAreaDrawMode = 1;

		bool DrawComplexText = true;

		/// <summary>
		/// Splits a DerivationPanelInfoValueMode into parts. The low 12 bits select the value kind,
		/// and bits 12 to 15 carry the dummy kinds such as ChannelProperties.
		/// </summary>
		const int InfoModeValueMask = 0x0FFF;
		const int InfoModeDummyMask = 0xF000;

		/// <summary>
		/// The top byte of an InfoValueDisplayMode tells DrawInfoValueCell how to color a cell.
		/// ImpedanceColorMode carries an RGB value in the low 24 bits, so 0x01336699 means RGB
		/// 336699. NormalColorMode with a low value from 1 to 5 picks a fixed color. NullColorMode
		/// equals the mask and gives a gray cell.
		/// </summary>
		const int ColorModeMask = unchecked((int)0xFF000000);
		const int ImpedanceColorMode = 0x01000000;
		const int NullColorMode = unchecked((int)0xFF000000);
		const int NormalColorMode = 0x04000000;
		const int NormalValueColor = 0x04000001;
		const int SecondaryValueColor = 0x04000002;
		const int LessNormalValueColor = 0x04000003;
		const int NearNormalValueColor = 0x04000004;
		const int GreaterThanNormalValueColor = 0x04000005;
		
		#endregion

		/// <summary>
		/// Gray returned by GetImpedanceColor when there is no scale, no palette, or a negative
		/// value.
		/// </summary>
		const uint DefImpColor = 0x555555;
		/// <summary>
		/// Amounts passed to GetDissolveColor to mix a source color toward white for cell fills and
		/// toward black for cell frames.
		/// </summary>
		const int FillFade = 65;
		const int FrameFade = 75;

		public DerivationPanelLayoutParameters LayoutPar { get; private set; }

		/// <summary>
		/// Index of the visible column under the mouse, or -1. Comparing the old and new value lets
		/// ProcessMove choose a narrow redraw mode.
		/// </summary>
		int HighlightedElementIndex = -1;

		EnhancedToolTip etip = null;

		/// <summary>
		/// Sequence under the mouse Y from OperationMan.GetSampleSequence. It drives the hover
		/// glyphs, selector hover states, tooltips, clicks and the start of a drag.
		/// </summary>
		SampleSequence HighlightedSequence = null;

		bool ActiveZoneHighlighted = false;

		/// <summary>
		/// Only the list, glyph container, timer and tooltip exist after construction. No layout
		/// exists until BoundPlot is set and RecalculateElementParameters runs.
		/// </summary>
		public DerivationPanel()
		{
			ElementList = new List<DerivationPanelElement>();
			CreateControlContents();
			CreateToolTip();
		}

		/// <summary>
		/// Creates the glyph container and the drag-return timer, then sets the control to paint
		/// itself opaquely from ShadowBmp.
		/// </summary>
		private void CreateControlContents()
		{
			GlyphCon = new PGlyphContainer();

			ReverseTimer = new Timer();
			ReverseTimer.Enabled = false;
			// The 10 used as the drag pixel threshold also serves as the timer interval in
			// milliseconds.
			ReverseTimer.Interval = DRAG_CHANNEL_THRESHOLD;
			ReverseTimer.Tick += OnReverseTimerTick;

			// No resize redraw, no system double buffering and a suppressed background paint,
			// because OnPaint copies ShadowBmp over the whole control.
			this.SetStyle(ControlStyles.ResizeRedraw, false);
			this.SetStyle(ControlStyles.Opaque, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.DoubleBuffered = false;
			this.Width = OverallPanelWidthMin;
		}

		/// <summary>
		/// Unhooks the tick handler before stopping and disposing the timer. BoundPlot, ElementList
		/// and ReverseTimer are nulled, so the control must not be rendered or receive mouse input
		/// afterward.
		/// </summary>
		public void DestroyControlContents()
		{
			ReverseTimer.Tick -= OnReverseTimerTick;
			ReverseTimer.Stop();
			ReverseTimer.Dispose();
			this.BoundPlot = null;
			this.ElementList = null;
			this.ReverseTimer = null;
			this.GlyphCon.DestroyContents();
			DestroyToolTip();
			DestroyShadow();
		}

		/// <summary>
		/// False when there is no bound plot, when the lead panel state is 0 or less, or when the
		/// view is shorter than 64 times ScaleFactor. Render draws nothing while it is false.
		/// </summary>
		public bool Present
		{
			get { return this._present; }
			private set { this._present = value; }
		}

			#region Render 

				#region Shadow 

		/// <summary>
		/// The bitmap width is the snapped BackArea width, so it must be called after
		/// BackArea.Width is final. Its height is the parent's snapped client height, or the
		/// primary screen height without a parent.
		/// </summary>
		void CreateShadow()
		{
				int W = (BackArea.Width / WidthSnap + 1) * WidthSnap;

				Control ParentCon = this.Parent;
				int H = 100;

				if (ParentCon != null)
				{
					// A parent client height of 500 gives (500/32+1)*32 = 512 rows.
					H = ((ParentCon.ClientSize.Height / HeightSnap ) + 1) * HeightSnap;
				}
				else
				{
					H = Screen.PrimaryScreen.Bounds.Height;
				}

				GraphicUtility.CreateBitmapDelicate(ref ShadowBmp, W, H, System.Drawing.Imaging.PixelFormat.Format32bppArgb, false);
		}

		void DestroyShadow()
		{
			GraphicUtility.DestroyBitmapDelicate(ref ShadowBmp);
		}

				#endregion

		/// <summary>
		/// Off-screen target for screen drawing. OnPaint copies it unscaled at 0,0.
		/// </summary>
		Bitmap ShadowBmp = null;

		/// <summary>
		/// The single surface every Draw method writes to. CaptureGraphics sets it.
		/// </summary>
		Graphics ActiveGraphics = null;
		/// <summary>
		/// Graphics supplied by Render's caller. While it is set, drawing goes there instead of
		/// ShadowBmp, DrawName skips button images, and ReleaseGraphics leaves it undisposed.
		/// </summary>
		Graphics OverlayGraphics = null;

		/// <summary>
		/// Picks the target in a fixed order: the print renderer's GraphicsOverride, then the
		/// supplied overlay, then a new Graphics over ShadowBmp. Render calls this inside try and
		/// ReleaseGraphics in finally.
		/// </summary>
		public void CaptureGraphics()
		{
			if (BoundPlot.Renderer.PlatformType == RendererType.Print)
			{
				ActiveGraphics = (BoundPlot.Renderer as RendererPrint).GraphicsOverride;
			}
			else
			{
				if (this.OverlayGraphics == null )
				{
						if (ShadowBmp != null )
						{
							ActiveGraphics = Graphics.FromImage(ShadowBmp);
						}
				}
				else
				{
					ActiveGraphics = this.OverlayGraphics;
				}
			}
		}

		/// <summary>
		/// Disposes only a Graphics it made from ShadowBmp. Print and overlay graphics belong to
		/// their callers.
		/// </summary>
		public void ReleaseGraphics()
		{
			if (BoundPlot.Renderer.PlatformType != RendererType.Print)
			{
				if (this.OverlayGraphics == null && ActiveGraphics != null)
				{
					ActiveGraphics.Dispose();
				}
			}
		}


		/// <summary>
		/// In print mode the layout derives BackArea's position and height from this rectangle, so
		/// it must be set before RecalculateElementParameters.
		/// </summary>
		public void SetPrintArea(Rectangle PrintArea)
		{
			this.PrintArea = PrintArea;
		}

		public Rectangle GetPrintArea()
		{
			return this.PrintArea;
		}

		/// <summary>
		/// Width of the CustomArea column, and whether custom rows were raised to the 30-pixel
		/// minimum. Both are reset on every recalculation.
		/// </summary>
		public int CustomAreaWidth { get; private set; }
		public bool CustomAreaOversized { get; private set; }

		/// <summary>
		/// Builds the whole layout. The order of steps matters: the plot's areas are refreshed
		/// before ViewArea is read, and vertical shifts are recomputed before they are copied.
		/// Element visibility is set before Separator widths consult it, and BackArea.Width is
		/// final before the shadow bitmap is made. It returns early with the previous rectangles
		/// when there is no plot or the view height is 0.
		/// </summary>
		public void RecalculateElementParameters(DerivationPanelLayoutParameters LayoutPar)
		{
			this.LayoutPar = LayoutPar;

			this.Present = true;

			// рассчитываем новую высоту и ширину BackArea

			if (this.BoundPlot == null)
			{
				this.Present = false;
				return;
			}

			DerivationPanelInfoValueMode InfoMode = BoundPlot.BoundSession.GetComplexDerPanelInfoValueMode();

  			// UpdateAreas refreshes ViewArea before it is read. A zero or negative height leaves
  			// the earlier layout and Present in place.
  			this.BoundPlot.UpdateAreas();
			if (this.BoundPlot.Renderer.ViewArea.Height <= 0)
			{
			    return;
			}

			int NeedWidth = 0;


			#region BackArea (прямоугольник с фоном, реальной и виртуальной высотой)

			// The width of 5 is a placeholder. The real width is the sum of the visible columns
			// computed below.
			if (this.BoundPlot.Renderer.PlatformType != RendererType.Print)
			{
				this.BoundViewAreaHeight = this.BoundPlot.Renderer.ViewArea.Height;
			    if (this.BoundViewAreaHeight == 0)
			    {
			        this.Visible = true;
					this.BoundViewAreaHeight = this.BoundViewAreaHeight;
			    }
			    this.BackArea = new Rectangle(0, 0, 5, this.BoundViewAreaHeight);
			}
			else
			{
				this.BoundViewAreaHeight = this.PrintArea.Height;
				this.BackArea = new Rectangle(this.PrintArea.Left, this.PrintArea.Top, 5, this.PrintArea.Height);
			}


			this.BoundPlot.RecalculateVerticalShifts(this.BoundViewAreaHeight);

			this.BoundComplexTopShift = this.BoundPlot.BackAreaComplexTopShift;
			this.BoundComplexBottomShift = this.BoundPlot.BackAreaComplexBottomShift;

			#endregion

			// With ScaleFactor 1.5 the view must be at least 96 pixels tall for the panel to be
			// present.
			if (this.BoundPlot.BoundSession.Parameters.LeadPanelState > 0)
			{
				if (this.BoundViewAreaHeight < this.BoundPlot.Renderer.ScaleFactor * 64)
				{
					this.Present = false;
				}
			}
			else
			{
				this.Present = false;
			}

			this.GroupsPresent = false;
			this.ColorBoxesPresent = false;
			this.InvalidsPresent = false;
			this.SelectorsPresent = false;
			this.SubTitlePlaceAvailable = false;

			this.InfoAreaPresent = false;

			// Selector presence depends only on a Selector column existing, not on its visibility.
			// This is what decides whether the checkbox glyph is built.
			foreach(DerivationPanelElement Element in this.ElementList)
			{
				if (Element.ElementType == DerivationPanelElementType.Selector)
				{
					this.SelectorsPresent = true;
					break;
				}
			}

			#region Glyph container contents init

			// Glyph indices stored in sequences from an earlier layout are invalid after this
			// reset. They are assigned again in the loop below.
			this.GlyphCon.DestroyContents();
			this.GlyphCon.CreateBaseContents(this.BoundPlot.Renderer.ScaleFactor);

			this.SelectorsGlyphIndex = -1;
			if (this.SelectorsPresent)
			{
				// The four states match those DrawSelector requests: Normal, Checked and their
				// hovered forms.
				PGlyph SelectorsGlyph = new PGlyph("CheckBox.SmallImage", new GlyphState[] { GlyphState.Normal, GlyphState.Checked, GlyphState.UncheckedHovered, GlyphState.CheckedHovered }, true);
				SelectorsGlyph.SetSize(12, 12);
				this.SelectorsGlyphIndex = this.GlyphCon.AddGlyph(SelectorsGlyph);
			}

			string FontName = SystemFonts.MessageBoxFont.Name;

			this.GlyphCon.InitFont(this.BoundPlot.Renderer.GraphicsOverride, FontName);
			uint? PrevColor =  null;

			// Upper and lower bounds for the Name column width, scaled for DPI. At ScaleFactor 2
			// they are 350 and 30 before FloorDown.
			float NamesLimit = (float)CommonProc.FloorDown(175 * this.BoundPlot.Renderer.ScaleFactor);
			float NamesMin = (float)CommonProc.FloorDown(15 * this.BoundPlot.Renderer.ScaleFactor);
			float OverallPanelMin = (float)CommonProc.FloorDown(OverallPanelWidthMin * this.BoundPlot.Renderer.ScaleFactor);

			float NamesFontSize = 0;

			float LeftShift = 0;
			float RightShift = 0;

			this.SubTitlePlaceAvailable = true;
			this.SubTitleFontHeight = 0;
			this.SubTitleFontWidth = 0;

			// A gain string for Gain200 in MkVinMm serves as the subtitle sample whose measured
			// height and width reserve subtitle space.
			string Test = CommonProc.ShowGain(GainCode.Gain200, MeasureUnits.MkVinMm);

			using (Font F = new Font(this.GlyphCon.FontName, SubTitleFontSize))
			{
				SizeF Sz = this.BoundPlot.Renderer.GraphicsOverride.MeasureString(Test, F, 0, this.GlyphCon.LocalStringFormat);
				SubTitleFontHeight = Sz.Height;
				SubTitleFontWidth = Sz.Width;
			}
						
			bool ElementsValid = false;
			SuperCompactHeightMode = false;

			// Start as an empty span and grow to cover every positioned channel. The result
			// becomes the top and height of every column rectangle.
			float GlobalTop = float.MaxValue;
			float GlobalBottom = float.MinValue;

			foreach(SampleSequence Seq in this.BoundPlot.Compound.PrimaryDataView.Sequences)
			{
				// Channels with PositionIndex -1 take no part in layout, glyphs or drawing.
				if (Seq.CompositeChannelLink.PositionIndex != -1)
				{
					UTID Type = UIDDefaultsEx.GetType(((ObsaNor.CompositeChannel)Seq.CompositeChannelLink).UID);

					if (Seq.CompositeChannelLink.GroupID != 0)
					{
						this.GroupsPresent = true;
					}

					// PrevColor stays the first positioned channel's color. Color boxes become
					// present once any later channel's lead color differs from it.
					if (!ColorBoxesPresent)
					{
						uint CurColor = this.BoundPlot.GetLeadColor(Seq);
						if (PrevColor.HasValue)
						{
							if (CurColor != PrevColor.Value)
							{
								ColorBoxesPresent = true;
							}
						}
						else
						{
							PrevColor = CurColor;
						}
					}

					if (!Seq.CompositeChannelLink.JointType.IsValid())
					{
						InvalidsPresent = true;

					}

					// Yields an odd button height: half the enclosing height through CeilUp,
					// doubled, minus 1. With CeilUp taking 11.5 to 12, heights 23 and 24 both give
					// 23. A negative result is clamped to 0.
					float NominalHeight = (float)CommonProc.CeilUp(Seq.EnclosingHeight / 2) * 2 - 1;
					if (NominalHeight < 0)
						NominalHeight = 0;

					// NominalHeight is passed by ref and may be adjusted to an existing glyph's
					// height. Channels of equal height share one toggle-button glyph. A new glyph
					// is added only when none fits.
					int GlyphIndex = this.GlyphCon.GetGlyphIndexForHeight(ref NominalHeight);

					if (GlyphIndex == -1)
					{
						PGlyph Glyph = new PGlyph("ToggleButton.SmallImage", new GlyphState[] { GlyphState.Hovered, GlyphState.Pressed, GlyphState.PressedHovered }, NominalHeight, false);
						GlyphIndex = this.GlyphCon.AddGlyph(Glyph);
					}

					// Every per-channel draw method looks up its glyph through this index and
					// skips the channel when the lookup yields null.
					Seq.ButtonDrawingIndex = GlyphIndex;
					ElementsValid = true;

					if (Seq.EnclosingTop < GlobalTop)
					{
						GlobalTop = Seq.EnclosingTop;
					}

					if (Seq.EnclosingTop + Seq.EnclosingHeight > GlobalBottom)
					{
						GlobalBottom = Seq.EnclosingTop + Seq.EnclosingHeight;
					}

					PGlyph Glyph2 = this.GlyphCon.GetGlyph(Seq.ButtonDrawingIndex);
					if (Glyph2 != null)
					{
						// The font size follows the glyph height. NamesFontSize collects the
						// widest measured name in pixels, capped at NamesLimit.
						Glyph2.FontSize = GlyphCon.GetFontSize(NominalHeight);
						if (Glyph2.FontSize > 0)
						{
							using (Font F = new Font(this.GlyphCon.FontName, Glyph2.FontSize))
							{

								string Test2 = GetCuttedString(F, ((ObsaNor.CompositeChannel)Seq.CompositeChannelLink).Name, NamesLimit, true);
								if (Test2 != null)
								{
									SizeF TestSize = this.BoundPlot.Renderer.GraphicsOverride.MeasureString(Test2, F, 0, this.GlyphCon.LocalStringFormat);
									if (TestSize.Width > NamesFontSize)
									{
										NamesFontSize = TestSize.Width;
										if (NamesFontSize >= NamesLimit)
										{
											NamesFontSize = NamesLimit;
										}
									}
									// With a name height of 12 and a subtitle height of 10,
									// 12+10-5 = 17 exceeds a channel height of 16, so subtitles
									// are turned off for every channel.
									if (TestSize.Height + SubTitleFontHeight - 5 > Seq.EnclosingHeight)
									{
										SubTitlePlaceAvailable = false;	
									}

									if (TestSize.Height > 2.5f * Seq.EnclosingHeight)
											SuperCompactHeightMode = true;

								}

							}
							// RightShift ends as the largest glyph font size, or 10 if none was
							// found. The info column font is 0.8 of it.
							if (Glyph2.FontSize > RightShift)
							{
								RightShift = Glyph2.FontSize;
							}
						}
					}
				}
			}

			if (this.SubTitleFontHeight <= 0)
			{
				SubTitlePlaceAvailable = false;
			}

			if (RightShift == 0)
			{
				RightShift = 10;
			}

			// The Name column is widened to the subtitle sample when subtitles fit, then to
			// NamesMin.
			if (SubTitlePlaceAvailable && NamesFontSize < SubTitleFontWidth)
			{
				NamesFontSize = SubTitleFontWidth;
			}

			if (NamesFontSize < NamesMin)
			{
				NamesFontSize = NamesMin;
			}

			// With no positioned channels the columns span the full BackArea height.
			if (!ElementsValid)
			{
				GlobalTop = this.BackArea.Top;
				GlobalBottom = this.BackArea.Bottom;
			}

			

			#endregion

			#region Initialize Element.Rect

			this.HighlightLeft = 0;
			this.HighlightRight = 0;
			this.CustomAreaWidth = 0;
			this.CustomAreaOversized = false;

			// ConstructInfoAreaTextSample

			string InfoAreaTextSample = null;
			if (LayoutPar.InfoAreaVisible)
			{
				InfoAreaTextSample = GetInfoAreaTextSample(InfoMode);
			}
			// The info column exists only when the layout asks for it and the mode yields a
			// non-blank width sample.
			this.InfoAreaPresent = !string.IsNullOrWhiteSpace(InfoAreaTextSample);
			int FrameLeft = 0;

			// First pass: visibility by type and presence flags. In print mode every column not
			// marked Printed is hidden. Separators are handled in the second pass because they
			// depend on these results.
			foreach(DerivationPanelElement elem in this.ElementList)
			{
				switch(elem.ElementType)
				{
					case DerivationPanelElementType.Void: elem.Visible = true; break;
					case DerivationPanelElementType.Name: elem.Visible = LayoutPar.NamesAreaVisible; break;
					case DerivationPanelElementType.Ruler: elem.Visible = this.Present && this.BoundPlot.PlotPar.RulerMode > 0 && LayoutPar.RulerAreaVisible; break;
					case DerivationPanelElementType.InfoArea: elem.Visible = (this.InfoAreaPresent && LayoutPar.InfoAreaVisible); break;
					case DerivationPanelElementType.Color: elem.Visible = ((this.ColorBoxesPresent || this.InvalidsPresent) && LayoutPar.ColorAreaVisible); break;
					case DerivationPanelElementType.GroupMark: elem.Visible = (this.GroupsPresent && LayoutPar.GroupAreaVisible); break;
					case DerivationPanelElementType.Selector:
						elem.Visible = LayoutPar.SelectorsAreaVisible;
						break;
					case DerivationPanelElementType.CustomArea: elem.Visible = true; break;
				}

				if (this.BoundPlot.Renderer.PlatformType == RendererType.Print)
				{
					if (!elem.Printed)
					{
						elem.Visible = false;
					}
				}
			}

			// Second pass: widths and rectangles. A hidden column still gets a Rect at the current
			// FrameLeft, but it adds no width. For example, visible widths Void 0, Name 80 and
			// Color 12 place Color at 80 to 92, and NeedWidth becomes 92.
			foreach(DerivationPanelElement elem in this.ElementList)
			{
				int Width = CommonProc.FloorDown(elem.BaseElementWidth * this.BoundPlot.Renderer.ScaleFactor);

				float Top = GlobalTop;
				float Bottom = GlobalBottom;

				switch(elem.ElementType)
				{
					case DerivationPanelElementType.Void: Width = 0; break;
					// A separator is hidden when the Name column, both the color and group
					// columns, or the info column it is attached to is hidden.
					case DerivationPanelElementType.Separator:
						{
							bool VisibleState = true;
							if (elem.AttachedToNames && !this.IsElementVisible(DerivationPanelElementType.Name))
							{
								VisibleState = false;
							}

							if (elem.AttachedToColorOrGroup && !IsElementVisible(DerivationPanelElementType.GroupMark) && !IsElementVisible(DerivationPanelElementType.Color))
							{
								VisibleState = false;
							}

							if (elem.AttachedToInfoArea && !this.IsElementVisible(DerivationPanelElementType.InfoArea))
							{
								VisibleState = false;
							}

							elem.Visible = VisibleState;
						}
						break;
					case DerivationPanelElementType.Name: Width = CommonProc.CeilUp(NamesFontSize); break;

					case DerivationPanelElementType.InfoArea:
						if (elem.Visible)
						{
							// The info column width is 1.1 times the sample's width in a font 0.8
							// times RightShift. A sample 50 pixels wide gives a column 55 pixels
							// wide.
							using (Font F = new Font(this.GlyphCon.FontName, RightShift * 0.8f))
							{
								this.InfoAreaFontSize = BoundPlot.Renderer.GraphicsOverride.MeasureString(InfoAreaTextSample, F, 0, this.GlyphCon.LocalStringFormat);
								Width = (int)(this.InfoAreaFontSize.Width * 1.1f);
							}
						}
						break;
					case DerivationPanelElementType.CustomArea:
						this.CustomAreaWidth = Width;
						break;
				}

				int ElemTop = (int)Top;
				int ElemHeight = (int)(Bottom - Top);
				elem.Rect = new Rectangle(this.BackArea.Left + FrameLeft, ElemTop, Width, ElemHeight);

				if (elem.Visible)
				{
					NeedWidth = NeedWidth + elem.Rect.Width;
					FrameLeft = FrameLeft + elem.Rect.Width;
				}
				
				// Highlight bounds come from these marker columns whether or not they are visible,
				// so the active zone follows their computed Rect.
				if (elem.HiMode == HighlightMode.HighlightStart)
				{
					HighlightLeft = elem.Rect.Left;
				}
				if (elem.HiMode == HighlightMode.HighlightStop)
				{
					HighlightRight = elem.Rect.Right;
				}
			}
			#endregion

			// Polarity signs need the layout setting, a present panel, and at least one positioned
			// channel and one valid channel.
			this.SignsVisible_ = LayoutPar.SignsVisible & this.Present && this.BoundPlot.BoundSession.Parameters.PositionedChannelCount > 0 && this.BoundPlot.BoundSession.Parameters.ValidChannelCount > 0;

			float ValAccum = 0;
			int ValAccumCnt = 0;
			this.ButtonZeroLineMin = float.MaxValue;

			if (this.BoundPlot.Compound.PrimaryDataView.Sequences != null )
			{
				int ButtonMaxHeight = 0;

				foreach (SampleSequence SourceSeq in this.BoundPlot.Compound.PrimaryDataView.Sequences)
				{
					if (SourceSeq.CompositeChannelLink.PositionIndex != -1)
					{
						// Every positioned channel's button spans the active zone horizontally and
						// its enclosing span vertically, offset by BackArea.Top. ValAccum collects
						// the button heights to average them for the custom rows.
						SourceSeq.EnclosingLeft = HighlightLeft;
						SourceSeq.EnclosingWidth = HighlightRight - HighlightLeft;
						SourceSeq.ButtonRect = new Rectangle(CommonProc.FloorDown(SourceSeq.EnclosingLeft),
																					BackArea.Top + CommonProc.FloorDown(SourceSeq.EnclosingTop),
																					CommonProc.FloorDown(SourceSeq.EnclosingWidth),
																					CommonProc.FloorDown(SourceSeq.EnclosingHeight));

						if (this.ButtonZeroLineMin > this.BackArea.Top + SourceSeq.ZeroLine)
						{
							this.ButtonZeroLineMin = this.BackArea.Top + SourceSeq.ZeroLine;
						}

						if (SourceSeq.ButtonRect.Height > ButtonMaxHeight)
						{
							ButtonMaxHeight = SourceSeq.ButtonRect.Height;
						}

						ValAccum = ValAccum + SourceSeq.ButtonRect.Height;
						ValAccumCnt++;
					}
				}
				ValAccum = ValAccum / ValAccumCnt;


				// Cells are drawn framed (mode 0) unless a sample was measured, channels exist,
				// and the sample is taller than the tallest button.
				this.InfoAreaDrawMode = 0;
				if (this.InfoAreaFontSize != SizeF.Empty)
				{
					if (this.BoundPlot.Compound.PrimaryDataView.Sequences.Count > 0)
					{
						if (InfoAreaFontSize.Height > ButtonMaxHeight)
						{
							this.InfoAreaDrawMode = 1;
						}
					}
				}
			}

			// Screen layout: show the panel, fix the width, build the shadow bitmap and glyph
			// bitmaps at button width, resize the control, then ask custom-area owners to resize.
			// Print layout only records the computed area.
			if (this.BoundPlot.Renderer.PlatformType != RendererType.Print)
			{
				if (Present)
				{
					if (this.DropEnabled)
					{
						this.Visible = true;
					}

					// While a test signal is active the panel never shrinks below its current
					// width.
					if (this.BoundPlot.BoundSession.TestSignalActive)
					{
						if (NeedWidth < this.Width)
						{
							NeedWidth = this.Width;
						}
					}

					BackArea.Width = NeedWidth;

					this.ActiveZoneArea = new Rectangle((int)this.HighlightLeft, 0, (int)(this.HighlightRight - this.HighlightLeft), this.BackArea.Height);

						CreateShadow();

            int ButtonWidth = (int)(this.HighlightRight - this.HighlightLeft);
            this.GlyphCon.DeployGlyphBitmaps(ButtonWidth);

						if (DropEnabled)
						{
							// Рабочая обвязка для панели

							if (this.Width != this.BackArea.Width)
							{
								this.Width = this.BackArea.Width;
							}
						}

						// Custom rows take the average button height, raised to at least 30. An
						// average of 22.4 becomes 30 and marks the area oversized.
						if (this.CustomAreaWidth > 0 && this.BoundPlot.Compound.PrimaryDataView.Sequences.Count > 0)
						{
							int CustomAreaHeight = CommonProc.FloorDown(ValAccum);

							if (CustomAreaHeight < 30)
							{
								CustomAreaHeight = 30;
								CustomAreaOversized = true;
							}

							if (CustomAreaHeight > 0)
							{ 
								// The count passed is all sequences, including unpositioned ones.
								this.FireCustomAreaResize(this.BoundPlot.Compound.PrimaryDataView.Sequences.Count, new Rectangle(0, 0, CustomAreaWidth, CustomAreaHeight));
							}
						}
					}
				else
				{
					if (DropEnabled)
					{
						// Переключение видимости DerivationPanel

						this.Visible = false;
					}
				}
			}
			else
			{
				// PrintArea is replaced by the computed BackArea so GetPrintArea reports the real
				// width.
				BackArea.Width = NeedWidth;

				this.ActiveZoneArea = new Rectangle((int)this.HighlightLeft, 0, (int)(this.HighlightRight - this.HighlightLeft), this.BackArea.Height);
				this.PrintArea = BackArea;
			}
			
		}
		#endregion

		/// <summary>
		/// Raised once per positioned channel when CustomArea drawing is requested. Index is the
		/// channel's PositionIndex. The oversized flag tells handlers the row was raised to the
		/// 30-pixel minimum.
		/// </summary>
		internal void FireCustomAreaDraw(Graphics g, Rectangle Rect, int Index)
		{
			if (this.EventDerivationPanelCustomAreaDraw != null)
			{
				this.EventDerivationPanelCustomAreaDraw(this, new DerivationPanelCustomAreaDrawEventArgs(g, Rect, Index, CustomAreaOversized));
			}
		}

		public event DerivationPanelCustomAreaDrawEventHandler EventDerivationPanelCustomAreaDraw;
		public event DerivationPanelCustomAreaResizeEventHandler EventDerivationPanelCustomAreaResize;

		internal void FireCustomAreaResize(int Count, Rectangle Rect)
		{
			if (this.EventDerivationPanelCustomAreaResize != null)
			{
				this.EventDerivationPanelCustomAreaResize(this, new DerivationPanelCustomAreaResizeEventArgs(Count, Rect));
			}
		}

		/// <summary>
		/// Draws on ActiveGraphics. In normal mode it fills one column, or the whole BackArea when
		/// elem is null, with the panel back color. In overlay mode only Name columns get a
		/// translucent fill from the plot style's first color, so the rest stays see-through.
		/// </summary>
		private void ClearBackground(Graphics g, DerivationPanelElement elem)
		{
			if (this.ActiveGraphics == null)
			{
				return;
			}

			if (!LayoutPar.OverlayModeEnabled)
			{
            
				Color BackColor = this.GlyphCon.BackColor;

				if (this.DrawDebugMode)
				{
					BackColor = CommonProc.GetRandomColor(192, 255, false);
				}

				using (SolidBrush Brush = new SolidBrush(BackColor))
				{
					if (elem != null)
					{
						this.ActiveGraphics.FillRectangle(Brush, elem.Rect);
					}
					else
					{
						Rectangle R = new Rectangle(this.BackArea.Left, this.BackArea.Top, this.BackArea.Width, this.BackArea.Height);
						this.ActiveGraphics.FillRectangle(Brush, R);
					}
				}
			}
			else
			{
				if (elem != null)
				{
					if (elem.ElementType == DerivationPanelElementType.Name)
					{
						Color Col = this.BoundPlot.PlotPar.Style.Element[0].Col.ToColor();
						using (SolidBrush Brush = new SolidBrush(Color.FromArgb(this.OverlayAlpha, Col)))
						{
							this.ActiveGraphics.FillRectangle(Brush, elem.Rect);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns "" for null. A line break is inserted after each ": ", then the string loses two
		/// characters and gains "…" until it measures narrower than Length. Each pass removes the
		/// previous ellipsis, so "abcdef" goes to "abcd…", then "abc…", and so on. Strings of 2 or
		/// fewer characters are returned as they are, and without GlyphCon no cutting happens.
		/// </summary>
		private string GetCuttedString(Font font, string Name, double Length, bool ProcessControlChars)
		{
			if (Name == null)
			{
				return "";
			}

            string Str = (string)Name.Clone();
            if (Str.Contains(':'))
            {
                Str = Str.Replace(": ", ":"+Environment.NewLine);
            }

			if (this.GlyphCon != null)
			{
				while (true)
				{
					if ((double)this.BoundPlot.Renderer.GraphicsOverride.MeasureString(Str, font, 0, this.GlyphCon.LocalStringFormat).Width < Length) break;
					else
					{
						int Length2 = Str.Length;
						if (Length2 <= 2)
						{
							return Str;
						}
						Str = Str.Substring(0, Length2 - 2) + "…";
					}
				}
			}

			return Str;
		}

		/// <summary>
		/// Draws one channel's button state, then its name and optional subtitle. It does nothing
		/// when the channel has no glyph. The name is skipped when DataIndex is -1 or the name is
		/// empty. In super-compact mode only a dash is drawn.
		/// </summary>
		private void DrawName(DerivationPanelElement elem, SampleSequence seq)
		{
			PGlyph glyph = GlyphCon.GetGlyph(seq.ButtonDrawingIndex);
			// Ends true only when no button image path ran (print or overlay graphics) and the
			// channel is the active lead. The name is then underlined to mark it.
			bool IsPressed = true;

			if (glyph != null)
			{
				if (seq.ButtonRect.Height > 1)
				{
					if (BoundPlot.Renderer.PlatformType != RendererType.Print)
					{
						if (this.OverlayGraphics == null)
						{
							bool HotItem = false;

							// The hovered channel in the active zone gets Hovered, or
							// PressedHovered if it is the active lead. Otherwise the active lead
							// alone gets the Pressed image.
							if (this.HighlightedSequence != null && this.ActiveZoneHighlighted)
							{
								if (this.HighlightedSequence.CompositeChannelLink != null)
								{
									if (seq.CompositeChannelLink.PositionIndex == this.HighlightedSequence.CompositeChannelLink.PositionIndex)
									{
										GlyphState NextState = GlyphState.Hovered;

										if (seq.CompositeChannelLink.PositionIndex == BoundPlot.OperationMan.ActiveLeadPositionIndex)
										{
											NextState = GlyphState.PressedHovered;
										}

										Bitmap Bmp = glyph.GetBitmap(NextState);
										if (Bmp != null)
										{
											ActiveGraphics.DrawImageUnscaled(Bmp, seq.ButtonRect.Left, seq.ButtonRect.Top);
										}

										HotItem = true;
									}
								}

							}

							if (!HotItem)
							{
								if (seq.CompositeChannelLink.PositionIndex == this.BoundPlot.OperationMan.ActiveLeadPositionIndex)
								{
									Bitmap Bmp = glyph.GetBitmap(GlyphState.Pressed);
									if (Bmp != null)
									{
										ActiveGraphics.DrawImageUnscaled(Bmp, seq.ButtonRect.Left, seq.ButtonRect.Top);
									}
								}
							}

							IsPressed = false;
						}
					}
				}
				else
				{
					// Buttons 1 pixel tall or less never show a pressed state.
					IsPressed = false; // не отображаем состояние Pressed
				}
			}
			else
			{
				return;
			}

			if (IsPressed)
			{
				if (seq.CompositeChannelLink.PositionIndex != this.BoundPlot.OperationMan.ActiveLeadPositionIndex)
				{
					IsPressed = false;
				}
			}

			if (((ObsaNor.CompositeChannel)seq.CompositeChannelLink).DataIndex == -1)
			{
				return;
			}

			FontStyle Style = FontStyle.Regular;
			if (IsPressed)
			{
				Style = FontStyle.Underline;
			}

			bool IsValid = seq.CompositeChannelLink.JointType.IsValid();

			Color FontColor = Color.Black;

			if (BoundPlot.Renderer.PlatformType != RendererType.Print)
			{

				bool LightenColor = false;

				if (this.ColoredDerivations)
				{
					FontColor = this.BoundPlot.GetLeadColor(seq).IntToColor(true);
				}
				else
				{
					FontColor = this.GlyphCon.FontColor;
				} 

				if (IsValid)
				{
					if (!this.BoundPlot.BoundSession.IsComponents)
					{
						if (this.BoundPlot.BoundSession.Depository.SpacialFilterAvailable)
						{
							// While ICA is assigned and enabled on a session with a spatial
							// filter, the blue channel is forced to the opposite extreme. A blue
							// of 40 becomes 255, and a blue of 200 becomes 0.
							if (this.BoundPlot.BoundSession.Parameters.IcaMode != ICAMode.Disabled &&
								this.BoundPlot.BoundSession.Parameters.IcaMode != ICAMode.Unassigned)
							{
								if (FontColor.B < 128)
								{
									FontColor = Color.FromArgb(FontColor.R, FontColor.G, 255);
								}
								else
								{
									FontColor = Color.FromArgb(FontColor.R, FontColor.G, 0);
								}
							}
						}
					}
				}
				else
				{
					LightenColor = true;
				}

				// When another lead is active, or the joint is invalid, the name is drawn at alpha
				// 128.
				if (this.BoundPlot.OperationMan.ActiveLeadPositionIndex != -1 &&
					this.BoundPlot.OperationMan.ActiveLeadPositionIndex != seq.CompositeChannelLink.PositionIndex)
				{
					LightenColor = true;
				}

				if (LightenColor)
				{
					FontColor = Color.FromArgb(128, FontColor);
				}
			}
			



			if (String.IsNullOrEmpty(((ObsaNor.CompositeChannel)seq.CompositeChannelLink).Name))
			{
				return;
			}

			string SubString = null;
			float AvailableHeight = seq.ButtonRect.Bottom - seq.ButtonRect.Top;

			int LocationX = elem.Rect.Left;

			// A dash 6 times ScaleFactor long, at the button's vertical middle, replaces the text.
			if (this.SuperCompactHeightMode)
			{
				using (Pen P = new Pen(FontColor))
				{
					int LocationY = seq.ButtonRect.Top + seq.ButtonRect.Height / 2;

					int L = CommonProc.FloorDown(6 * this.BoundPlot.Renderer.ScaleFactor);

					this.ActiveGraphics.DrawLine(P, LocationX, LocationY, LocationX + L, LocationY);
				}

				return;
			}


			MeasureUnits Units = seq.CompositeChannelLink.Units;
			// A subtitle needs room, the layout setting and a valid joint. Non-regular display
			// types clear the units so no subtitle kind matches. Component sessions always use CA.
			bool ValueVisible = (this.SubTitlePlaceAvailable && this.LayoutPar.SubTitlesVisible) && IsValid;
			if (seq.CompositeChannelLink.DisplayType != LeadDisplayType.Regular)
			{
				Units = MeasureUnits.Uninitialized;
			}
			if (this.BoundPlot.BoundSession.IsComponents)
			{
				Units = MeasureUnits.CA;
			}

			if (ValueVisible)
			{
				double Ampl;
				string Str1;

				switch (Units)
				{
					// Shows the channel group's gain, in MkV or MkVinMm depending on the vertical
					// scale interaction mode.
					case MeasureUnits.MkV:
						// Показываем усиление

					GainCode GainValue =  ((ViewComposite)this.BoundPlot.BoundSession.ActiveView).GroupManager.GetGroup(seq.CompositeChannelLink.GroupID, true).Gain;

					MeasureUnits DesiredUnits = this.BoundPlot.SysPar.VertScaleInterface == VerticalScaleInteractionMode.Normal ? MeasureUnits.MkV : MeasureUnits.MkVinMm;

						string Str2 = CommonProc.ShowGain(GainValue, DesiredUnits);

						SubString = Str2;
						break;

					case MeasureUnits.Perc:
					case MeasureUnits.PercEnergy:
						ValueVisible = false;
						break;

					// The component's energy is shown with one decimal, so 12.345 becomes "12.3".
					// It stays "?" when the absolute value is 0.000001 or less, 10,000,000 or
					// more, or when there is no spatial filter.
					case MeasureUnits.CA:
						if (this.BoundPlot.BoundSession.IsComponents)
						{
							int CurrentUnit = seq.CompositeChannelLink.PositionIndex;

							Ampl = 0;
							if (this.BoundPlot.BoundSession.Depository.Spacial != null)
							{
								Ampl = this.BoundPlot.BoundSession.Depository.Spacial.GetEnergy(CurrentUnit);
							}
							Str1 = "?";

							if (Math.Abs(Ampl) > 0.000001)
							{
								if (Math.Abs(Ampl) < 10000000.0)
								{
									Str1 = String.Format("{0:F1}", Ampl);
								}
							}

							SubString = Str1;
						}
						break;

					default:
						break;
				}
			}


			// Name and subtitle are centered together. With a button top of 100, height 40, name
			// height 14 and subtitle height 10, the name starts at 108 and the subtitle at 122.
			// Without a subtitle the name starts at 120 - 7 = 113.
			float RectMiddle = (seq.ButtonRect.Bottom + seq.ButtonRect.Top) / 2.0f;

			float SizeA = 0;
			float SizeB = SubTitleFontHeight;

			using (Font F = new Font(this.GlyphCon.FontName, glyph.FontSize, Style))
			{
				string Str = GetCuttedString(F, ((ObsaNor.CompositeChannel)seq.CompositeChannelLink).Name, elem.Rect.Width, true);
				SizeF TestSize = ActiveGraphics.MeasureString(Str, F, 0, this.GlyphCon.LocalStringFormat);
				SizeA = TestSize.Height;

				int YBegin = 0;
				if (ValueVisible)
				{
					YBegin = CommonProc.FloorDown((AvailableHeight - (SizeB + SizeA)) / 2.0f + seq.ButtonRect.Top);
				}
				else
				{
					YBegin = CommonProc.FloorDown(RectMiddle - TestSize.Height / 2.0f);
				}

				// In FillAndFrame print mode a white box behind the text keeps it readable over
				// printed traces.
				if (this.BoundPlot.Renderer.PlatformType == RendererType.Print)
				{
					if (this.BoundPlot.PrintPar.ChannelPanelMode == Parameters.ChannelPanelPrintMode.FillAndFrame)
					{
						using (SolidBrush B = new SolidBrush(Color.White))
						{
							ActiveGraphics.FillRectangle(B, LocationX, YBegin, TestSize.Width, TestSize.Height);
						}
					}
				}

				using (Brush B = new SolidBrush(FontColor))
				{
					ActiveGraphics.DrawString(Str, F, B, LocationX, YBegin, this.GlyphCon.LocalStringFormat);
				}
			}

			if (ValueVisible && SubString != null)
			{
				using (Font F = new Font(this.GlyphCon.FontName, SubTitleFontSize))
				{
					int YBegin = CommonProc.FloorDown((AvailableHeight - (SizeB + SizeA)) / 2.0f + SizeA + seq.ButtonRect.Top);

					if (this.BoundPlot.Renderer.PlatformType == RendererType.Print)
					{
						if (this.BoundPlot.PrintPar.ChannelPanelMode == Parameters.ChannelPanelPrintMode.FillAndFrame)
						{
							SizeF TestSizeB = ActiveGraphics.MeasureString(SubString, F, 0, this.GlyphCon.LocalStringFormat);
							using (SolidBrush B = new SolidBrush(Color.White))
							{
								ActiveGraphics.FillRectangle(B, LocationX, YBegin, TestSizeB.Width, TestSizeB.Height);
							}
						}
					}

					using (Brush B = new SolidBrush(FontColor))
					{
						ActiveGraphics.DrawString(SubString, F, B, LocationX, YBegin, this.GlyphCon.LocalStringFormat);
					}
				}
			}
		}

		/// <summary>
		/// Returns the widest text the info column may show, so its width can be measured. It
		/// returns null for None, when the panel is absent, or with no positioned or valid
		/// channels. The value bits take precedence. The ChannelProperties dummy kind gives "000"
		/// only when the value bits produced nothing.
		/// </summary>
		private string GetInfoAreaTextSample(DerivationPanelInfoValueMode infomode)
		{
			if (infomode == DerivationPanelInfoValueMode.None)
			{
				return null;
			}

			string sample = null;

			if (this.Present && this.BoundPlot.BoundSession.Parameters.PositionedChannelCount > 0 && this.BoundPlot.BoundSession.Parameters.ValidChannelCount > 0)
			{
                if (((int)infomode & InfoModeValueMask) != 0)
                {
                    switch ((DerivationPanelInfoValueMode)((int)infomode & InfoModeValueMask))
                    {
                        case DerivationPanelInfoValueMode.DcRaw:
                            sample = "-0000";
                            break;
                        case DerivationPanelInfoValueMode.N50Perc:
                        case DerivationPanelInfoValueMode.N60Perc:
                        case DerivationPanelInfoValueMode.DcSwed:
                        case DerivationPanelInfoValueMode.EnergyAmpl:
                        case DerivationPanelInfoValueMode.PowerN50:
                        case DerivationPanelInfoValueMode.PowerN60:
                        case DerivationPanelInfoValueMode.AmpPerc:
                            sample = "000000";
                            break;
                        case DerivationPanelInfoValueMode.ImpedanceByAmpRaw:
                            sample = "000";
                            break;
                        default:
                            sample = "0000000";
                            break;
                    }
                }

				// пробуем посчитать
                if (string.IsNullOrEmpty(sample) && ((int)infomode & InfoModeDummyMask) != 0)
				{
                    if (((int)infomode & InfoModeDummyMask) == (int)DerivationPanelInfoValueMode.ChannelProperties)
                    {
                        sample = "000";
                    }
				}
			}

			return sample;
		}

		/// <summary>
		/// Values from 0 up to below 255 are printed as they are, so 37.5 gives "37.5". Values of
		/// 255 or more give "∞", and negative values give "?".
		/// </summary>
		private string ShowImpedanceValue(double value)
		{
			if (value >= 0)
			{
				if (value < 255)
				{
					return value.ToString();
				}

				return @"∞";
			}

			return "?";
		}

		/// <summary>
		/// Draws one channel's info value cell, or two for bipolar impedance. Object and Virtual
		/// channels count as local complex channels when their UID is ObjSector (ExtraIndex 0) or
		/// NoUID (ExtraIndex -1, one cell width to the left). Those use glyph 0. Other channels
		/// need a position, data and a visible display type, and use their own glyph.
		/// </summary>
		private void DrawInfoArea(DerivationsUpdateMode Mode, DerivationPanelElement elem, SampleSequence seq, DerivationPanelInfoValueMode complexDerInfoMode)
		{
			if (complexDerInfoMode == DerivationPanelInfoValueMode.None)
			{
				return;
			}

			if (seq == null)
			{
				return;
			}

			UTID Type = UIDDefaultsEx.GetType(((ObsaNor.CompositeChannel)seq.CompositeChannelLink).UID);

			bool IsLocalComplexChannel = false;
			int ExtraIndex = 0;
			int ButtonDrawingIndex = 0;

			switch (Type)
			{
				case UTID.Object:
				case UTID.Virtual:
				{
					if (((ObsaNor.CompositeChannel)seq.CompositeChannelLink).UID == UID.ObjSector)
					{
						IsLocalComplexChannel = true;
						ExtraIndex = 0;
					}
					else if (((ObsaNor.CompositeChannel)seq.CompositeChannelLink).UID == UID.NoUID)
					{
						IsLocalComplexChannel = true;
						ExtraIndex = -1;
					}

					break;
				}
				default:
				{
					if (seq.CompositeChannelLink.PositionIndex == -1)
					{
						return;
					}
					
					if (((ObsaNor.CompositeChannel)seq.CompositeChannelLink).DataIndex == -1)
					{
						return;
					}

					if (seq.CompositeChannelLink.DisplayType == LeadDisplayType.Hidden)
					{
						return;
					}

					ButtonDrawingIndex = seq.ButtonDrawingIndex;
					break;
				}
			}

			ObsaNor.InfoValueDisplayMode DisplayMode = seq.CompositeChannelLink.InfoDisplayMode;
			if (DisplayMode == InfoValueDisplayMode.Hidden)
			{
				return;
			}

			if (((ObsaNor.CompositeChannel)seq.CompositeChannelLink).InfoValues == null)
			{
				return;
			}

			ChannelInfoValueType FlagsChannelInfo = this.BoundPlot.BoundSession.GetChannelInfoValueType();

			// In values-only mode an unchanged value is not redrawn, because its column was not
			// cleared either.
			if (Mode == (DerivationsUpdateMode.ComplexAreaInfoValues | DerivationsUpdateMode.InfoValues))
			{
				if (!((ObsaNor.CompositeChannel)seq.CompositeChannelLink).InfoValues.CheckModified(FlagsChannelInfo))
				{
					return;
				}
			}

			string Text = "";
			// Right-aligned, vertically centered, unwrapped text. The finally block disposes it
			// even on the early return for disabled impedance.
			StringFormat sf = new StringFormat();
			{
				sf.Alignment = StringAlignment.Far;
				sf.LineAlignment = StringAlignment.Center;
				sf.Trimming = StringTrimming.None;
				sf.FormatFlags = StringFormatFlags.NoWrap;
			}
			try
			{

			// The cell is centered on the button with the info font height. A button top of 100,
			// height 30 and font height 12 give a top of 109.
			Rectangle GlyphRect = new Rectangle(elem.Rect.Left, 
																					(int)(seq.ButtonRect.Top + ((seq.ButtonRect.Height - this.InfoAreaFontSize.Height)/2.0f)), 
																					elem.Rect.Width - 1, 
																					(int)this.InfoAreaFontSize.Height);


			PGlyph glyph = null;

			ObsaNor.InfoValueDisplayMode DrawColorSugestion = DisplayMode;

			glyph = GlyphCon.GetGlyph(ButtonDrawingIndex);
			if (glyph != null)
			{
				// Complex elements show only dummy-kind values: a positive value in a white
				// impedance-style cell, otherwise "?" in a gray cell.
				if (Type == UTID.ComplexElement)
				{
					if (((int)complexDerInfoMode & InfoModeDummyMask) != 0)
					{
						double complexValues = ((ObsaNor.CompositeChannel)seq.CompositeChannelLink).InfoValues.GetValue(FlagsChannelInfo);

						ObsaNor.InfoValueDisplayMode InfoStateDef;

						if (complexValues > 0)
						{
							Text = complexValues.ToString();
							UInt32 CustomColor = 0xFFFFFF;
							InfoStateDef = (ObsaNor.InfoValueDisplayMode)(ImpedanceColorMode | (int)CustomColor);
							DrawInfoValueCell(seq, Text, GlyphRect, InfoStateDef, glyph.FontSize, sf);
						}
						else
						{
							Text = "?";
							InfoStateDef = unchecked((ObsaNor.InfoValueDisplayMode)NullColorMode);
							DrawInfoValueCell(seq, Text, GlyphRect, InfoStateDef, glyph.FontSize, sf);
						}
					}
				}
				else
				{
					if (Type == UTID.Electrode || Type == UTID.ComplexBranch || IsLocalComplexChannel)
					{
						switch ((DerivationPanelInfoValueMode)((int)complexDerInfoMode & InfoModeValueMask))
						{
							case  DerivationPanelInfoValueMode.None: break;
							// Significant digits depend on magnitude: 12345.6 gives "12346",
							// 3.14159 gives "3.1", and 123.45 gives "123".
							case DerivationPanelInfoValueMode.N50Perc:
							case DerivationPanelInfoValueMode.N60Perc:
							case DerivationPanelInfoValueMode.AmpPerc:
								{
									double num = ((ObsaNor.CompositeChannel)seq.CompositeChannelLink).InfoValues.GetValue(FlagsChannelInfo);
									if (num > 1000)
									{
										Text = string.Format("{0:G5}", num);
									}
									else if (num < 10)
									{
										Text = string.Format("{0:G2}", num);
									}
									else
									{
											Text = string.Format("{0:G3}", num);
									}
									DrawInfoValueCell(seq, Text, GlyphRect, DrawColorSugestion, glyph.FontSize, sf);
								}
								break;
							// Ratios of 2 or more use the greater-than color. Values from 1.5 up
							// to 2 use the near color, so 1.75 shows as "1.75". Values of 0.1 or
							// less show as "< 0.1". Anything else, such as 0.5, uses the normal
							// color.
							case DerivationPanelInfoValueMode.DcSwed:
							case DerivationPanelInfoValueMode.EnergyAmpl:
							case DerivationPanelInfoValueMode.PowerN50:
							case DerivationPanelInfoValueMode.PowerN60:
							{
								double num = ((ObsaNor.CompositeChannel)seq.CompositeChannelLink).InfoValues.GetValue(FlagsChannelInfo);
								if(num >= 2.0)
								{
									Text = string.Format("{0:G2}", num);
									DrawColorSugestion = (ObsaNor.InfoValueDisplayMode)GreaterThanNormalValueColor;
								}
								else if (num > 1.5 && num < 2.0)
								{
									Text = string.Format("{0:G3}", num);
									DrawColorSugestion = (ObsaNor.InfoValueDisplayMode)NearNormalValueColor;
								}
								else if(num <= 0.1)
								{
									Text = string.Format("< 0.1", num);
									DrawColorSugestion = (ObsaNor.InfoValueDisplayMode)LessNormalValueColor;
								}
								else
								{
									Text = string.Format("{0:G3}", num);
									DrawColorSugestion = (ObsaNor.InfoValueDisplayMode)NormalValueColor;
								}
								DrawInfoValueCell(seq, Text, GlyphRect, DrawColorSugestion, glyph.FontSize, sf);
							}
								break;
							// A value of exactly 1e9 shows "?" in gray. Otherwise the absolute
							// value is compared with the tune thresholds. With Good 50 and Bad
							// 150, -80 shows "-80" in the near color.
							case DerivationPanelInfoValueMode.DcRaw:
								{
									bool myFlag = true;
									double num = ((ObsaNor.CompositeChannel)seq.CompositeChannelLink).InfoValues.GetValue(FlagsChannelInfo);
									if (num != 1e9)
									{
										Text = num.ToString(@"F0");
										double num2 = Math.Abs(num);

										if (num2 > this.BoundPlot.TunePar.DCInputThresholdBad)
										{
											DrawColorSugestion = (ObsaNor.InfoValueDisplayMode)GreaterThanNormalValueColor;
										}
										else
										{
											if (num2 > this.BoundPlot.TunePar.DCInputThresholdGood)
											DrawColorSugestion = (ObsaNor.InfoValueDisplayMode)NearNormalValueColor;
											else
											DrawColorSugestion = (ObsaNor.InfoValueDisplayMode)LessNormalValueColor;
										}
										myFlag = false;
									}

									if (myFlag)
									{
										Text = "?";
										DrawColorSugestion = unchecked((ObsaNor.InfoValueDisplayMode)NullColorMode);
									}

									DrawInfoValueCell(seq, Text, GlyphRect, DrawColorSugestion, glyph.FontSize, sf);
								}
								break;
							// Impedance cells take their color from the active scale's palette and
							// their text from ShowImpedanceValue. A local complex channel is moved
							// to the complex-area row. A bipolar branch shows its own value above
							// the button middle and the opposite value below it.
							case DerivationPanelInfoValueMode.ImpedanceByAmpRaw:
								{
									if (((ObsaNor.CompositeChannel)seq.CompositeChannelLink).ImpedanceInfoMode == ChannelImpedanceInfoMode.Disable)
									{
										return;
									}

									bool IsBipolar = false;
									
									if (Type == UTID.ComplexBranch &&
										((ObsaNor.CompositeChannel)seq.CompositeChannelLink).ImpedanceInfoMode == ChannelImpedanceInfoMode.Bipolar)
									{
										IsBipolar = true;
									}

									double value = ((ObsaNor.CompositeChannel)seq.CompositeChannelLink).InfoValues.GetValue(FlagsChannelInfo);

									uint CustomColorImpedanceVal = GetImpedanceColor(value);
									DrawColorSugestion = (ObsaNor.InfoValueDisplayMode)(ImpedanceColorMode | (int)CustomColorImpedanceVal);
									Text = ShowImpedanceValue(value);

									// Расчитываем дополнительную позицию для вывода второго значения
									if (IsLocalComplexChannel)
									{
										int VRH = this.BoundPlot.VirtualAreaHeight;
										GlyphRect = new Rectangle(elem.Rect.Left + ExtraIndex * (int)(this.InfoAreaFontSize.Width * 1.1f),
																			BackArea.Top + this.BoundPlot.BackAreaComplexTopShift + VRH - this.BoundPlot.VirtualAreaTop,
																			elem.Rect.Width - 1,
																			(int)this.InfoAreaFontSize.Height);
									}
									else if (IsBipolar)
									{
										// The first cell ends at the button's midline and the
										// second starts 2 pixels below it. With top 100, height 40
										// and font height 12 they start at 108 and 122.
										GlyphRect = new Rectangle(GlyphRect.Left,
																		(int)(seq.ButtonRect.Top + (seq.ButtonRect.Height / 2.0f - this.InfoAreaFontSize.Height)),
																		GlyphRect.Width,
																		GlyphRect.Height);
									}

									DrawInfoValueCell(seq, Text, GlyphRect, DrawColorSugestion, glyph.FontSize, sf);


									if (IsBipolar)
									{
										ObsaNor.ChannelInfoValueType FlagsOppsiteChannelType = FlagsChannelInfo | ObsaNor.ChannelInfoValueType.GetOppsiteImpedanceValue;

										double valueOpposite = ((ObsaNor.CompositeChannel)seq.CompositeChannelLink).InfoValues.GetValue(FlagsOppsiteChannelType);

										uint CustomColorImpedanceValOp = GetImpedanceColor(valueOpposite);
										DrawColorSugestion = (ObsaNor.InfoValueDisplayMode)(ImpedanceColorMode | (int)CustomColorImpedanceValOp);
										Text = ShowImpedanceValue(valueOpposite);

										// Расчитываем дополнительную позицию для вывода второго значения
										GlyphRect = new Rectangle(GlyphRect.Left,
																					(int)(seq.ButtonRect.Top + (seq.ButtonRect.Height / 2.0f + 2)),
																					GlyphRect.Width,
																					GlyphRect.Height);

										DrawInfoValueCell(seq, Text, GlyphRect, DrawColorSugestion, glyph.FontSize, sf);
									}
								}
									break;
							default:
								{
									// Any other value kind is shown with four significant digits
									// in the channel's own display-mode color.
									double complexValues = ((ObsaNor.CompositeChannel)seq.CompositeChannelLink).InfoValues.GetValue(FlagsChannelInfo);
									Text = string.Format("{0:G4}", complexValues);
									DrawInfoValueCell(seq, Text, GlyphRect, DrawColorSugestion, glyph.FontSize, sf);
								}
								break;
						}
					}
				}
			}
			}
			finally
			{
				sf.Dispose();
			}
		}

		/// <summary>
		/// Draws one info cell on ActiveGraphics. It picks fill, frame and text colors from the
		/// display mode when colors are enabled. In super-compact mode it draws a 2-pixel bar at
		/// the cell's right edge. In draw mode 0 it draws a framed box; in mode 1 it draws a
		/// background strip with text in the fill color. The text uses 0.8 of the glyph font size
		/// and is skipped when that size is 0.
		/// </summary>
		private void DrawInfoValueCell(SampleSequence Sequence, string Text, Rectangle Rect, InfoValueDisplayMode DisplayMode, float FontSize, StringFormat sf)
		{
            if (((ObsaNor.CompositeChannel)Sequence.CompositeChannelLink).InfoValues == null)
            {
                return;
            }

			Color FillColor = Color.White;
			Color FrameColor = Color.Black;
			
			if (this.LayoutPar.OverlayModeEnabled && this.BoundPlot.Renderer.PlatformType != RendererType.Print)
			{
				FillColor = Color.FromArgb(this.OverlayAlpha, Color.White);
				FrameColor = Color.FromArgb(this.OverlayAlpha, Color.Black);
			}

			Color FontColor = this.GlyphCon.FontColor;

			if (this.LayoutPar.ColorsEnabled)
			{
				switch ((int)DisplayMode & ColorModeMask)
				{
					case NormalColorMode:
						switch ((int)DisplayMode)
						{
							case NormalValueColor: 
									GetInfoColors(Color.GreenYellow, ref FillColor, ref FrameColor);
								break;
							case SecondaryValueColor: 
									GetInfoColors(Color.Cyan, ref FillColor, ref FrameColor);
								break;
							case LessNormalValueColor: 
									GetInfoColors(0xff00ff00, ref FillColor, ref FrameColor);
								break;
							case NearNormalValueColor: 
									GetInfoColors(0xffffff00, ref FillColor, ref FrameColor);
								break;
							case GreaterThanNormalValueColor: 
									GetInfoColors(0xffff0000, ref FillColor, ref FrameColor);
								break;
							default: 
								GetInfoColors(Color.DarkGray, ref FillColor, ref FrameColor);
								break;
						}
						break;
					case ImpedanceColorMode:
						// Rebuilds an opaque color from the low 24 bits. Mode 0x01336699 gives
						// 0xFF336699.
						Color AddInfoColor = Color.FromArgb((int)DisplayMode & 0x00FFFFFF | unchecked((int)0xFF000000));
						GetInfoColors(AddInfoColor, ref FillColor, ref FrameColor);
						break;
					case NullColorMode:
						FillColor = Color.FromArgb(240, 240, 240);
						FrameColor = Color.FromArgb(221, 221, 221);
						FontColor = Color.FromArgb(192, 192, 192);
						break;
				}
			}

			if (this.DrawDebugMode)
			{
				FillColor = CommonProc.GetRandomColor(false);
			}

			int DrawTypeMode = 1;

			if (this.SuperCompactHeightMode)
			{
				using (SolidBrush Brush = new SolidBrush(FillColor))
				{
					int LocationY = Rect.Top + Rect.Height / 2;
					
					int L = CommonProc.FloorDown(6 * this.BoundPlot.Renderer.ScaleFactor);
					Rectangle R = new Rectangle(Rect.Right - 1 - L, LocationY, L, 2);

					ActiveGraphics.FillRectangle(Brush, R);
				}
				return;
			}

			
			if (this.InfoAreaDrawMode == 0)
			{
				using (SolidBrush SB = new SolidBrush(FillColor))
				{
					ActiveGraphics.FillRectangle(SB, Rect);
				}

				using (Pen P = new Pen(FrameColor))
				{
					ActiveGraphics.DrawRectangle(P, Rect.Left, Rect.Top, Rect.Width - 1, Rect.Height - 1);
				}
			}
			else
			{
				using (SolidBrush SB = new SolidBrush(this.GlyphCon.BackColor))
				{
					Rectangle R = Rect;
					// The background strip is inset 2 pixels at top and bottom, so neighboring
					// cells stay apart.
					R.Inflate(0, -2);
					ActiveGraphics.FillRectangle(SB, R);
				}

				FontColor = FillColor;
			}

			if (!String.IsNullOrEmpty(Text))
			{
				using (SolidBrush B = new SolidBrush(FontColor))
				{
					if (FontSize != 0)
					{
						using (Font TempFont = new Font(this.GlyphCon.FontName, FontSize * 0.8f))
						{
							if (DrawTypeMode == 1)
							{
								SizeF TextSize = ActiveGraphics.MeasureString(Text, TempFont, Rect.Width, sf);
								ActiveGraphics.DrawString(Text, TempFont, B, Rect, sf);
							}
							else
							{
								ActiveGraphics.DrawString(Text, TempFont, B, Rect, sf);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The integer part of the value indexes the impedance palette, with CommonProc.Ensure
		/// given 0 and Length-1 as bounds. For example, 37.8 reads entry 37. The alpha byte is
		/// stripped so the caller can add ImpedanceColorMode.
		/// </summary>
		private uint GetImpedanceColor(double Value)
		{
			if (this.LayoutPar.ActiveScale == null)
			{
				return DefImpColor;
			}

			if (this.LayoutPar.ActiveScale.PaletteUintImp == null)
			{
				return DefImpColor;
			}

			if (Value < 0)
			{
				return DefImpColor;
			}

			int Index = (int)Value;
			CommonProc.Ensure(ref Index, 0, this.LayoutPar.ActiveScale.PaletteUintImp.Length - 1);

			return this.LayoutPar.ActiveScale.PaletteUintImp[Index] & 0x00FFFFFF;
		}

		/// <summary>
		/// Derives a light fill and a dark frame from one source color, both made translucent in
		/// screen overlay mode. The overload below takes the same color as a raw ARGB value.
		/// </summary>
		private void GetInfoColors(Color SourceColor, ref Color ResultFillColor, ref Color ResultFrameColor)
		{
			ResultFillColor = Color.FromArgb((int)GraphicUtility.GetDissolveColor((uint)SourceColor.ToArgb(), 0xFFFFFFFF, FillFade, false));
			ResultFrameColor = Color.FromArgb((int)GraphicUtility.GetDissolveColor((uint)SourceColor.ToArgb(), 0xFF000000, FrameFade, false));

			if (this.LayoutPar.OverlayModeEnabled && this.BoundPlot.Renderer.PlatformType != RendererType.Print)
			{
				ResultFillColor = Color.FromArgb(this.OverlayAlpha, ResultFillColor);
				ResultFrameColor = Color.FromArgb(this.OverlayAlpha, ResultFrameColor);
			}
		}

		private void GetInfoColors(UInt32 SourceCol, ref Color ResultFillColor, ref Color ResultFrameColor)
		{
			ResultFillColor = Color.FromArgb((int)GraphicUtility.GetDissolveColor(SourceCol, 0xFFFFFFFF, FillFade, false));
			ResultFrameColor = Color.FromArgb((int)GraphicUtility.GetDissolveColor(SourceCol, 0xFF000000, FrameFade, false));

			if (this.LayoutPar.OverlayModeEnabled && this.BoundPlot.Renderer.PlatformType != RendererType.Print)
			{
				ResultFillColor = Color.FromArgb(this.OverlayAlpha, ResultFillColor);
				ResultFrameColor = Color.FromArgb(this.OverlayAlpha, ResultFrameColor);
			}
		}

		/// <summary>
		/// Draws a short caption for the current value kind, centered above the info column in an
		/// 8-point font. It is drawn only when complex text is enabled and ButtonZeroLineMin lies
		/// inside the column height. Kinds without a caption draw nothing.
		/// </summary>
		private void DrawInfoAreaAttributes(DerivationPanelElement elem, DerivationPanelInfoValueMode complexInfoMode)
		{
			

			if (complexInfoMode == DerivationPanelInfoValueMode.None)
			{
				return;
			}


			string QText = null;
			switch ((DerivationPanelInfoValueMode)((int)complexInfoMode & InfoModeValueMask))
			{
				case DerivationPanelInfoValueMode.DcRaw:
					QText = "DC";
					break;
				case DerivationPanelInfoValueMode.ImpedanceByAmpRaw:
				case DerivationPanelInfoValueMode.ImpedanceByAmpN50Raw:
					QText = String.Format("{0}{1}", CommonStrings.Kilo, CommonStrings.Ohm);
					break;
				case DerivationPanelInfoValueMode.N50Perc:
					QText = "N50 [PP]";
					break;
				case DerivationPanelInfoValueMode.PowerN50:
					QText = "N50 R";
					break;
				case DerivationPanelInfoValueMode.N60Perc:
					QText = "N60 [PP]";
					break;
				case DerivationPanelInfoValueMode.PowerN60:
					QText = "N60 R";
					break;
				case DerivationPanelInfoValueMode.AmpPerc:
					QText = "Amp [PP]";
					break;
				case DerivationPanelInfoValueMode.EnergyAmpl:
					QText = "Amp R";
					break;
				case DerivationPanelInfoValueMode.DcSwed:
					QText = "DC R";
					break;
				case DerivationPanelInfoValueMode.ArawMax:
					QText = "ARawMax";
					break;
				case DerivationPanelInfoValueMode.AaveExpanded:
					QText = "AAve";
					break;
				case DerivationPanelInfoValueMode.AaveInline:
					QText = "AAve";
					break;
				case DerivationPanelInfoValueMode.MaxAmpRawMaxDev:
					QText = "Dev";
					break;

			}

			string EText = null;
			switch ((DerivationPanelInfoValueMode)((int)complexInfoMode & InfoModeValueMask))
			{
				case DerivationPanelInfoValueMode.DcRaw:
					EText = CommonStrings.Milli + CommonStrings.Volt;
					break;
				case DerivationPanelInfoValueMode.ImpedanceByAmpRaw:
				case DerivationPanelInfoValueMode.ImpedanceByAmpN50Raw:
					EText = CommonStrings.Kilo + CommonStrings.Ohm;
					break;
				default:
					EText = CommonStrings.Micro + CommonStrings.Volt;
					break;
			}

			if (this.DrawComplexText)
			{
				if (this.ButtonZeroLineMin > 0 && this.ButtonZeroLineMin < elem.Rect.Height)
				{
					string Text = null;

					if (!String.IsNullOrEmpty(QText))
					{
						Text += QText;
					}

					if (!string.IsNullOrEmpty(Text))
					{
						using (Font font = new Font(this.GlyphCon.FontName, 8))
						{
							using (SolidBrush brush = new SolidBrush(this.GlyphCon.FontColor))
							{
								SizeF textSize = ActiveGraphics.MeasureString(Text, font, 0, this.GlyphCon.LocalStringFormat);

								int LocationX = (int)(elem.Rect.Left + elem.Rect.Width / 2 - textSize.Width / 2.0f);
								int LocationY = BackArea.Top + (int)(elem.Rect.Top - textSize.Height);

								ActiveGraphics.DrawString(Text, font, brush, LocationX, LocationY);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws nothing unless color boxes or invalid joints are present, or in super-compact
		/// mode. A valid channel with a regular or inverted display gets a square in its lead
		/// color, textured on screen. An invalid channel gets the warning sign when invalids are
		/// present.
		/// </summary>
		private void DrawColorBox(DerivationPanelElement elem, SampleSequence seq)
		{
			if (!this.ColorBoxesPresent && !this.InvalidsPresent)
			{
				return;
			}

			if (this.SuperCompactHeightMode)
			{
				return;
			}

			float RectMiddle = (seq.ButtonRect.Bottom + seq.ButtonRect.Top) / 2.0f;

			if (ColorBoxesPresent && seq.CompositeChannelLink.JointType.IsValid())
			{
					PGlyph Glyph = this.GlyphCon.GetGlyph(seq.ButtonDrawingIndex);
					if (Glyph != null)
					{
						// Нарисовать цветной шарик
						if (seq.CompositeChannelLink.DisplayType == LeadDisplayType.Regular ||
							seq.CompositeChannelLink.DisplayType == LeadDisplayType.Inverted)
						{
							((ObsaNor.ViewComposite)this.BoundPlot.BoundSession.ActiveView).GroupManager.GetGroup(seq.CompositeChannelLink.GroupID, true);

							using (SolidBrush ColorBrush = new SolidBrush(BoundPlot.GetLeadColor(seq).IntToColor(true)))
							{
								// The square side is ColorPimpSize less 2, centered on the
								// button's middle.
								int DiameterAdj = GlyphCon.ColorPimpSize - 2;
								Rectangle ColorRect = new Rectangle(elem.Rect.Left + 1, CommonProc.FloorDown(RectMiddle - DiameterAdj / 2), DiameterAdj, DiameterAdj);
								ActiveGraphics.FillRectangle(ColorBrush, ColorRect);

								if (BoundPlot.Renderer.PlatformType != RendererType.Print)
								{
									ActiveGraphics.DrawImage(GlyphCon.ChannelColorTextureBmp, ColorRect.Left, ColorRect.Top, DiameterAdj, DiameterAdj);
								}

							}
						}
					}
			}
			else
			{
				if (this.InvalidsPresent)
				{
					if (!seq.CompositeChannelLink.JointType.IsValid())
					{
						int DiameterAdj = 16;
						Rectangle ColorRect = new Rectangle(elem.Rect.Left, CommonProc.FloorDown(RectMiddle - DiameterAdj / 2), DiameterAdj, DiameterAdj);
						ActiveGraphics.DrawImageUnscaled(Resources.Sign_Warning, ColorRect.Left, ColorRect.Top);
					}
				}
			}
		}

		/// <summary>
		/// Only channels with a nonzero group are marked. On screen the group's image is drawn. In
		/// print the group letter is drawn on a pale background. With colors disabled any
		/// non-transparent color turns black, and a transparent color gets no background and black
		/// text.
		/// </summary>
		private void DrawGroupMark(DerivationPanelElement elem, SampleSequence seq)
		{
			PGlyph glyph = GlyphCon.GetGlyph(seq.ButtonDrawingIndex);
			if (glyph != null)
			{
				if (seq.CompositeChannelLink.GroupID != 0)
				{
					int GroupID = seq.CompositeChannelLink.GroupID;

					float RectMiddle = (seq.ButtonRect.Bottom + seq.ButtonRect.Top) / 2.0f;

					if (this.BoundPlot.Renderer.PlatformType != RendererType.Print)
					{
						int GlyphSize = CommonProc.FloorDown(17 * this.BoundPlot.Renderer.ScaleFactor);
						GroupGlyphResource.DrawImageTo(ActiveGraphics, elem.Rect.Left, CommonProc.FloorDown(RectMiddle - GlyphSize / 2), GroupID);
					}
					else
					{
						ElectrodeGroup Group = GroupGlyphResource.GetElectrodeGroupInstance(GroupID);
						if (Group != null)
						{
							string LetterAbove = Group.GlyphLetter;
							Color GlyphColor = Group.GlyphColor.ToColor();

							using (Font font = new Font(this.GlyphCon.FontName, glyph.FontSize))
							{
								SizeF Sz = ActiveGraphics.MeasureString(LetterAbove,
									font,
									0,
									this.GlyphCon.LocalStringFormat);

								Rectangle bg = new Rectangle(elem.Rect.Left,
																(int)(RectMiddle - Sz.Height * 0.4f),
																(int)(elem.Rect.Width * 0.75f),
																(int)(Sz.Height * 0.8f));

								if (!this.LayoutPar.ColorsEnabled)
								{
									if (GlyphColor != Color.Transparent)
									{
										GlyphColor = Color.Black;
									}
								}

								if (GlyphColor != Color.Transparent)
								{
									using (Brush brushBg = new SolidBrush(Color.FromArgb((int)GraphicUtility.GetDissolveColor((uint)GlyphColor.ToArgb(), 0xffffffff, 25, false))))
									{
										ActiveGraphics.FillRectangle(brushBg, bg);
									}
								}

								if (GlyphColor == Color.Transparent)
								{
									GlyphColor = Color.Black;
								}

								using (Brush brush = new SolidBrush(GlyphColor))
								{
									ActiveGraphics.DrawString(LetterAbove, font, brush,
										elem.Rect.Left, CommonProc.FloorDown(RectMiddle - Sz.Height / 2.0f), this.GlyphCon.LocalStringFormat);
								}
							}
						}

						return;
					}
				}
			}
		}

		/// <summary>
		/// Draws a checkbox for regular channels from the spatial filter's component state: 1 is
		/// checked, 0 is unchecked, and anything else, or no spatial filter, draws nothing. The
		/// hovered form is used when this column and channel are under the mouse.
		/// </summary>
		private void DrawSelector(DerivationPanelElement elem, SampleSequence seq)
		{
			PGlyph SelectorGlyph = this.GlyphCon.GetGlyph(this.SelectorsGlyphIndex);
			if (SelectorGlyph == null)
				return;

			if (seq == null || seq.CompositeChannelLink == null)
				return;

			if (elem == null)
				return;

			if (this.GlyphCon.GetGlyph(seq.ButtonDrawingIndex) != null)
			{
				// Нарисовать чекбокс
				if (seq.CompositeChannelLink.DisplayType == LeadDisplayType.Regular)
				{
					float RectMiddle = (seq.ButtonRect.Bottom + seq.ButtonRect.Top) / 2.0f;

					int LocationX = elem.Rect.Left;
					int LocationY = CommonProc.FloorDown(RectMiddle - SelectorGlyph.ReferenceHeight / 2.0f);
					Point Loc = new Point(LocationX, LocationY);

					int SpacialState = -1;

					if (this.BoundPlot.BoundSession.Depository.SpacialFilterAvailable)
					{
						if (seq.CompositeChannelLink.PositionIndex != -1)
						{
							SpacialState = this.BoundPlot.BoundSession.Depository.Spacial.GetComponentState(seq.CompositeChannelLink.PositionIndex);
						}
					}

					GlyphState NextState = GlyphState.None;
					bool HotItem = false;
					if (this.HighlightedSequence != null && elem.Highlighted && seq.CompositeChannelLink.PositionIndex == this.HighlightedSequence.CompositeChannelLink.PositionIndex)
					{
						if (SpacialState == 1)
						{
							NextState = GlyphState.CheckedHovered;
						}
						else
						{
							if (SpacialState == 0)
							{
								NextState = GlyphState.UncheckedHovered;
							}
						}
						HotItem = true;
					}

					if (!HotItem)
					{
						if (SpacialState == 1)
						{
							NextState = GlyphState.Checked;
						}
						else
						{
							if (SpacialState == 0)
							{
								NextState = GlyphState.Normal;
							}
						}
					}


					if (NextState != GlyphState.None)
						{

							Bitmap Bmp = SelectorGlyph.GetBitmap(NextState);
							if (Bmp != null && ActiveGraphics != null)
							{
								ActiveGraphics.DrawImageUnscaled(Bmp, Loc);
							}
						}

				}
			}

		}

		/// <summary>
		/// Draws a millimeter ruler on the right edge of the column. Step is pixels per 10 mm, and
		/// a tick falls every Step/5 (2 mm), with a long tick every fifth. At 96 dpi Step is about
		/// 37.8, ticks are about 7.6 pixels apart, and the center sits 18 pixels below the channel
		/// middle. It centers on the view when there is no active channel or a lead is zoomed.
		/// </summary>
		private void DrawRuler(DerivationPanelElement elem, SampleSequence seq)
		{
			int CenterY = 0;
			if (seq == null || this.BoundPlot.BoundSession.Parameters.ActiveLeadZoomed == 1)
			{
				CenterY = (int)((this.BoundViewAreaHeight - BoundComplexTopShift - BoundComplexBottomShift) * 0.5) + BoundComplexTopShift + this.BackArea.Top + (int)(this.BoundPlot.Renderer.CorrectedDpiY * 10 * 0.5 / 25.4f);

			}
			else
			{
				CenterY = this.BackArea.Top + (int)(seq.EnclosingTop + seq.EnclosingHeight / 2.0 + this.BoundPlot.Renderer.CorrectedDpiY * 10 * 0.5 / 25.4f);
			}

			double Step = this.BoundPlot.Renderer.CorrectedDpiY * 10 / 25.4f;

			if (this.BoundPlot.Renderer.CorrectedDpiY <= 0)
			{
				return;
			}

			Color BlackSemi = Color.FromArgb(150, Color.Black);
			Color WhiteSemi = Color.FromArgb(110, Color.White);
			Color BlackRare = Color.FromArgb(100, Color.Black);
			Color WhiteRare = Color.FromArgb(100, Color.White);

			if (this.BoundPlot.Renderer.PlatformType == RendererType.Print)
			{
				BlackSemi = Color.Black;
				WhiteSemi = Color.Black;
				BlackRare = Color.Black;
				WhiteRare = Color.Black;
			}
			
			using (Pen pen1 = new Pen(BlackSemi, this.BoundPlot.Renderer.LineWidth))
			{
				using (Pen pen2 = new Pen(WhiteSemi, this.BoundPlot.Renderer.LineWidth))
				{
					using (Pen Pen3 = new Pen(BlackRare, this.BoundPlot.Renderer.LineWidth))
					{
						using (Pen Pen4 = new Pen(WhiteRare, this.BoundPlot.Renderer.LineWidth))
						{
							// Long ticks span half the column width and short ticks span 20%, both
							// ending at the right edge. Each tick is drawn again one line width
							// lower in a light pen so it shows on dark and light backgrounds.
							int RightEdge = BackArea.Right - 1;

							int MajorOffset = (int)((float)elem.Rect.Width * 0.5);
							int MinorOffset = (int)((float)elem.Rect.Width * 0.2);

							int X = RightEdge - MajorOffset;
							int X2 = RightEdge - MinorOffset;

							double Y = (double)CenterY;

							int ContrastShift = this.BoundPlot.Renderer.LineWidth;

							int Aperture = 5;
							int DelimRemainder = Aperture;
							// The downward run starts with a long tick at the center. The upward
							// run starts one step above it with the counter at 1, so long ticks
							// stay on the same 10 mm grid.
							while ((int)Y < this.BackArea.Bottom - BoundComplexBottomShift)
							{
								if (DelimRemainder >= Aperture)
								{
									ActiveGraphics.DrawLine(pen1, X, (int)Y, RightEdge, (int)Y);
									ActiveGraphics.DrawLine(pen2, X, (int)Y + ContrastShift, RightEdge, (int)Y + ContrastShift);
									DelimRemainder = 0;
								}
								else
								{
									ActiveGraphics.DrawLine(pen1, X2, (int)Y, RightEdge, (int)Y);
									ActiveGraphics.DrawLine(pen2, X2, (int)Y + ContrastShift, RightEdge, (int)Y + ContrastShift);
								}
								Y = Y + (Step / Aperture);
								DelimRemainder++;
							}

							DelimRemainder = 1;
							Y = (double)CenterY - Step / Aperture;
							while ((int)Y > this.BackArea.Top + BoundComplexTopShift)
							{
								if (DelimRemainder >= Aperture)
								{
									ActiveGraphics.DrawLine(pen1, X, (int)Y, RightEdge, (int)Y);
									ActiveGraphics.DrawLine(pen2, X, (int)Y + ContrastShift, RightEdge, (int)Y + ContrastShift);
									DelimRemainder = 0;
								}
								else
								{
									ActiveGraphics.DrawLine(pen1, X2, (int)Y, RightEdge, (int)Y);
									ActiveGraphics.DrawLine(pen2, X2, (int)Y + ContrastShift, RightEdge, (int)Y + ContrastShift);
								}
								Y = Y - (Step / Aperture);
								DelimRemainder++;
							}

							ActiveGraphics.DrawLine(Pen3, RightEdge, this.BackArea.Top, RightEdge, this.BackArea.Bottom);
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws the polarity signs, swapped when PolarityMinusUp is set. On screen, images go at
		/// the top of BackArea and half a symbol height below the column bottom. In print, "+" and
		/// "-" text goes at the top and bottom of BackArea.
		/// </summary>
		private void DrawSigns(DerivationPanelElement elem)
		{
			StampFontDescription StampTest = this.BoundPlot.Renderer.Stamp[0];

			if (this.BoundPlot.Renderer.PlatformType != RendererType.Print)
			{
						Image Up = this.BoundPlot.PlotPar.PolarityMinusUp ? Resources.DerPanelSignMinus_16 : Resources.DerPanelSignPluse_16;
						Image Down = this.BoundPlot.PlotPar.PolarityMinusUp ? Resources.DerPanelSignPluse_16 : Resources.DerPanelSignMinus_16;

						double SymbolHeight = Up.Height * this.BoundPlot.Renderer.ScaleFactor;

						if (Up != null)
						{
							int LocationY = this.BackArea.Top;
							ActiveGraphics.DrawImageUnscaled(Up, 0, LocationY);
						}

						if (Down != null)
						{
							int LocationY = CommonProc.FloorDown(elem.Rect.Bottom + SymbolHeight * 0.5);
							ActiveGraphics.DrawImageUnscaled(Down, 0, LocationY);
						}
			}
			else
			{
				string Up = this.BoundPlot.PlotPar.PolarityMinusUp ? "-" : "+";
				string Down = this.BoundPlot.PlotPar.PolarityMinusUp ? "+" : "-";

				using (System.Drawing.SolidBrush B = new System.Drawing.SolidBrush(System.Drawing.Color.Black))
				{
					ActiveGraphics.DrawString(Up, StampTest.FontObject, B, this.BackArea.Left, BackArea.Top);
					ActiveGraphics.DrawString(Down, StampTest.FontObject, B, this.BackArea.Left, BackArea.Bottom - StampTest.SymbolHeight);
				}
			}
		}

		/// <summary>
		/// For impedance modes, draws "Ω" with a line over it, right-aligned in the column at the
		/// complex-area row. It uses glyph 0's font size and draws nothing when that glyph is
		/// missing or its font size is 0.
		/// </summary>
		private void DrawExtraTitle(DerivationPanelElement elem, DerivationPanelInfoValueMode complexInfoMode)
		{
            if ((complexInfoMode & DerivationPanelInfoValueMode.ImpedanceByAmpRaw) > 0)
            {
				PGlyph glyph = GlyphCon.GetGlyph(0);
                if (glyph == null)
                    return;
				if (glyph.FontSize == 0)
					return;		
	            using (Font font = new Font(this.GlyphCon.FontName, glyph.FontSize, FontStyle.Regular))
	            {
	                string textOmega = "Ω";
	                SizeF textSizeOmega = ActiveGraphics.MeasureString(textOmega, font, 0, this.GlyphCon.LocalStringFormat);

	                int valHeight = this.BoundPlot.VirtualAreaHeight;

	                int LocationXomega = (int)(elem.Rect.Right - textSizeOmega.Width);
	                int LocationYomega = BackArea.Top + this.BoundPlot.BackAreaComplexTopShift + (valHeight - this.BoundPlot.VirtualAreaTop);

	                Rectangle textRectOmega = new Rectangle(LocationXomega,
	                    LocationYomega,
	                    (int)textSizeOmega.Width - 1,
	                    (int)textSizeOmega.Height - 1);

	                using (Brush brush = new SolidBrush(this.GlyphCon.FontColor))
	                {
	                    ActiveGraphics.DrawString(textOmega, font, brush, textRectOmega, this.GlyphCon.LocalStringFormat);
	                }

	                using (Pen P = new Pen(this.GlyphCon.FontColor))
	                {
	                    ActiveGraphics.DrawLine(P,
	                        textRectOmega.Left,
	                        textRectOmega.Top + 2,
	                        textRectOmega.Right,
	                        textRectOmega.Top + 2);
	                }
	            }
	        }
	    }

		private void DrawNamesTitle(DerivationPanelElement elem, string Title)
		{
		}

		/// <summary>
		/// Entry point for all drawing. RecalculateElements lays out first. DoDraw then captures a
		/// target, clears the requested columns, draws column-level items, then loops every
		/// positioned channel through every visible column. It releases the target in finally and
		/// refreshes the control when drawing into its own bitmap. Nothing is drawn without layout
		/// parameters, a bound plot, an active plot, or while the panel is absent.
		/// </summary>
		public void Render(DerivationsUpdateMode Mode, DerivationPanelLayoutParameters LayoutPar = null, Graphics OverlayGraphics = null)
		{
			if (LayoutPar == null)
			{
				return;
			}

			if (this.BoundPlot == null)
			{
				return;
			}

			DerivationPanelInfoValueMode complexInfoMode = this.BoundPlot.BoundSession.GetComplexDerPanelInfoValueMode();

			if (!this.BoundPlot.Active)
			{
				return;
			}

			// Stored for this render so CaptureGraphics and DrawName can tell overlay drawing from
			// bitmap drawing.
			this.OverlayGraphics = OverlayGraphics;
			this.DragEnabled = true;
			if (this.BoundPlot.BoundSession.Parameters.Inputing || this.BoundPlot.ScrollDirection != ScrollDirection.NoScroll)
			{
				this.DragEnabled = false;
			}

			if ((Mode & DerivationsUpdateMode.RecalculateElements) > 0)
			{
				this.RecalculateElementParameters(LayoutPar);
			}

			if ((Mode & DerivationsUpdateMode.DoDraw) > 0)
			{


				if ((complexInfoMode & DerivationPanelInfoValueMode.ImpedanceByAmpRaw) > 0)
				{
					if (LayoutPar.ActiveScale != null)
					{
						// The first impedance render deploys the palette and forces info values
						// and the info column to redraw in the new colors.
						if (!LayoutPar.ActiveScale.IsDeployed(GradientDeployMode.ImpedanceAndDCInput))
						{
							LayoutPar.ActiveScale.DeployPalette(GradientDeployMode.ImpedanceAndDCInput);

							Mode = Mode | DerivationsUpdateMode.InfoValues | DerivationsUpdateMode.InfoArea;
						}
					}
				}

				this.InfoValuesOnly = Mode == (DerivationsUpdateMode.ComplexAreaInfoValues | DerivationsUpdateMode.InfoValues);

				if (Present)
				{
						try
						{
							this.CaptureGraphics();


							// A full update clears the whole BackArea, or only the Name columns in
							// overlay mode. A partial update clears only the columns whose update
							// flags are set, so untouched columns keep their pixels.
							if ((Mode & DerivationsUpdateMode.Full) == DerivationsUpdateMode.Full)
							{
								if (this.BoundPlot.Renderer.PlatformType != RendererType.Print)
								{
									if (!LayoutPar.OverlayModeEnabled)
									{
										ClearBackground(this.ActiveGraphics, null);
									}
									else
									{
										foreach (DerivationPanelElement elem in this.ElementList)
										{
											if (elem.Visible)
											{
												bool NeedToClear = false;

												if (elem.ElementType == DerivationPanelElementType.Name)
												{
													NeedToClear = true;
												}

												if (NeedToClear)
												{
													ClearBackground(ActiveGraphics, elem);
												}
											}
										}
									}

								}
							}
							else
							{
								foreach (DerivationPanelElement elem in this.ElementList)
								{
									if (elem.Visible)
									{
										bool NeedToClear = false;

										switch (elem.ElementType)
										{
											default:
												NeedToClear = true;
												break;
											case DerivationPanelElementType.Void:
											case DerivationPanelElementType.Separator:
												if ((Mode & DerivationsUpdateMode.Names) > 0)
												{
													NeedToClear = true;
												}
												break;
											case DerivationPanelElementType.CustomArea:
												if ((Mode & DerivationsUpdateMode.CustomAreas) > 0)
												{
													NeedToClear = true;
												}
												break;
											case DerivationPanelElementType.Selector:
												if ((Mode & DerivationsUpdateMode.Selectors) > 0)
												{
													NeedToClear = true;
												}
												break;
											case DerivationPanelElementType.Name:
											case DerivationPanelElementType.Color:
											case DerivationPanelElementType.GroupMark:
												if ((Mode & DerivationsUpdateMode.Names) > 0)
												{
													NeedToClear = true;
												}
												break;
											case DerivationPanelElementType.InfoArea:
												// In values-only mode the info column is not
												// cleared, so unchanged cells keep their old
												// drawing.
												if (((Mode & DerivationsUpdateMode.InfoArea) > 0 || (Mode & DerivationsUpdateMode.InfoValues) > 0) && !InfoValuesOnly)
												{
													NeedToClear = true;
												}
												break;
											case DerivationPanelElementType.Ruler:
												if ((Mode & DerivationsUpdateMode.Ruler) > 0)
												{
													NeedToClear = true;
												}
												break;
										}

										if (NeedToClear)
										{
											ClearBackground(ActiveGraphics, elem);
										}
									}
								}
							}



							if (this.DrawDebugMode)
							{
								foreach (DerivationPanelElement elem in this.ElementList)
								{
									if (elem.Visible)
									{
										Color Col = CommonProc.GetRandomColor(false);
										switch (elem.ElementType)
										{
											case DerivationPanelElementType.Separator: Col = Color.Red; break;
											case DerivationPanelElementType.GroupMark: Col = Color.Blue; break;
											case DerivationPanelElementType.Color: Col = Color.Yellow; break;
											case DerivationPanelElementType.InfoArea: Col = Color.White; break;
										}

										using (Pen P = new Pen(Col))
										{
											Rectangle R = new Rectangle(elem.Rect.Left, elem.Rect.Top,
												elem.Rect.Width - 1, elem.Rect.Height - 1);

											ActiveGraphics.DrawRectangle(P, R);
										}
									}
								}
							}

							SampleSequence ActiveSequence = this.BoundPlot.Compound.PrimaryDataView.GetSequenceByPosition(this.BoundPlot.OperationMan.ActiveLeadPositionIndex);

							bool IsComplex = complexInfoMode != DerivationPanelInfoValueMode.None;

							


							foreach (DerivationPanelElement Element in this.ElementList)
							{
								if (Element.Visible)
								{
									switch (Element.ElementType)
									{

										case DerivationPanelElementType.Name:
											if ((Mode & DerivationsUpdateMode.Full) == DerivationsUpdateMode.Full)
											{
												if (SignsVisible_)
												{
													this.DrawSigns(Element);
												}
											}

											if ((Mode & DerivationsUpdateMode.Names) > 0)
											{
												if (IsElementVisible(DerivationPanelElementType.InfoArea))
												{
													if (LayoutPar.InfoAreaExtraVisible)
													{
														if ((Mode & (DerivationsUpdateMode.InfoArea | DerivationsUpdateMode.InfoValues)) != 0 && IsComplex)
														{
															DrawExtraTitle(Element, complexInfoMode);
														}
													}
												}
											}

											break;

										case DerivationPanelElementType.InfoArea:
											if (((Mode & (DerivationsUpdateMode.InfoArea | DerivationsUpdateMode.InfoValues)) != 0) && IsComplex)
											{
												if ((Mode & DerivationsUpdateMode.ComplexAreaInfoValues) > 0)
												{
													this.BoundPlot.BoundSession.TranscodeInfoValues();
												}

												#region PlaceAdditionalInformation

												// Each extra sequence receives the largest direct or
												// opposite value found on any impedance monitor
												// channel, or -1 when none has values. The value is
												// stored into the extra sequence before it is drawn.
												if ((complexInfoMode & DerivationPanelInfoValueMode.ImpedanceByAmpRaw) > 0)
												{
													if (this.BoundPlot.Compound.PrimaryDataView.ExtraSequenceList != null)
													{

														foreach (SampleSequence ex in this.BoundPlot.Compound.PrimaryDataView.ExtraSequenceList)
														{
															if (ex.CompositeChannelLink != null)
															{
																ChannelInfoValueType Type = this.BoundPlot.BoundSession.GetChannelInfoValueType();

																List<InputCompositeChannel> lst = this.BoundPlot.BoundSession.Input.GetAllChannels(UID.ImpedanceMonitor);
																double FoundDCValue = -1;

																if (lst != null)
																{
																	foreach (InputCompositeChannel d in lst)
																	{
																		if (((ObsaNor.CompositeChannel)d).InfoValues != null)
																		{
																			double CurrentDC = ((ObsaNor.CompositeChannel)d).InfoValues.GetValue(Type);
																			if (CurrentDC > FoundDCValue)
																			{
																				FoundDCValue = CurrentDC;
																			}

																			CurrentDC = ((ObsaNor.CompositeChannel)d).InfoValues.GetValue(Type | ChannelInfoValueType.GetOppsiteImpedanceValue);
																			if (CurrentDC > FoundDCValue)
																			{
																				FoundDCValue = CurrentDC;
																			}
																		}
																	}
																}

																if (((ObsaNor.CompositeChannel)ex.CompositeChannelLink).InfoValues != null)
																{
																	((ObsaNor.CompositeChannel)ex.CompositeChannelLink).InfoValues.SetValue(Type, FoundDCValue);
																	this.DrawInfoArea(Mode, Element, ex, complexInfoMode);
																}
															}
														}
													}
												}
												#endregion
											}

											if ((Mode & (DerivationsUpdateMode.InfoArea | DerivationsUpdateMode.InfoValues)) > 0)
											{
												if (!InfoValuesOnly)
												{
													DrawInfoAreaAttributes(Element, complexInfoMode);
												}
											}

											break;

										case DerivationPanelElementType.Ruler:
											if ((Mode & DerivationsUpdateMode.Ruler) > 0)
											{
												this.DrawRuler(Element, ActiveSequence);
											}
											break;

										default:
											break;
									}

								}
							}

							// The continue statements skip to the next column of the same channel.
							// The Rect built here uses the channel's enclosing span without the
							// BackArea.Top offset and is passed only to custom-area handlers.
							foreach (SampleSequence Sequence in this.BoundPlot.Compound.PrimaryDataView.Sequences)
							{
								if (Sequence.CompositeChannelLink.PositionIndex != -1)
								{
									foreach (DerivationPanelElement Element in this.ElementList)
									{
										if (Element.Visible)
										{
											Rectangle Rect = new Rectangle(Element.Rect.Left, CommonProc.FloorDown(Sequence.EnclosingTop),
												Element.Rect.Width, CommonProc.FloorDown(Sequence.EnclosingHeight));

											switch (Element.ElementType)
											{
												case DerivationPanelElementType.Name: if ((Mode & DerivationsUpdateMode.Names) <= 0) continue; this.DrawName(Element, Sequence); break;

												case DerivationPanelElementType.InfoArea:
													if ((Mode & DerivationsUpdateMode.InfoArea) > 0 || (Mode & DerivationsUpdateMode.InfoValues) > 0)
													{
														this.DrawInfoArea(Mode, Element, Sequence, complexInfoMode);
													}
													break;

												case DerivationPanelElementType.GroupMark: if ((Mode & DerivationsUpdateMode.Names) <= 0) continue; DrawGroupMark(Element, Sequence); break;
												case DerivationPanelElementType.Color: if ((Mode & DerivationsUpdateMode.Names) <= 0) continue; DrawColorBox(Element, Sequence); break;
												case DerivationPanelElementType.CustomArea: if ((Mode & DerivationsUpdateMode.CustomAreas) <= 0) continue; this.FireCustomAreaDraw(ActiveGraphics, Rect, Sequence.CompositeChannelLink.PositionIndex); break;
												case DerivationPanelElementType.Selector: if ((Mode & DerivationsUpdateMode.Selectors) <= 0) continue; DrawSelector(Element, Sequence); break;

												default: break;
											}

										}
									}
								}
							}
						}
						finally
						{
							this.ReleaseGraphics();
						}
				}

				// Refresh triggers OnPaint, which copies ShadowBmp. Overlay callers present their
				// own graphics.
				if (OverlayGraphics == null)
				{
					if (this.DropEnabled)
					{
						this.Refresh();
					}
				}
			}
		}


		/// <summary>
		/// Copies the shadow bitmap unscaled. The background paint is suppressed and the control is
		/// opaque, so nothing else is painted.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.DropEnabled)
			{
				if (this.ShadowBmp != null)
				{
					e.Graphics.DrawImageUnscaled(this.ShadowBmp, 0, 0);
				}
			}
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}


			#region ToolTip
		private void CreateToolTip()
		{
			this.etip = new EnhancedToolTip(this);
		}

		private void DestroyToolTip()
		{
			if (this.etip != null)
			{
				this.etip.Destroy();
				this.etip = null;
			}
		}


		/// <summary>
		/// Shows the error list for the hovered channel, titled with the sequence's text. The
		/// tooltip activates even when the list is empty. When there is no text it is deactivated
		/// if it was showing.
		/// </summary>
		private void UpdateStaticToolTip(SampleSequence Seq)
		{
			if (this.etip == null)
			{
				return;
			}

			string TextBest = null;

			TextBest = GetStaticSlotToolTipText(Seq);

			if (TextBest != null)
			{
				string TitleBest = null;
				if (Seq != null)
				{
					TitleBest = Seq.ToString();
				}

				this.etip.Activate(TextBest, TitleBest, TipControlMode.Default);
			}
			else
			{
				if (this.etip.Activated)
				{
					this.etip.Activate(null, null, TipControlMode.Default);
				}
			}
		}

		private void HideToolTip()
		{
			if (this.etip == null)
			{
				return;
			}

			if (this.etip.Activated)
			{
				etip.Activate(null, null, TipControlMode.Default);
			}
		}

		/// <summary>
		/// Clears the low 8 bits of the joint type and passes each remaining set bit to the
		/// delegate as its own LeadJointType. For example, 0x0305 leaves 0x0300, which gives two
		/// lines, for 0x100 and 0x200. The line argument is always -1, and the online flag is the
		/// inverse of the input's IsSecured.
		/// </summary>
		private string GetStaticSlotToolTipText(SampleSequence Seq)
		{
			if (this.GetErrorString != null && Seq != null)
			{
				int ErrorComputerLine = -1;

				StringBuilder SB = new StringBuilder();
				int Err = (int)Seq.CompositeChannelLink.JointType & ~0xFF;
				bool IsOnline = !BoundPlot.BoundSession.Input.IsSecured();
				UInt32 Flags = (UInt32)Err;
				for (int i = 0; i < 32; i++)
				{
					UInt32 Test = (UInt32)((UInt32)1 << i);
					if ((Flags & Test) != 0)
					{
						string SS = this.GetErrorString((LeadJointType)Test, ErrorComputerLine, IsOnline);
						SB.AppendLine(String.Format("* {0}", SS));
					}
				}
				return SB.ToString();
			}

			return null;
		}

		#endregion


		/// <summary>
		/// In the active zone: a double click hides the lead and retargets any ongoing drag. A left
		/// click fits a zoomed lead, fits the lead when it is already active, or temporarily
		/// selects another one. A right click opens the context or property dialog, and a single
		/// click can arm a drag. Outside the zone, a left click on a Selector or CustomArea column
		/// switches the channel's ICA state, or jiggles it while Ctrl is held. A right click in the
		/// zone opens the external menu to the right of the panel.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.HighlightedElementIndex = this.GetHighlightedElement(e.X);
			this.ActiveZoneHighlighted = this.InActiveZoneArea(e.X);

			this.HighlightedSequence = this.BoundPlot.OperationMan.GetSampleSequence(e.Y, false);

			MenuMode TargetMenuMode = MenuMode.None;

			if (this.ActiveZoneHighlighted)
			{
				if (this.HighlightedSequence != null)
				{
					int Index = this.HighlightedSequence.CompositeChannelLink.PositionIndex;
					Rectangle SButton = this.HighlightedSequence.ButtonRect;

					if (e.Clicks == 2)
					{
						this.BoundPlot.OperationMan.PerformViewOperation(ViewOperationEx.Hide, Index, 0, null, true);
						if (BoundPlot.OperationMan.DragLeadPositionIndex != -1)
						{
							BoundPlot.OperationMan.DragLeadPositionIndex = Index;
						}
					}
					else
					{
						if (e.Button == MouseButtons.Left)
						{
							if (this.BoundPlot.OperationMan.ActiveLeadZoomed)
							{
								this.BoundPlot.OperationMan.PerformViewOperation(ViewOperationEx.FitLead, 0, 0, null, true);
							}
							else
							{
								if (this.BoundPlot.OperationMan.ActiveLeadPositionIndex != Index)
								{
									this.BoundPlot.OperationMan.PerformViewOperation(ViewOperationEx.SelectSoloTemporaryDrag, Index, 0, null, true);
								}
								else
								{
									this.BoundPlot.OperationMan.PerformViewOperation(ViewOperationEx.FitLead, 0, 0, null, true);
								}
							}
						}
						else if (e.Button == MouseButtons.Right)
						{
							this.BoundPlot.OperationMan.PerformViewOperation(ViewOperationEx.ShowContextOrPropertyDialog, Index, 0, null, true);
						}

						// Arms a drag by recording the press Y. ProcessMove starts the actual lead
						// drag once the mouse moves more than the threshold.
						if (DragEnabled)
						{
							if (!BoundPlot.OperationMan.DragLeadX.HasValue)
							{
								if (!ReverseTimer.Enabled)
								{
									BoundPlot.OperationMan.DragLeadX = 0;
									BoundPlot.OperationMan.DragLeadY = e.Y;
								}
							}
						}
					}
				}
			}
			else
			{
				if (e.Button == MouseButtons.Left)
				{
					if (this.HighlightedSequence != null)
					{
						if (this.HighlightedElementIndex != -1)
						{
							DerivationPanelElementType Type = this.ElementList[this.HighlightedElementIndex].ElementType;

							if (Type == DerivationPanelElementType.Selector || Type == DerivationPanelElementType.CustomArea)
							{
								UID UID = ((ObsaNor.CompositeChannel)this.HighlightedSequence.CompositeChannelLink).UID;
								int Channel = ((ObsaNor.Composite)this.BoundPlot.BoundSession.View).GetChannelIndex(UID);

								if (!Win32.AsyncControlPressed)
								{
									this.BoundPlot.FireICAOperation(ICAOperation.Switch, Channel);
								}
								else
								{
									this.BoundPlot.FireICAOperation(ICAOperation.JiggleSingle, Channel);
								}
							}
						}
					}
				}
			}

			if (e.Button == MouseButtons.Right)
			{
				if (this.ActiveZoneHighlighted)
				{
					if (this.HighlightedSequence != null)
					{
						TargetMenuMode = MenuMode.Derivation;
					}
					else
					{
						TargetMenuMode = MenuMode.General;
					}
				}
			}


			if (TargetMenuMode != MenuMode.None)
			{
				// Pending messages are processed before the menu position is taken and the menu is
				// raised.
				Application.DoEvents();

				Point MenuLocation;

				int Generation = -1;
				if (this.HighlightedSequence != null)
				{
					if (TargetMenuMode == MenuMode.Derivation)
					{
						Generation = ((ObsaNor.CompositeChannel)this.HighlightedSequence.CompositeChannelLink).EnumerationID;

						MenuLocation = this.PointToScreen(new Point(0, (int)CommonProc.FloorDown(this.HighlightedSequence.EnclosingTop)));
					}
					else
					{
						MenuLocation = this.PointToScreen(new Point(0, e.Y));
					}
				}
				else
				{
					MenuLocation = this.PointToScreen(new Point(0, e.Y));
				}

				int X = MenuLocation.X + this.BackArea.Width;
				int Y = MenuLocation.Y;

				BoundPlot.FireExternalContextMenu(ExternalContextMode.General, 0, Generation, 0, X, Y);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			this.ProcessMove(e.X, e.Y);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			// -1,-1 lies outside every column that starts at 0 or more, so leaving the control
			// clears the highlights and triggers a redraw.
			this.ProcessMove(-1, -1);
		}

		/// <summary>
		/// Marks only the first visible column whose [Left, Right) range contains X, clears the
		/// rest, and returns that column's Index, or -1. Hidden columns keep their old flag.
		/// </summary>
		private int GetHighlightedElement(int X)
		{
			int RetIndex = -1;

			bool ElemFound = false;
			foreach(DerivationPanelElement elem in this.ElementList)
			{
				if (elem.Visible)
				{
					if (!ElemFound)
					{
						elem.Highlighted = X >= elem.Rect.Left && X < elem.Rect.Right;
						if (elem.Highlighted)
						{
							RetIndex = elem.Index;
						}
					}
					else
					{
						elem.Highlighted = false;
					}
					if (elem.Highlighted)
					{
						ElemFound = true;
					}
				}
			}

			return RetIndex;
		}

		private bool InActiveZoneArea(int X)
		{
			return X >= this.ActiveZoneArea.Left && X < this.ActiveZoneArea.Right;
		}

		/// <summary>
		/// Serves three roles: the vertical pixels needed to start a drag, the timer interval in
		/// milliseconds, and the divisor turning the release offset into a per-tick step.
		/// </summary>
		const int DRAG_CHANNEL_THRESHOLD = 10;
		Timer ReverseTimer = null;
		/// <summary>
		/// Pixels the dragged lead moves back per tick. Releasing 60 pixels below the zero line
		/// gives 6, and the animation stops after 8 ticks, when the lead is 12 pixels off, inside
		/// the 15-pixel band.
		/// </summary>
		int ReverseStep = 0;

		/// <summary>
		/// Ignores movement while the return animation runs. With a drag armed but no lead chosen,
		/// moving more than 10 pixels picks the channel highlighted at press time and fully
		/// redraws. During a drag only Y is updated and the plot redrawn. Otherwise it tracks hover
		/// and redraws the narrowest scope. Staying in the same column redraws just that column's
		/// kind, or Names inside the active zone. A change of column, or no column, forces a full
		/// panel update.
		/// </summary>
		private void ProcessMove(int X, int Y)
		{
			if (this.ReverseTimer.Enabled)
			{
				return;
			}

			if (this.BoundPlot.OperationMan.DragLeadY.HasValue)
			{
				if (BoundPlot.OperationMan.DragLeadPositionIndex == -1)
				{
					int? Diff = BoundPlot.OperationMan.DragLeadY - Y;
					if (Math.Abs(Diff.Value) > DRAG_CHANNEL_THRESHOLD)
					{
						if (this.HighlightedSequence != null)
						{
							BoundPlot.OperationMan.DragLeadX = 0;
							BoundPlot.OperationMan.DragLeadY = Y;

							BoundPlot.OperationMan.DragLeadPositionIndex = this.HighlightedSequence.CompositeChannelLink.PositionIndex;
							BoundPlot.OperationMan.PerformViewOperation(ViewOperationEx.SelectSoloTemporaryDrag, this.HighlightedSequence.CompositeChannelLink.PositionIndex, 0, null, true);

							BoundPlot.FireComplexUpdate(PlotViewUpdateMode.DoDraw, DashboardUpdateMode.None, DerivationsUpdateMode.RecalculateElements | DerivationsUpdateMode.Full);

						}
					}
				}
				else
				{
					BoundPlot.OperationMan.DragLeadX = 0;
					BoundPlot.OperationMan.DragLeadY = Y;

					BoundPlot.FireComplexUpdate(PlotViewUpdateMode.DoDraw, DashboardUpdateMode.None, DerivationsUpdateMode.None);
				}
			}
			else
			{
				int TempHighlightedElementIndex = this.HighlightedElementIndex;
				this.HighlightedElementIndex = this.GetHighlightedElement(X);
				this.ActiveZoneHighlighted = this.InActiveZoneArea(X);

				SampleSequence TempHighlightedSequence = this.HighlightedSequence;
				this.HighlightedSequence = this.BoundPlot.OperationMan.GetSampleSequence(Y, false);

				if ((TempHighlightedElementIndex != this.HighlightedElementIndex) || (TempHighlightedSequence != this.HighlightedSequence))

				{
					this.HideToolTip();

					DerivationsUpdateMode Mode = DerivationsUpdateMode.Full;

					if (this.HighlightedElementIndex != -1)
					{
						if (TempHighlightedElementIndex == this.HighlightedElementIndex)
						{
							if (this.ActiveZoneHighlighted)
							{
								Mode = DerivationsUpdateMode.Names;
							}
							else
							{
								switch (this.ElementList[this.HighlightedElementIndex].ElementType)
								{
									case DerivationPanelElementType.InfoArea: Mode = DerivationsUpdateMode.InfoValues | DerivationsUpdateMode.InfoArea; break;
									case DerivationPanelElementType.CustomArea: Mode = DerivationsUpdateMode.CustomAreas; break;
									case DerivationPanelElementType.Selector: Mode = DerivationsUpdateMode.Selectors; break;
									case DerivationPanelElementType.Ruler: Mode = DerivationsUpdateMode.Ruler; break;
									case DerivationPanelElementType.Color:
									case DerivationPanelElementType.GroupMark:
										Mode = DerivationsUpdateMode.Names;
										break;
								}
							}
						}

						this.UpdateStaticToolTip(this.HighlightedSequence);
					}

					this.BoundPlot.FireComplexUpdate(PlotViewUpdateMode.NoDraw, DashboardUpdateMode.None, Mode);
				}
			}
		}

		/// <summary>
		/// Ends the gesture on release. A click with no drag, or a drag while a lead is zoomed,
		/// ends at once with a full relayout. A real drag starts the return animation toward the
		/// lead's zero line instead.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (this.BoundPlot == null)
			{
				return;
			}

			if (this.BoundPlot.OperationMan.DragLeadY.HasValue)
			{
				if (!ReverseTimer.Enabled)
				{
					bool DirectMode = false;

					if (this.BoundPlot.OperationMan.ActiveLeadZoomed)
					{
						DirectMode = true;
					}

					if (BoundPlot.OperationMan.DragLeadPositionIndex != -1)
					{
						if (!DirectMode)
						{
							SampleSequence DraggedSequence = this.BoundPlot.Compound.PrimaryDataView.GetSequenceByPosition(BoundPlot.OperationMan.DragLeadPositionIndex);
							if (DraggedSequence != null)
							{
								this.ReverseStep = (BoundPlot.OperationMan.DragLeadY - DraggedSequence.ZeroLine).Value / DRAG_CHANNEL_THRESHOLD;
								ReverseTimer.Start();
								DirectMode = false;
							}
						}
					}
					else
					{
						DirectMode = true;
					}

					if (DirectMode)
					{
						EndDrag();
						BoundPlot.FireComplexUpdate(PlotViewUpdateMode.DoDraw, DashboardUpdateMode.None, DerivationsUpdateMode.RecalculateElements | DerivationsUpdateMode.Full);
					}
				}
			}
		}

		/// <summary>
		/// Moves the dragged lead back by ReverseStep per tick and redraws the plot. The drag ends
		/// once the lead is strictly within 15 pixels of its zero line or its sequence can no
		/// longer be found.
		/// </summary>
		protected void OnReverseTimerTick(object sender, EventArgs e)
		{
			if (BoundPlot.OperationMan.DragLeadPositionIndex == -1)
			{
				EndDrag();
				BoundPlot.FireComplexUpdate(PlotViewUpdateMode.DoDraw, DashboardUpdateMode.None, DerivationsUpdateMode.Full);
			}

			BoundPlot.OperationMan.DragLeadY = BoundPlot.OperationMan.DragLeadY - this.ReverseStep;
			BoundPlot.FireComplexUpdate(PlotViewUpdateMode.DoDraw, DashboardUpdateMode.None, DerivationsUpdateMode.None);			

			bool TerminateFlag = false;
			SampleSequence DraggedSequence = this.BoundPlot.Compound.PrimaryDataView.GetSequenceByPosition(BoundPlot.OperationMan.DragLeadPositionIndex);
			if (DraggedSequence != null)
			{
				if (this.BoundPlot.OperationMan.DragLeadY > DraggedSequence.ZeroLine - 15)
				{
					if (this.BoundPlot.OperationMan.DragLeadY < DraggedSequence.ZeroLine + 15)
					{
						TerminateFlag = true;
					}
				}
			}
			else
			{
				TerminateFlag = true;
			}

			if (TerminateFlag)
			{
				EndDrag();
				BoundPlot.FireComplexUpdate(PlotViewUpdateMode.DoDraw, DashboardUpdateMode.None, DerivationsUpdateMode.Full);
			}
		}

		/// <summary>
		/// Clears all three drag fields and stops the animation. With DragLeadY null again,
		/// ProcessMove returns to hover tracking.
		/// </summary>
		private void EndDrag()
		{
			BoundPlot.OperationMan.DragLeadPositionIndex = -1;
			BoundPlot.OperationMan.DragLeadY = null;
			BoundPlot.OperationMan.DragLeadX = null;

			if (ReverseTimer.Enabled)
			{
				ReverseTimer.Stop();
			}
		}
	}
}
