/*
 * Adds an inner drawing rectangle to a dashboard slot. RecalculateInternalArea carves it out of
 * the whole slot area by removing the begin and end margins, the highlight and shadow margins and
 * room for a sunken border. OffsetArea and ResetShifts then keep it in step with the base area.
 * DrawExternalElements paints the whole area, the margins and then the sunken border around the
 * internal rectangle. Subclasses draw content through DrawInternalElements and
 * DrawInternalAreaBanner. GetFeature_ reports a hit on the internal area before handing the point
 * to the base slot's feature detection.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Ralvidor.CommonData;

namespace Ralvidor.GARLARAView.Dashboard
{
	public abstract class DashSlotInternalArea:
		DashSlot
	{
		protected const int InternalAreaLengthMin = 10;
		/// <summary>
		/// Recomputed by RecalculateInternalArea; its rectangle is the target of all border, banner
		/// and hit-test work in this class.
		/// </summary>
		protected DashArea InternalArea = new DashArea();
		/// <summary>
		/// Tested bitwise. The horizontal flag and the vertical flag each reserve a border band in
		/// RecalculateInternalArea and choose which edges DrawInnerBorder paints; None draws no
		/// border.
		/// </summary>
		public DashSlotInternalAreaBorderStyle borderstyle = DashSlotInternalAreaBorderStyle.SunkenBoth;
		public bool RenderBorder = true;
		public bool RenderInternalArea = true;

		public DashSlotInternalArea(DashboardCompound Board):
			base(Board) 
		{
		}

		public DashArea GetInternalArea() 
		{
			return InternalArea;
		}

		/// <summary>
		/// Moves the internal rectangle by the same amount as the whole area, so a plain shift
		/// needs no recalculation; without it the border and hit testing would stay at the old
		/// position.
		/// </summary>
		public override void OffsetArea(int XOffset, int YOffset) 
		{
			base.OffsetArea(XOffset, YOffset);
			InternalArea.Rect.Offset(XOffset, YOffset);
		}

		public override void ResetShifts() 
		{
			base.ResetShifts();
			InternalArea.ResetShifts();
		}

		public virtual bool InternalAreaLengthValid { get { return true; } }

		/// <summary>
		/// Each set sunken flag reserves two border thicknesses from one dimension and one
		/// thickness of offset. With BorderThickness 2 and both flags set, the length loses
		/// MarginBeginLength, MarginEndLength and 4, and the wideness loses both slot margins and
		/// 4. In a horizontal slot the rectangle then starts 2 pixels after the begin margin and 2
		/// pixels below the highlight margin.
		/// </summary>
		internal override void RecalculateInternalArea() 
		{
			int marginHighlightLength = 0;
			int marginHighlightWideness = 0;
			int marginShadowLength = 0;
			int marginShadowWideness = 0;
			if ((borderstyle & DashSlotInternalAreaBorderStyle.SunkenHorisontal) > 0) {
				marginHighlightLength = BorderThickness * 2;
				marginHighlightWideness = BorderThickness;
			}

			if ((borderstyle & DashSlotInternalAreaBorderStyle.SunkenVertical) > 0) {
				marginShadowLength = BorderThickness * 2;
				marginShadowWideness = BorderThickness;
			}

			
			InternalArea.Length = WholeLength - MarginBeginLength - MarginEndLength - marginHighlightLength;
			int intWideness = WholeWideness - MarginHighlightWideness - MarginShadowWideness;
			InternalArea.Wideness = intWideness - marginShadowLength;
			// Only the axis order differs between orientations: length runs along X in a
			// horizontal slot and along Y in a vertical one. Any other orientation keeps the
			// previous rectangle while Length and Wideness still change.
			if (Orientation == DashSlotOrientation.Horizontal) 
			{
				InternalArea.Rect = new Rectangle(
					WholeArea.Rect.Left + MarginBeginLength + marginHighlightWideness,
					WholeArea.Rect.Top + MarginHighlightWideness + marginShadowWideness,
					InternalArea.Length, 
					InternalArea.Wideness);
			}

			if (Orientation == DashSlotOrientation.Vertical) 
			{

				InternalArea.Rect = new Rectangle(
					WholeArea.Rect.Left + MarginHighlightWideness + marginShadowWideness,
					WholeArea.Rect.Top + MarginBeginLength + marginHighlightWideness,
					InternalArea.Wideness,
					InternalArea.Length);
			}
		}

		public override void DrawExternalElements(Graphics g, DashboardUpdateMode Mode) 
		{
			// The border is drawn last so it lies over the whole area and margin fills.
			DrawWhole(g);
			DrawMargins(g);
			DrawInnerBorder(g);
		}

		public virtual void DrawInternalElements(Graphics g, ref DashboardUpdateMode Mode) 
		{
		}

		// Рисовать границу - это польностью повторяет код в рендерах, но для единообразия
		// я решил выделить его в одну отдельную процедуру - как и последующие вещи
		public void DrawInnerBorder(Graphics g) 
		{
			// With no thickness there is no band to draw, so every style is skipped.
			if (BorderThickness <= 0) 
			{
				return; // Не выравнивать рамку - нет рамки для выравнивания!
			}

			if (Board.DebugDrawing) 
			{
				// Debug drawing overwrites the public field itself, so the style stays SunkenBoth
				// after debug drawing is switched off.
				borderstyle = DashSlotInternalAreaBorderStyle.SunkenBoth;
			}

			if (borderstyle != DashSlotInternalAreaBorderStyle.None) 
			{
				Color main;
				Color back;
				// In publishing mode the sunken edges are replaced by one dark gray frame one
				// pixel outside the internal rectangle, and nothing else is drawn.
				if (Board.Pars.IsPublishing) 
				{
					using(Pen pen = new Pen(Color.DarkGray)) 
					{
						g.DrawRectangle(
							pen,
							InternalArea.Rect.Left - 1,
							InternalArea.Rect.Top - 1,
							InternalArea.Rect.Width + 1, 
							InternalArea.Rect.Height + 1);
					}
					return;
				}

				main = Board.GlyphCon.BackHighlightColor;
				back = Board.GlyphCon.BackShadowColor;

				main = back = Color.FromArgb(233,238,253);

				if (Board.DebugDrawing) 
				{
					main = CommonProc.GetRandomColor(false);
					back = CommonProc.GetRandomColor(false);
				}

				// A flag that matches the slot orientation draws the left and right edges, with
				// the back colour on the left and the main colour on the right.
				if (((borderstyle & DashSlotInternalAreaBorderStyle.SunkenHorisontal) > 0 && Orientation == DashSlotOrientation.Horizontal) ||
					((borderstyle & DashSlotInternalAreaBorderStyle.SunkenVertical) > 0 && Orientation == DashSlotOrientation.Vertical)) 
				{
					// A one-pixel border is drawn as lines just outside the rectangle, and thicker
					// borders are filled bands. For thickness 3 and a rectangle with Left 10, the
					// left band covers x 7 to 9 and reaches 3 pixels past the top and bottom.
					if (BorderThickness == 1)
					{
						using(Pen penMain = new Pen(main)) 
						{
							using(Pen sumBack = new Pen(back)) 
							{
								g.DrawLine(
									sumBack,
									InternalArea.Rect.Left - 1,
									InternalArea.Rect.Top - 1,
									InternalArea.Rect.Left - 1,
									InternalArea.Rect.Bottom - 1);
								g.DrawLine(
									penMain, 
									InternalArea.Rect.Right, 
									InternalArea.Rect.Top - 1,
									InternalArea.Rect.Right, 
									InternalArea.Rect.Bottom - 1);
							}
						}
					} 
					else
					{
						if (BorderThickness > 1) 
						{
							using(SolidBrush brushMain = new SolidBrush(main)) 
							{
								using(SolidBrush brushBack = new SolidBrush(back)) 
								{
									g.FillRectangle(brushBack, 
										InternalArea.Rect.Left - BorderThickness, 
										InternalArea.Rect.Top - BorderThickness, 
										BorderThickness, 
										InternalArea.Rect.Height + BorderThickness*2);
									g.FillRectangle(brushMain, 
										InternalArea.Rect.Right, 
										InternalArea.Rect.Top - BorderThickness, 
										BorderThickness, 
										InternalArea.Rect.Height + BorderThickness*2);
								}
							}
						}
					}
				}
				// A flag that crosses the orientation draws the top and bottom edges instead, back
				// colour above and main colour below. With both flags set, all four sides are
				// drawn.
				if (((borderstyle & DashSlotInternalAreaBorderStyle.SunkenHorisontal) > 0 && Orientation == DashSlotOrientation.Vertical) ||
					((borderstyle & DashSlotInternalAreaBorderStyle.SunkenVertical) > 0 && Orientation == DashSlotOrientation.Horizontal)) 
				{
					if (BorderThickness == 1)
					{
						using(Pen penMain = new Pen(main)) 
						{
							using(Pen penBack = new Pen(back)) 
							{
								g.DrawLine(
									penBack, 
									InternalArea.Rect.Left - 1, 
									InternalArea.Rect.Top - 1,
									InternalArea.Rect.Right, 
									InternalArea.Rect.Top - 1);
								g.DrawLine(
									penMain, 
									InternalArea.Rect.Left - 1,
									InternalArea.Rect.Bottom, 
									InternalArea.Rect.Right, 
									InternalArea.Rect.Bottom);
							}
						}
					} 
					else
					{
						if (BorderThickness > 1) 
						{
							using(SolidBrush brushMain = new SolidBrush(main)) 
							{
								using(SolidBrush brushBack = new SolidBrush(back)) 
								{
									g.FillRectangle(brushBack, 
										InternalArea.Rect.Left, 
										InternalArea.Rect.Top - BorderThickness, 
										InternalArea.Rect.Width + BorderThickness,
										BorderThickness);
									g.FillRectangle(brushMain, 
										InternalArea.Rect.Left, 
										InternalArea.Rect.Bottom, 
										InternalArea.Rect.Width + BorderThickness,
										BorderThickness);
								}
							}
						}
					}
				}
			}
		}

		public virtual void DrawInternalArea(Graphics g) 
		{
			if (!RenderInternalArea) 
			{
				return;
			}
		}

		/// <summary>
		/// Fills the internal rectangle with the system window colour, or in debug drawing with a
		/// framed rectangle in two random colours; nothing is drawn when RenderInternalArea is off.
		/// </summary>
		public virtual void DrawInternalAreaBanner(Graphics g) 
		{
			if (!RenderInternalArea) 
			{
				return;
			}

			Color main;
			Color back;
			if (Board.DebugDrawing) 
			{
				main = CommonProc.GetRandomColor(false);
				back = CommonProc.GetRandomColor(false);
				DrawFramedRect(g, InternalArea.Rect, main, back);
			} 
			else 
			{
				Color back0 = SystemColors.Window;
				DrawRect(g, InternalArea.Rect, back0);
			}
		}

		/// <summary>
		/// Plain mouse hits use LeftFeatureDetection and right-button hits use
		/// RightFeatureDetection. The mask must include InternalArea and the point must lie inside
		/// the internal area; otherwise the base slot decides.
		/// </summary>
		protected override DashSlotFeature GetFeature_(int X, int Y, FeatureContext context) 
		{
			if (context == FeatureContext.Mouse)
			{
				if ((LeftFeatureDetection & DashSlotFeature.InternalArea) > 0 &&
					InternalArea.Contains(X, Y)) 
					{
						return DashSlotFeature.InternalArea;
					}
			}
			else			
				if (context == FeatureContext.RightMouseButton)
				{
					if ((RightFeatureDetection & DashSlotFeature.InternalArea) > 0 &&
						InternalArea.Contains(X, Y)) 
					{
						return DashSlotFeature.InternalArea;
					}
				}

			return base.GetFeature_(X, Y, context);
		}

	}
}
