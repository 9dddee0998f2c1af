/*
 * Base for the layers drawn inside a scrolling slot. The slot sets Slot and calls UpdateRects with
 * the visible internal rectangle and the full virtual rectangle before Render, and many methods
 * dereference Slot without a check. Collapsed sample offsets are mapped to pixels in proportion to
 * the virtual width over Slot.TotalSamplesMax, then shifted by the slot's begin edge and scroll
 * offset. Shared helpers fill sections, bars, splitters and clustered intervals in a chosen
 * SectionDrawMode. RecalculateCurrentValue refreshes a cached current value by calling the
 * subclass's DoRecalculateCurrentValue only when the view offset moved or a refresh is forced, and
 * the formatting methods read that cache back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor.Depository;

namespace Ralvidor.GARLARAView.Dashboard
{
	public abstract partial class Filler
	{
		/// <summary>
		/// Initial value of LastOffset, so the first RecalculateCurrentValue call runs unless the
		/// view offset happens to equal this constant.
		/// </summary>
		private const long OffsetUnknown = -11234;

		public DashScaling Scaling = null;
		public FillerGroupingParameters Grouping = null;
		private bool _OccurrenceRelated = false;
		/// <summary>
		/// Copied from Scaling by Init when a scaling is given; FillerBackground can set them
		/// directly instead.
		/// </summary>
		public int MarginHighlightWideness = 0;
		public int MarginShadowWideness = 0;
		public FillerUpdateMode UpdateMode = FillerUpdateMode.Synchronous;
		public bool Overcover = false;
		public FillerRenderScope RenderScope = FillerRenderScope.Both;
		public bool CurrentValueUpdateEnabled = false;

		// Внутренности прямоугольника внимания  - не содержит рамки и не выходит на границы и не заходит в пределы
		protected Rectangle InternalRect = Rectangle.Empty;
		// Виртуальный прямоугольник внимания - это то, что входит в контейнер "наполнителя"  - он равен гепрямоугольнику наполнителя
		// Виртуальный прямоугольник используется в подкачке при отрисовывании данных - если он полностью покрывается слотом
		public  Rectangle VirtualRect = Rectangle.Empty;


		/// <summary>
		/// Both start at -1, meaning no index. GetPartialStartElementIndex compares them to choose
		/// where a partial redraw begins; subclasses keep them updated.
		/// </summary>
		protected int PrevIndex = -1;
		protected int PartialStartIndex = -1;

		public Filler(DashScaling Scaling, FillerGroupingParameters Grouping, FillerRenderScope RenderScope) 
		{
			this.Scaling = Scaling;
			this.Grouping = Grouping;
			this.RenderScope = RenderScope;
			// Init is virtual and runs here, before a subclass constructor body, so an override
			// must not rely on fields that the subclass constructor sets.
			Init();
		}


		protected virtual void Init() 
		{
			UpdateScaleMargins();
		}

		private void UpdateScaleMargins()
		{
			if (Scaling != null) 
			{
				MarginHighlightWideness = Scaling.HighlightMargin;
				MarginShadowWideness = Scaling.ShadowMargin;
			}
		}

		public bool OccurrenceRelated 
		{
			get 
			{
				return _OccurrenceRelated;
			}
			protected set 
			{
				_OccurrenceRelated = value;
			}
		}


		// Если функция меняется - стоит поменять CollapsedOffsetToXWidth
		protected virtual int CollapsedOffsetToX(long offset) 
		{
			// Proportional mapping. With VirtualRect.Width 500, TotalSamplesMax 1000 and offset
			// 250 the raw position is 125; with EdgeBeginLength 5 and a scroll offset of 40 the
			// result is 90. An empty slot maps every offset to 0.
			long totalSampleCount = Slot.TotalSamplesMax;
			if (totalSampleCount == 0)
			{
				return 0;
			}

			return CommonProc.FloorDown((double)(VirtualRect.Width * offset) / totalSampleCount) + Slot.EdgeBeginLength - ContentsVirtualOffset; 
		}

		protected double CollapsedOffsetToXPrecised(long offset) 
		{
			double totalSampleCount = Slot.TotalSamplesMax;
			if (totalSampleCount == 0)
			{
				return 0;
			}

			// Same ratio as CollapsedOffsetToX but unrounded and without the edge or scroll shift,
			// so it is relative to the start of the virtual rectangle.
			return  1.0 * VirtualRect.Width * offset / totalSampleCount;
		}

		// Если функция меняется - стоит поменять CollapsedOffsetToX
		protected virtual int CollapsedOffsetToXWidth(long offset1, long offset2) 
		{
			long totalSampleCount = Slot.TotalSamplesMax;
			if (totalSampleCount == 0)
			{
				return 0;
			}
			// A width needs no edge or scroll shift, since both ends would move equally. The
			// product is divided in long arithmetic, so the fraction is already dropped before the
			// cast: width 500, total 1000 and offsets 100 to 350 give 125.
			return CommonProc.FloorDown((double)(VirtualRect.Width * (offset2 - offset1) / totalSampleCount));
		}

		protected virtual double CollapsedOffsetToXWidthPrecised(long offset1, long offset2) 
		{
			double totalSampleCount = Slot.TotalSamplesMax;
			if (totalSampleCount == 0)
			{
				return 0;
			}
			// The long product is divided by a double here, so the fraction is kept.
			return  1.0 * (VirtualRect.Width * (offset2 - offset1) / totalSampleCount);
		}
		
		
		protected virtual long XToCollapsedOffset_(int X) 
		{
			int virtualLength = VirtualRect.Width;
			// Inverse of CollapsedOffsetToX without the scroll offset. With X 130, EdgeBeginLength
			// 5, TotalSamplesMax 1000 and width 500 the result is 125 * 1000 / 500 = 250.
			return CommonProc.FloorDown((double)((X - Slot.EdgeBeginLength) * Slot.TotalSamplesMax) / virtualLength); 
		}

		internal DashScrollerWithFillers Slot { get; set; }			// Ссылка на слот

		//#####################################
		// Модуль управления запуском наполнителя
		public virtual bool CheckRebuildConditions(bool InitialRebuild) 
		{
			return InitialRebuild;
		}

		public virtual bool CheckErrorConditions() 
		{
			return false;
		}
		#region Кач виртуализации
		protected int ContentsVirtualOffset 
		{
			get 
			{
				// Это для режима управления - слот может не существовать
				if (Slot != null) 
				{
					// Without a slot the contents are treated as unscrolled.
					return Slot.ContentsVirtualOffset;
				}
				else 
				{
					return 0;
				}
			}
		}
		#endregion

		//##########################################
		// Модуль обязательных отрисовочных процедур
		// Процедура выставления внутридвижующихся результатов "перерисовывания" из-за скроллинга
		protected void UpdateRects_(Rectangle InternalRect, Rectangle VirtualRect) 
		{
			this.InternalRect = InternalRect;
			this.VirtualRect = VirtualRect;
		}

		public virtual void UpdateRects(Rectangle InternalRect, Rectangle VirtualRect) 
		{
			UpdateRects_(InternalRect, VirtualRect);
		}

		public virtual void Render(System.Drawing.Graphics g, bool Partial) {
			// Debug frame over the virtual rectangle; Slot must be set because its orientation is
			// read.
			Pen p = new Pen(Color.Blue, 1f);
			Pen p1 = new Pen(Color.Red, 1f);
			Pen p2 = new Pen(Color.Aqua, 1f);
			Rectangle DrawRect = InternalRect;
			// The debug frame is drawn over the virtual rectangle moved back by the scroll offset
			// along the slot's axis; the pens here are disposed once the frame is drawn.
			if (Slot.Orientation == DashSlotOrientation.Horizontal) {
				DrawRect = new Rectangle(VirtualRect.Left - ContentsVirtualOffset, VirtualRect.Top, VirtualRect.Width, VirtualRect.Height);
			} else {
				if (Slot.Orientation == DashSlotOrientation.Vertical) {
					DrawRect = new Rectangle(VirtualRect.Left, VirtualRect.Top - ContentsVirtualOffset, VirtualRect.Width, VirtualRect.Height);
				}
			}
			// The -1 terms keep the right and bottom lines on the last pixel inside the rectangle.
			g.DrawLine(p, DrawRect.Left, DrawRect.Top, DrawRect.Left, DrawRect.Top + DrawRect.Height - 1);
			g.DrawLine(p, DrawRect.Left + DrawRect.Width - 1, DrawRect.Top, DrawRect.Left + DrawRect.Width -1, DrawRect.Top + DrawRect.Height - 1);
			g.DrawLine(p, DrawRect.Left, DrawRect.Top, DrawRect.Left + DrawRect.Width - 1, DrawRect.Top);
			g.DrawLine(p1, DrawRect.Left, DrawRect.Top + DrawRect.Height -1, DrawRect.Left + DrawRect.Width - 1, DrawRect.Top + DrawRect.Height - 1);
			g.DrawLine(p, DrawRect.Left, DrawRect.Top, DrawRect.Left + DrawRect.Width - 1, DrawRect.Top + DrawRect.Height - 1);
			g.DrawLine(p1, DrawRect.Left, DrawRect.Top + DrawRect.Height -1, DrawRect.Left + DrawRect.Width - 1, DrawRect.Top);
			g.DrawLine(p2, DrawRect.Left, DrawRect.Top + DrawRect.Height/2, DrawRect.Left + DrawRect.Width - 1, DrawRect.Top + DrawRect.Height / 2);
			p.Dispose();
			p1.Dispose();
			p2.Dispose();
		}

		protected virtual void FillSection(Graphics g, 
			int X1, int X2, int Y1, int Y2, uint color, SectionDrawMode DrawMode) 
		{
			Color col;
			// The mode bits select the case, and the low byte of DrawMode carries a parameter for
			// some modes: alpha for Transparent, a position out of 256 for MediumLine. Modes not
			// listed draw nothing.
			switch(DrawMode & SectionDrawMode.ModeMask) 
			{
				case SectionDrawMode.Solid:
					col = GraphicUtility.IntToColor(color, true);
					SimpleFill(g, X1, X2, Y1, Y2, col);
					break;
				case SectionDrawMode.Transparent:
					// A reversed span is skipped here, while other modes still draw it.
					if (X2 >= X1) {
					col = Color.FromArgb((int)DrawMode & 0xFF, GraphicUtility.IntToColor(color, true));
					SimpleFill(g, X1, X2, Y1, Y2, col);
					}
					break;
				case SectionDrawMode.TopLine:
					col = GraphicUtility.IntToColor(color, true);
					SimpleFill(g, X1, X2, Y1, Y1 + 1, col);
					break;
				case SectionDrawMode.BottomLine:
					col = GraphicUtility.IntToColor(color, true);
					SimpleFill(g, X1, X2, Y2 - 2, Y2 - 1, col);
					break;
				case SectionDrawMode.TopLigature:
					int CompleteLigatureTransparency = 200;
					int ligaureX = X1;
					int ligatureWidth = X2 - X1;
					int ligatureBegin = X2;
					int ligatureHeight = Slot.Board.Pars.GetScaledPixels(4);

					int textTransparency = 200;

					// Each channel is scaled by 200/256 through the shift by 8, so 255 becomes
					// 199, darkening the colour before it is drawn at alpha 200.
					int ligatureColorR = (byte)(textTransparency * GraphicUtility.IntToColor(color, false).R >> 8);
					int ligatureColorG = (byte)(textTransparency * GraphicUtility.IntToColor(color, false).G >> 8);
					int ligatureColorB = (byte)(textTransparency * GraphicUtility.IntToColor(color, false).B >> 8);
					col = Color.FromArgb(CompleteLigatureTransparency, ligatureColorB, ligatureColorG, ligatureColorR);
					using(SolidBrush brushMain = new SolidBrush(col)) {
						g.FillRectangle(brushMain, new Rectangle(ligaureX, Y1, ligatureWidth, ligatureHeight));
					}
					// After the band, small corner hooks are drawn one row below it at each end:
					// the left hook turns right and the right hook turns left.
					int linesLength = Y1 + ligatureHeight + 1;
					using(Pen pen = new Pen(col)) 
					{
						g.DrawLines(pen, new Point [] {new Point(ligaureX, linesLength + 1), new Point(ligaureX, linesLength), new Point(ligaureX + 1, linesLength)}); 
						g.DrawLines(pen, new Point [] {new Point(ligatureBegin - 1, linesLength + 1), new Point(ligatureBegin - 1, linesLength), new Point(ligatureBegin - 2, linesLength)}); 
					}
					break;

				case SectionDrawMode.WideTopLigature:
					int wideLigatureX = X1;
					int wideLigatureWidth = X2 - X1;
					// Unlike TopLigature, this height is fixed in pixels and not scaled by the
					// board.
					int wideLigatureHeight = 4;
					col = GraphicUtility.IntToColor(color, true);
					using(SolidBrush brushWide = new SolidBrush(col)) {
						g.FillRectangle(brushWide, new Rectangle(wideLigatureX, Y1 + 1,
							wideLigatureWidth, wideLigatureHeight));
					}
					break;


				case SectionDrawMode.BottomLigature:
					// Half-alpha two-pixel band ending just above Y2, with short vertical ticks at
					// both ends.
					col = Color.FromArgb(128, GraphicUtility.IntToColor(color, true));
					using(SolidBrush brushMain = new SolidBrush(col)) 
					{
						g.FillRectangle(brushMain, new Rectangle(X1 + 1, Y2 - 3, X2 - X1 - 1, 2));
					}
					using(Pen pen = new Pen(col)) 
					{
						g.DrawLine(pen, X1, Y2 - 2, X1, Y2 - 4);
						g.DrawLine(pen, X2, Y2 - 2, X2, Y2 - 4);
					}
					break;
				case SectionDrawMode.MediumLine:
					// The low byte gives the line position as a fraction of 256 of the height.
					// With Y1 10, Y2 50 and 128, y is 30 and rows 30 to 32 are filled, since
					// SimpleFill includes its bottom row.
					int perc = (int)DrawMode & 0xFF;
					int y = CommonProc.FloorDown((double)((float) (Y2 - Y1) * perc / 256 + Y1));
					col = GraphicUtility.IntToColor(color, true);
					SimpleFill(g, X1, X2, y, y + 2, col);
					break;
				case SectionDrawMode.IntervalStart:
					// Keeps the low 24 bits of the colour and sets the top byte to 0x7F, then
					// draws a two-pixel bar inset one pixel from the top and bottom.
					col = GraphicUtility.IntToColor(color & 0xFFFFFF | 0x7F000000, true);
					using(SolidBrush brushMain = new SolidBrush(col)) 
					{
						g.FillRectangle(brushMain, X1, Y1 + 1, 2, Y2 - Y1 - 2);
					}
					break;
				case SectionDrawMode.Splitter:
					// Keeps the low 24 bits and sets the top byte to 0x60 before drawing the
					// splitter mark.
					col = GraphicUtility.IntToColor(color & 0xFFFFFF | 0x60000000, true);
					DrawSplitter(g, col, X1, Y1, Y2);
					break;
				case SectionDrawMode.None:
					break;
			}
		}

		protected virtual void DrawVerticalBarDouble(Graphics g, Color color, int x1, int x2, int y1, int y2, bool ZeroHeightEnabled = false) {
			// Bars with either end beyond a million pixels are skipped instead of passed to GDI+.
			// When x2 is greater than x1 the bar is filled with both y ends included; otherwise a
			// one-pixel line is drawn at x1.
			if (y1 > -1000000 && y1 < 1000000 && y2 > -1000000 && y2 < 1000000) {
				if (x2 > x1) {
					int h = y2 - y1;
					using (SolidBrush brushMain = new SolidBrush(color))
					{
						g.FillRectangle(brushMain, new Rectangle(x1, y1, x2 - x1, h + 1));
					}
				} else {
					using (Pen p = new Pen(color))
					{
						g.DrawLine(p, x1, y1, x1, y2);
					}
				}
			}
		}

		
		protected virtual void DrawVerticalBar(Graphics g, Color color, int x1, int x2, int h, int BaseY) 
		{
			// A zero height draws nothing. A negative height puts the bar below BaseY, because y1
			// then lies under the baseline.
			if (h == 0) 
			{
				return;			
			}

			int width = x2 - x1;
			if (width == 0) 
			{
				width = 1;
			}
			// The free end is clamped to the virtual rectangle, from one pixel above Top to
			// Bottom. With BaseY 100 and h 30, y1 is 70 and the fill covers rows 70 to 100.
			int y1 = BaseY - h;
			if (y1 < VirtualRect.Top - 1) 
			{
				y1 = VirtualRect.Top - 1;
			}
			if (y1 > VirtualRect.Bottom) 
			{
				y1 = VirtualRect.Bottom;
			}

			if (width == 1) 
			{
				if (y1 < BaseY) 
				{
					using(Pen pen = new Pen(color)) 
					{
						g.DrawLine(pen, x1, y1, x1, BaseY);
					}
				} else 
					if (y1 > BaseY)
					{
						using(Pen pen = new Pen(color)) 
						{
							g.DrawLine(pen, x1, BaseY, x1, y1);
						}
					}
			} else 
			{
				if (y1 < BaseY) 
				{
					using(SolidBrush brushMain = new SolidBrush(color)) 
					{
						g.FillRectangle(brushMain, new Rectangle(x1, y1, width, BaseY - y1 + 1));
					}
				} else 
					if (y1 > BaseY)
					{
						using(SolidBrush brushMain = new SolidBrush(color)) 
						{
							g.FillRectangle(brushMain, new Rectangle(x1, BaseY, width, y1 - BaseY + 1));
						}
					}
			}
		}

		protected void SimpleFill(Graphics g, int X1, int X2, int Y1, int Y2, Color col) 
		{
			// Spans wider than one pixel are filled with Y2 included. Any narrower or reversed
			// span becomes a single vertical line at X1.
			if (X2 - X1 > 1) 
			{
				using(SolidBrush brushMain = new SolidBrush(col)) 
				{
					g.FillRectangle(brushMain, new Rectangle(X1, Y1, X2 - X1, Y2 - Y1 + 1));
				}
			} else 
			{
				using(Pen pen = new Pen(col)) 
				{
					g.DrawLine(pen, X1, Y1, X1, Y2);
				}
			}
		}

		protected virtual void DrawSingleCluster(Graphics g, int X1, int X2, int Y1, int Y2, uint col, TailCluster cluster,  
			SectionDrawMode DrawMode = SectionDrawMode.Solid) 
		{
			FillSection(g, X1, X2, Y1, Y2, col, DrawMode);
		}

		protected void DrawSplitter(Graphics g, Color color, int X, int Y1, int Y2) 
		{
			{
				// An I-shaped mark: a vertical stroke with five-pixel caps at the top and one row
				// above the bottom.
				using(Pen pen = new Pen(color)) 
				{
					g.DrawLine(pen, X, Y1 + 1, X, Y2 - 2);
					g.DrawLine(pen, X - 2, Y1, X + 2, Y1);
					g.DrawLine(pen, X - 2, Y2 - 1, X + 2, Y2 - 1);
				}
			}
		}

		protected virtual void DrawClusteredIntervalOccurrence(Graphics g, GraphicOccurrence Occ, int StartClusterIndex,
			SectionDrawMode DrawMode, bool Partial) {
			int top = VirtualRect.Top;
			// Uses the full vertical span of the virtual rectangle; Bottom - 1 is its last pixel
			// row.
			int bottom = VirtualRect.Bottom - 1;
			DrawClusteredIntervalOccurrence(g, Occ, StartClusterIndex, top, bottom, DrawMode, Partial);
		}

		protected virtual void DrawClusteredIntervalOccurrence(Graphics g, GraphicOccurrence Occ,  
			int StartClusterIndex, int Top, int Bottom,
			SectionDrawMode DrawMode, bool Partial) 
		{
			// Any missing link in the occurrence, tail or cluster list ends drawing without error.
			if (Occ == null) 
			{
				return;
			}
			if (Occ.Tail == null) 
			{
				return;
			}
			if (Occ.Tail.Clusters == null) 
			{
				return;
			}
			if (Occ.Tail.Clusters.Items == null) 
			{
				return;
			}
			
			long totalSampleCount = Slot.TotalSamplesMax;
			// Drawing starts one cluster before the given index, clamped to 0, so an interval that
			// began before it is still painted.
			int leftIndex = StartClusterIndex - 1;
			if (leftIndex < 0) 
			{
				leftIndex = 0;
			}

			long stringOffset = 0;
			long stringOffsetEnd = 0;
			for (int i = leftIndex; i < Occ.Tail.Clusters.Items.Count; i++) 
			{
				TailCluster cluster = Occ.Tail.Clusters.Items[i];

				int x1;
				int x2;
				uint col;
				// In input mode the expanded input offsets are used directly; otherwise both
				// expanded ends are mapped to collapsed offsets through the exclude interval list.
				if (Slot.Board.BoundSession.Parameters.Inputing) 
				{
					stringOffset = cluster.ExpandedInputOffsetStart;
					stringOffsetEnd = cluster.ExpandedInputOffsetStop;
				} else 
				{
					bool leftBreak = false;
					stringOffset = Slot.Board.BoundSession.Depository.ExcludeIntervalList.GetLeftEdgeCollapsedOffset(
						cluster.ExpandedOffsetStart, ref leftBreak);
					bool rightBreak = false;
					stringOffsetEnd = Slot.Board.BoundSession.Depository.ExcludeIntervalList.GetLeftEdgeCollapsedOffset(
						cluster.ExpandedOffsetStop, ref rightBreak);
					// When both ends report a break and the collapsed span is zero or negative,
					// that cluster is skipped.
					if (leftBreak & rightBreak && stringOffsetEnd - stringOffset <= 0) 
					{
						continue;
					}
				}
				// The first cluster that starts past the last sample ends the whole loop, so no
				// later cluster is drawn; a cluster that only ends past it is clipped.
				if (stringOffset > totalSampleCount)
				{
					return;
				}
				if (stringOffsetEnd > totalSampleCount) 
				{
					stringOffsetEnd = totalSampleCount;
				}

				x1 = CollapsedOffsetToX(stringOffset);
				x2 = CollapsedOffsetToX(stringOffsetEnd);
				col = Occ.BackColor;
				DrawSingleCluster(g, x1, x2, Top, Bottom, col, cluster, DrawMode);
			}
		}



		// Обновить стартовый индекс ОТРИСОВЫВАЕМОГО траектория.
		public virtual bool UpdatePartialStartIndex() 
		{
			return true;
		}

		public virtual void ResetPartialStartIndex() 
		{
		}

		protected int? GetPartialStartElementIndex(int StartIndex, int TotalIndices, bool RepeaterEnabled) 
		{
			// Returns null when no partial start is recorded. A PrevIndex below PartialStartIndex
			// wins; a PrevIndex above it is used only with RepeaterEnabled, else null. The result
			// is never below StartIndex: PartialStartIndex 8, PrevIndex 5 and StartIndex 3 give 5,
			// while StartIndex 7 gives 7.
			int lastIndex = PartialStartIndex;
			if (PartialStartIndex == -1) 
			{
				return null;
			}
			if (lastIndex != PrevIndex) 
			{
				if (PrevIndex < lastIndex) 
				{
					lastIndex = PrevIndex;
				} else 
				{
					if (PrevIndex > lastIndex) 
					{
						if (RepeaterEnabled) 
						{
							lastIndex = PrevIndex;
						} else 
						{
							return null;
						}
					}
				}
			}
			if (lastIndex > StartIndex) 
			{
				StartIndex = lastIndex;
			}
			return StartIndex;
		}

		// Стандартизированная конфигурация всяческих элементов, связанных со скелетом - шкала и тип отрисовки данных
		// Требование - существует Slot и Pars, всё остальное может пойти побоку
		protected ScaleParameters GetStandardScaling(TrendSlotLayout Layout, float AlignFactor) 
		{
			// AlignFactor is clamped to 0..1 and gives the vertical position of the scale's base
			// line within the virtual rectangle.
			if (AlignFactor < 0) 
			{
				AlignFactor = 0;
			}
			if (AlignFactor > 1) 
			{
				AlignFactor = 1;
			}
			double WideRespectionEnlarge = Slot.Board.Pars.GetScaledPixels(10);
			// With slot margin 2, border 1, VirtualRect.Top 20, height 200 and factor 0.5, TargetY
			// is 2 + 1 + 20 + 100 - 1 = 122.
			return new ScaleParameters {
				SymbolHeight = CommonProc.FloorDown(WideRespectionEnlarge),
				TargetHeight = VirtualRect.Height,
				TargetY = Slot.MarginHighlightWideness + Slot.BorderThickness + VirtualRect.Top + VirtualRect.Height * AlignFactor - 1,
				RulerAttributes = ScaleDrawAttributes.MajorVerticalValues | ScaleDrawAttributes.MinorVerticalValues,
				GridAttributes = ScaleDrawAttributes.MajorVerticalValues | ScaleDrawAttributes.IsRightSide
			};
		}

		public virtual void PrepareScaling(TrendSlotLayout Layout) 
		{
			if (Scaling == null) 
			{
				return;
			}
			// Replaces any earlier parameter list with a single set centred on the virtual
			// rectangle.
			Scaling.Params = new List<ScaleParameters>();
			ScaleParameters parSet = GetStandardScaling(Layout, 0.5f);
			double vt = 0;
			double vh = Layout.GetValueFactor(VirtualRect.Height, out vt);
			// A factor of -1 from the layout is replaced with 1 before the scale is computed.
			if (vh == -1) 
			{
				vh = 1;
			}
			parSet.CalculateSingleBaseScaleParams(VirtualRect.Height, vt, vh);
			
			Scaling.Params.Add(parSet);
		}

		// Релаксация данных текущего значения - в случае необходимости
		public virtual void FrustrateCurrentValue() {
			currentValue = null;
			currentValues = null;
		}

		protected float? currentValue;
		protected float[] currentValues;

		public virtual float? GetCurrentValue(int Index)
		{
			return currentValue;
		}

		public virtual float[] GetCurrentValues(int Index) 
		{
			return currentValues;
		}

		/// <summary>The current value of that index as text, with its units where asked; its alarm mode.</summary>
		public virtual string GetCurrentFormattedValue(int Index, bool UnitsEnabled, out ValueAlarmMode Alarm)
		{
			Alarm = ValueAlarmMode.Normal;
			// The array takes priority, and an index past its end gives no value. Without an array
			// only index 0 maps to the single value. No value yields an empty string.
			float? Value = currentValues != null ? (Index < currentValues.Length ? currentValues[Index] : (float?)null) : (Index == 0 ? currentValue : null);
			if (!Value.HasValue)
			{
				return string.Empty;
			}
			DashScrollerTrend Trend = Slot as DashScrollerTrend;
			// Units are shown only when asked for and the slot is a trend slot; otherwise the
			// value is shown without units.
			return UnitFactorConvert.ShowValue(Value.Value, UnitsEnabled && Trend != null ? Trend.Layout.GetScaleUnits() : Ralvidor.Essentials.MeasureUnits.None);
		}

		public string GetCurrentFormattedValue()
		{
			return GetCurrentFormattedValue(0, true);
		}

		public string GetCurrentFormattedValue(int Index, bool UnitsEnabled) 
		{
			ValueAlarmMode dummy = ValueAlarmMode.Normal;
			return GetCurrentFormattedValue(Index, UnitsEnabled, out dummy);
		}

		public virtual string GetToolTipText() 
		{
			string s = GetCurrentFormattedValue(0, true); 
			return s; 
		}

		// Знаковая и обёрточная подпрограмма - каждый метод должен ПЕРЕОПРЕДЕЛЯТЬСЯ!
		protected virtual CurrentValueRecalculateResult DoRecalculateCurrentValue(long ViewOffset, bool InputMode) 
		{
			return CurrentValueRecalculateResult.None;
		}

		private long LastOffset = OffsetUnknown;

		public virtual CurrentValueRecalculateResult RecalculateCurrentValue(bool Forced) 
		{
			if (!CurrentValueUpdateEnabled) 
			{
				return CurrentValueRecalculateResult.None;
			}
			if (Slot.Board.MasterPlot == null) 
			{
				return CurrentValueRecalculateResult.None;
			}
			// In input mode the view follows the latest sample count, and otherwise the session's
			// view tick.
			bool inputMode = Slot.Board.MasterPlot.Compound.SessionLink.Parameters.Inputing;
			long viewOffset = 0;
			if (!inputMode) 
			{
				viewOffset = Slot.Board.BoundSession.Parameters.ViewTick;
			} else 
			{
				viewOffset = Slot.Board.BoundSession.Parameters.TotalExpandedSampleCountMax;
			}
			// An unchanged offset skips the subclass work unless forced; a forced call always
			// reports ForcedUpdated, whatever the subclass returned.
			if (LastOffset ==  viewOffset && !Forced) 
			{
				return CurrentValueRecalculateResult.NothingChanged;
			}
			CurrentValueRecalculateResult CVRR = DoRecalculateCurrentValue(viewOffset, inputMode);
			if (Forced) 
			{
				CVRR = CurrentValueRecalculateResult.ForcedUpdated;
			}
			LastOffset = viewOffset;

			return CVRR;
		}

		// Для экспорта - пока фрагментарно. Заголовки для значений данных, отрендеренных в слот.
		public virtual StringBuilder GetExportText() 
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("?");
			return sb;
		}
	}
}
