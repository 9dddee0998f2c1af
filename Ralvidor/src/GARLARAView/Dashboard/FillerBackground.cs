/*
 * Paints the background of a slot. Render takes the system window colour, the layout background
 * colour for trend slots, or a random light colour in debug drawing. It fills the span between the
 * slot's filler draw limits, widened by the slot's edges, clipped to the internal rectangle. Every
 * constructor passes no scaling and sets Overcover through Init.
 */
using System.Windows.Forms;
using System.Drawing;
using Ralvidor.CommonData;

namespace Ralvidor.GARLARAView.Dashboard
{
	public class FillerBackground:
		Filler
	{
		public FillerBackground():
			base(null, null, FillerRenderScope.Both)
		{
			Init();
		}

		public FillerBackground(FillerGroupingParameters Grouping):
			base(null, Grouping, FillerRenderScope.Both)
		{
			Init();
		}

		public FillerBackground(FillerGroupingParameters Grouping, FillerRenderScope RenderScope):
			base(null, Grouping, RenderScope)
		{
			Init();
		}

		public bool CheckFullCoverage { get; private set; }
		public FillerBackground(int HighlightMargin, int ShadowMargin, FillerGroupingParameters Grouping, FillerRenderScope RenderScope, bool CheckFullCoverage = false):
			base(null, Grouping, RenderScope)
		{
			this.Init();
			// These are set after Init so they are not replaced; with no scaling, Init leaves the
			// margins at zero anyway.
			this.MarginHighlightWideness = HighlightMargin;
			this.MarginShadowWideness = ShadowMargin;
			this.CheckFullCoverage = CheckFullCoverage;
		}

		protected override void Init()
		{
			base.Init();
			this.Overcover = true;
		}

		public override void Render(Graphics g, bool Partial)
		{
			Color back = SystemColors.Window;
			DashScrollerTrend tslot = Slot as DashScrollerTrend;
			if (tslot != null) 
			{
				back = tslot.Layout.KindPars.BackColor;
			}
			if (Slot.Board.DebugDrawing ) 
			{
				back = CommonProc.GetRandomColor(200, 255, false);
			}

			using(SolidBrush brushMain = new SolidBrush(back)) 
			{
				int left = Slot.GetLeftFillerDrawLimit(true);
				int right = Slot.GetRightFillerDrawLimit(true);

				// The fill is widened by the begin and end edges, spans the virtual rectangle's
				// height, and is then cut to the internal rectangle, so nothing is painted outside
				// it.
				int fillFirst = left - this.Slot.EdgeBeginLength;
				int fillLast = right + this.Slot.EdgeEndLength;
				Rectangle rectFill = new Rectangle(fillFirst, this.VirtualRect.Top, fillLast - fillFirst, VirtualRect.Height);
				Rectangle resultRect = GraphicUtility.GetIntersectionRect(this.InternalRect, rectFill); 
				if (!resultRect.IsEmpty) {
					g.FillRectangle(brushMain, resultRect);
				};
			}
		}
	}
}
