/*
 * Base for dashboard slots: holds the board reference, name, global type and font settings, plus
 * drawing helpers that derived slots call during painting. The rectangle helpers return without
 * drawing on an empty rectangle.
 */
namespace Ralvidor.GARLARAView.Dashboard
{
	using System.Drawing;
	using Ralvidor.CommonData;

	public class DashSlotBase
	{
		/// <summary>The feature a click in a master scroller's internal area (its slider track) reports.</summary>
		public const DashSlotFeature ActiveFeature_MasterScrollInternal = DashSlotFeature.InternalArea;

		public DashboardCompound Board { get; private set; }
		public string Name = "";
		public SlotGlobalType GlobalType;
		string _fontName = "Segoe UI";
		protected int FontSize = 9;

		public DashSlotBase(DashboardCompound Board)
		{
			this.Board = Board;
		}

		/// <summary>
		/// Leaves Board null and builds a name from the hash code.
		/// </summary>
		public DashSlotBase()
		{
			Name = "dashslotbase" + GetHashCode().ToString();
		}

		public string FontName
		{
			get { return _fontName; }
			protected set { _fontName = value; }
		}

		public void DrawFramedRect(Graphics g, Rectangle rect, Color bColor, Color pColor)
		{
			if (rect.IsEmpty)
				return;
			using (SolidBrush brush = new SolidBrush(bColor))
				g.FillRectangle(brush, rect);
			using (Pen pen = new Pen(pColor))
			{
				// DrawRectangle covers width+1 pixels, so the outline is shrunk by one; 1-pixel
				// strips get a single line.
				if (rect.Height == 1)
					g.DrawLine(pen, rect.Left, rect.Top, rect.Right - 1, rect.Top);
				else if (rect.Width == 1)
					g.DrawLine(pen, rect.Left, rect.Top, rect.Left, rect.Bottom - 1);
				else
					g.DrawRectangle(pen, new Rectangle(rect.Left, rect.Top, rect.Width - 1, rect.Height - 1));
			}
		}
		public void DrawRect(Graphics g, Rectangle rect, Color bColor)
		{
			if (rect.IsEmpty)
				return;
			using (SolidBrush brush = new SolidBrush(bColor))
				g.FillRectangle(brush, rect);
		}
		public void DrawGradientedGrip(Graphics g, Rectangle rect, Color bColor1, Color bColor2)
		{
			if (rect.IsEmpty)
				return;
			// Both colours are forced fully opaque before blending.
			uint c1 = (uint)(bColor1.ToArgb() | unchecked((int)0xFF000000));
			uint c2 = (uint)(bColor2.ToArgb() | unchecked((int)0xFF000000));
			int fac = 0;
			// Diagonal lines grow out of the bottom-right corner; for height 4, fac runs 0, 25,
			// 50, 75.
			for (int depth = 0; depth < rect.Height; depth++)
			{
				fac = depth * 100 / rect.Height;
				using (var pen = new Pen(Color.FromArgb(unchecked((int)GraphicUtility.GetDissolveColor(c1, c2, fac, false)))))
					g.DrawLine(pen, rect.Right - depth, rect.Bottom, rect.Right, rect.Bottom - depth);
			}
		}

		protected virtual void DrawGlyph(Graphics g, DashArea TargetArea, Image GlyphImage, bool Enabled)
		{
			if (TargetArea != null && GlyphImage != null && !TargetArea.Rect.IsEmpty)
				DrawGlyph(g, TargetArea.Rect, GlyphImage.Size, GlyphImage, Enabled);
		}
		protected virtual void DrawGlyph(Graphics g, Rectangle Rect, Size size, Image GlyphImage, bool Enabled)
		{
			if (GlyphImage != null)
			{
				// Centres the scaled glyph: width 40, image 16, scale 1.5 gives (40-24)/2 = 8.
				int left = Rect.Left + (int)(Rect.Width - size.Width * Board.Pars.SystemScaleFactor) / 2;
				int top = Rect.Top + (int)(Rect.Height - size.Height * Board.Pars.SystemScaleFactor) / 2;
				// The cast needs the image to be a Bitmap whenever the scale differs from 1.
				if (Board.Pars.SystemScaleFactor != 1)
				{
					((Bitmap)GlyphImage).SetResolution(96, 96);
				}
				if (Enabled)
					g.DrawImage(GlyphImage, new Point(left, top));
				else
					GraphicUtility.DrawImageDisabled(g, GlyphImage, left, top, Board.Pars.SystemScaleFactor);
			}
		}
		public override string ToString()
		{
			return this.Name;
		}
	}
}
