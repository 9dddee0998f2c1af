/*
 * Adds a face area, the part of the slot between the begin and end margins and between the
 * highlight and shadow strips. It moves and resets with the base areas, is rebuilt after the
 * margins, is marked out in debug drawing, and is hit-tested before the base features.
 */
namespace Ralvidor.GARLARAView.Dashboard
{
	using System.Drawing;
	using Ralvidor.CommonData;

	public class DashSlotSingleFaced : DashSlotInternalArea
	{
		internal DashArea FaceArea = new DashArea();
		public DashSlotSingleFaced(DashboardCompound Board) : base(Board)
		{
		}

		public override void OffsetArea(int XOffset, int YOffset)
		{
			base.OffsetArea(XOffset, YOffset);
			FaceArea.Rect.Offset(XOffset, YOffset);
		}

		public override void ResetShifts()
		{
			base.ResetShifts();
			FaceArea.ResetShifts();
		}

		internal override void RecalculatePhysicalAreas(System.Drawing.Rectangle WholeRect)
		{
			base.RecalculatePhysicalAreas(WholeRect);
			// Read back because the base keeps the existing area when it is passed an empty rect.
			WholeRect = WholeArea.Rect;
			FaceArea.Rect = System.Drawing.Rectangle.Empty;
			// Clamped to 0, and when it is 0 the face stays Empty.
			FaceArea.Length = WholeLength - MarginBeginLength - MarginEndLength;
			if (FaceArea.Length < 0)
				FaceArea.Length = 0;
			int hideSize = WholeWideness - MarginHighlightWideness - MarginShadowWideness;
			int faceSize = WholeLength - MarginBeginLength - MarginEndLength;
			if (Orientation == DashSlotOrientation.Horizontal)
			{
				// With 100x20, begin 10, end 10, highlight 2 and shadow 3 this gives
				// (L+10,T+2,80,15).
				if (FaceArea.Length > 0)
					FaceArea.Rect = new Rectangle(WholeRect.Left + MarginBeginLength, WholeRect.Top + MarginHighlightWideness, faceSize, hideSize);
			}
			else if (Orientation == DashSlotOrientation.Vertical)
			{
				if (FaceArea.Length > 0)
					FaceArea.Rect = new Rectangle(WholeRect.Left + MarginHighlightWideness, WholeRect.Top + MarginBeginLength, hideSize, faceSize);
			}
		}
		
		public override void DrawExternalElements(Graphics g, DashboardUpdateMode Mode)
		{
			base.DrawExternalElements(g, Mode);
			DrawFace(g);
		}
		
		public void DrawFace(Graphics g)
		{
			if (Board.DebugDrawing)
			{
				Color bColor = CommonProc.GetRandomColor(false);
				Color pColor = CommonProc.GetRandomColor(false);
				// Drawn only in debug mode; normal painting leaves the face to derived slots.
				DrawFramedRect(g, FaceArea.Rect, bColor, pColor);
				//draw a simple cross to make facearea visually obvious
				using (Pen penCross = new Pen(Color.Red))
					g.DrawLine(penCross, FaceArea.Rect.Left, FaceArea.Rect.Top, FaceArea.Rect.Right, FaceArea.Rect.Bottom);
			}
		}

		protected override DashSlotFeature GetFeature_(int X, int Y, FeatureContext context)
		{
			if (context == FeatureContext.LeftMouseButton)
			{
				// A face hit reports FaceBegin and takes priority over the margins and whole area
				// that the base checks.
				if ((LeftFeatureDetection & DashSlotFeature.Face) > 0 && FaceArea.Contains(X, Y))
					return DashSlotFeature.FaceBegin;
			}
			return base.GetFeature_(X, Y, context);
		}
	}
}
