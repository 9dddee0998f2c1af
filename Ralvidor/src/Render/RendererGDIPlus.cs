/*
 * Implements the renderer with GDI+: the back buffer is a 32-bit ARGB Bitmap, and a Graphics over
 * it exists only between CaptureGraphicContext and ReleaseGraphicContext. Every drawing call does
 * nothing unless Captured is set. Image resources are redrawn into bitmaps of the same format and
 * pasted with DrawImage. Drop draws strips of the buffer through a Graphics made from the owner
 * window. Pens and brushes are managed objects that are disposed and recreated on each Set call.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;


using Ralvidor.Win32API;



using Ralvidor.CommonData;

namespace Ralvidor.Render
{
	class RendererGDIPlus : RendererBase
	{
		public const int ResolutionMax = 4096;

		private int BackBufferWidth = 1;
		private int BackBufferHeight = 1;

		/// <summary>
		/// Created by CreateBackBuffer and disposed by DestroyBackBuffer; CaptureGraphicContext
		/// needs it to exist.
		/// </summary>
		private Bitmap BackBmp;

		/// <summary>
		/// Shared by the back buffer and every resource, so pasted images keep their alpha channel.
		/// </summary>
		private System.Drawing.Imaging.PixelFormat pixelFormat = System.Drawing.Imaging.PixelFormat.Format32bppArgb;

		/// <summary>
		/// Valid only while Captured is set; ReleaseGraphicContext disposes it.
		/// </summary>
		private Graphics CurrentGraphics;

		internal Pen CurrentPen;

		internal SolidBrush CurrentBrush;

		/// <summary>
		/// Saved before antialiasing is turned on and restored by a later non-antialiased SetPen
		/// during a capture; it starts at the enum's zero value, SmoothingMode.Default.
		/// </summary>
		private SmoothingMode OldSmoothingMode;

		/// <summary>
		/// Common ctor builing
		/// </summary>
		public RendererGDIPlus()
			: base()
		{
			platformType = RendererType.GDIPlus;
		}

		internal override RendererState GetState_()
		{
			return (RendererState.OK);
		}

		/// <summary>
		/// LineWidth is forced to 1 and AdvancedAlphaBlending is turned on, because drawing into
		/// ARGB bitmaps blends alpha. LineAntialiasing is left as configured and is read by SetPen.
		/// </summary>
		protected override void CreateDevice()
		{
			base.CreateDevice();

			BackBufferWidth = LocalParameters.BackBufferSize.Width;
			BackBufferHeight = LocalParameters.BackBufferSize.Height;

			LocalParameters.FrameSynchronization = false;
			LocalParameters.LineWidth = 1;
			LocalParameters.AdvancedAlphaBlending = true;

			initialized = true;
		}

		protected override void DestroyDevice()
		{
			base.DestroyDevice();
		}

		public override GraphicResource CreateGraphicResource(Bitmap bitmap)
		{
			GraphicResourceGDIPlus _Resource = new GraphicResourceGDIPlus();

			if (bitmap != null)
				DeployGraphicResource(_Resource, bitmap);
			else
			{
				_Resource.Width = 0;
				_Resource.Height = 0;
				_Resource.Bmp = null;
				_Resource.Deployed = false;
			}


			return _Resource;
		}

		/// <summary>
		/// Returns false only when res is not a GraphicResourceGDIPlus. The source is redrawn into
		/// a new bitmap in pixelFormat, so every resource matches the back buffer's format.
		/// </summary>
		public override bool DeployGraphicResource(GraphicResource res, Bitmap bitmap)
		{
			GraphicResourceGDIPlus _Resource = res as GraphicResourceGDIPlus;

			// Deploy
			if (_Resource != null)
			{
				_Resource.Deployed = false;

				_Resource.Bmp = new Bitmap(bitmap.Width, bitmap.Height, pixelFormat);
				Graphics g = Graphics.FromImage(_Resource.Bmp);

				// Конвертация из 24 в 32
				g.DrawImageUnscaled(bitmap, 0, 0);

				g.Dispose();

				_Resource.Width = bitmap.Width;
				_Resource.Height = bitmap.Height;

				_Resource.Deployed = true;

				return true;
			}
			return false;
		}

		/// <summary>
		/// Disposes the bitmap of a deployed resource and resets its size to zero; Deployed is
		/// cleared first, so repeated calls do nothing.
		/// </summary>
		public override void ObliterateGraphicResource(GraphicResource res)
		{
			if (res == null)
				return;

			if (res.Deployed)
			{
				res.Deployed = false;

				GraphicResourceGDIPlus _Resource = res as GraphicResourceGDIPlus;

				if (_Resource != null)
				{
					if (_Resource.Bmp != null)
					{
						_Resource.Bmp.Dispose();
						_Resource.Bmp = null;
					}
				}

				res.Width = 0;
				res.Height = 0;
			}
		}


		/// <summary>
		/// The Bitmap constructor throws for sizes it cannot allocate, such as zero; that exception
		/// becomes DestroyDevice plus a RendererException with BackBufferCreatefailed.
		/// </summary>
		public override void CreateBackBuffer()
		{
			try
			{
				BackBmp = new Bitmap(this.BackBufferWidth, this.BackBufferHeight, pixelFormat);

				BackBufferArea = new Rectangle(0, 0, BackBufferWidth, BackBufferHeight);
			}
			catch (Exception ex)
			{
				DestroyDevice();
				throw new RendererException(Renderer_CoreErrorCode.BackBufferCreatefailed, ex.Message);
			}
		}

		public override void DestroyBackBuffer()
		{
			if (BackBmp != null)
			{
				BackBmp.Dispose();
				BackBmp = null;
			}
		}

		public override void SetClip()
		{
			if (Captured && ClipArea != Rectangle.Empty)
			{
				using (Region region = new Region(ClipArea))
					CurrentGraphics.Clip = region;
			}
		}

		/// <summary>
		/// An empty new Region() is infinite, so assigning it removes the clip.
		/// </summary>
		public override void ResetClip()
		{
			if (Captured && ClipArea != Rectangle.Empty)
			{
				using (Region region = new Region())
					CurrentGraphics.Clip = region;
			}
		}

		/// <summary>
		/// Index is not used; a second call while captured keeps the existing Graphics.
		/// </summary>
		public override void CaptureGraphicContext(int Index)
		{
			if (!Captured)
			{
				CurrentGraphics = System.Drawing.Graphics.FromImage(BackBmp);
				Captured = true;
			}
		}

		public override void ReleaseGraphicContext(int Index)
		{
			if (Captured)
			{
				Captured = false;
				CurrentGraphics.Dispose();
			}
		}

		public override Color ValidateColor(uint col)
		{
			return UintToColor(col, true);
		}


		/// <summary>
		/// SemiTransparent replaces the alpha byte with 0xB3, about 70 percent opacity: 0xFF336699
		/// becomes 0xB3336699. lineStyle is not used, and the pen keeps its default width of 1.
		/// </summary>
		public override void SetPen(uint color, ColorCombinationMode Mode, PenLineStyle lineStyle = PenLineStyle.Solid)
		{
			DestroyPen();

			if (Mode == ColorCombinationMode.SemiTransparent)
			{
				color = (color& 0x00ffffff) | 0xB3000000;
			}

			// Outside a capture (Present sets a pen before Drop) there is no Graphics to smooth.
			if (Captured && Mode == ColorCombinationMode.AntiAliased && LocalParameters.LineAntialiasing)
			{
				OldSmoothingMode = CurrentGraphics.SmoothingMode;
				CurrentGraphics.SmoothingMode = SmoothingMode.AntiAlias;// Antialiasing
			}
			else if (Captured)
			{
				CurrentGraphics.SmoothingMode = OldSmoothingMode;
			}

			Color c = UintToColor(color, true);
			CurrentPen = new Pen(c);
		}

		protected override void DestroyPen()
		{
			if (CurrentPen != null)
			{
				CurrentPen.Dispose();
				CurrentPen = null;
			}
		}

		public override void SetBrush(uint color, ColorCombinationMode Mode)
		{
			DestroyBrush();

			// Mode is not used; the brush takes the color including its alpha.
			Color c = UintToColor(color, true);

			CurrentBrush = new SolidBrush(c);
		}

		protected override void DestroyBrush()
		{
			if (CurrentBrush != null)
			{
				CurrentBrush.Dispose();
				CurrentBrush = null;
			}
		}

		/// <summary>
		/// With the default source-over compositing, a translucent brush blends over the old
		/// contents instead of replacing them.
		/// </summary>
		public override void Purge()
		{
			if (Captured)
			{
				Fill(0, 0, BackBufferWidth, BackBufferHeight);
			}
		}

		/// <summary>
		/// x2 and y2 are exclusive, and empty or inverted rectangles are skipped: Fill(5, 5, 5, 20)
		/// draws nothing.
		/// </summary>
		public override void Fill(int x1, int y1, int x2, int y2)
		{
			if (Captured)
			{
				int width = x2 - x1;
				if (width <= 0)
					return;

				int height = y2 - y1;
				if (height <= 0)
					return;

				CurrentGraphics.FillRectangle(CurrentBrush, x1, y1, width, height);
			}
		}

		/// <summary>
		/// GDI+ DrawLine includes its end point, so LineV and LineH subtract 1 to match the
		/// exclusive end that GDI's LineTo uses: LineV(3, 0, 10) draws rows 0 to 9.
		/// </summary>
		public override void LineV(int x, int y1, int y2)
		{
			Line(x, y1, x, y2-1);
		}

		public override void LineH(int x1, int x2, int y)
		{
			Line(x1, y, x2-1, y);
		}

		public override void Line(int x1, int y1, int x2, int y2)
		{
			if (Captured)
			{
				CurrentGraphics.DrawLine(CurrentPen, x1, y1, x2, y2);
			}
		}

		/// <summary>
		/// Joins Count points into one path of Count - 1 segments, so the segments are drawn as a
		/// single connected figure.
		/// </summary>
		public override void PolyLine(Win32.POINT[] points, int Count)
		{
			if (Captured)
			{
				if (points.Length < 2)
					return;

				GraphicsPath p1 = new GraphicsPath();

				p1.StartFigure();

				Point p = new Point(points[0].x, points[0].y);

				for (int i = 1; i < Count; i++)
				{
					Point q = new Point(points[i].x, points[i].y);
					p1.AddLine(p, q);
					p = q;
				}

				CurrentGraphics.DrawPath(CurrentPen, p1);

				p1.Dispose();
			}
		}


		/// <summary>
		/// res.Transparent is not read; the alpha stored in the bitmap decides what shows through.
		/// </summary>
		public override void PasteGraphicResource(GraphicResource res, int X, int Y)
		{
			if (Captured)
			{
				GraphicResourceGDIPlus _Resource = res as GraphicResourceGDIPlus;

				if (_Resource == null)
					return;

				CurrentGraphics.DrawImageUnscaled(_Resource.Bmp, X, Y);
			}
		}

		/// <summary>
		/// The source area rect is drawn at the same size, in pixel units, at (X, Y).
		/// </summary>
		public override void PasteGraphicResource(GraphicResource res, int X, int Y, Rectangle rect)
		{
			if (Captured)
			{
				GraphicResourceGDIPlus _Resource = res as GraphicResourceGDIPlus;

				if (_Resource == null)
					return;

				CurrentGraphics.DrawImage(_Resource.Bmp, new Rectangle(X, Y, rect.Width, rect.Height), rect, GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Uses the same strip mapping as the GDI renderer and creates a fresh Graphics for the
		/// window on each call; it returns true even when a capture blocked drawing.
		/// </summary>
		public override bool Drop(Rectangle PrimaryRect, int PrimaryOffset, Rectangle SecondaryRect, int SecondaryOffset)
		{
			if (!Captured)
			{
				if (SecondaryRect != Rectangle.Empty)
				{
					using (Graphics graphics = Graphics.FromHwnd(Owner.Handle))
					{
						graphics.DrawImage(BackBmp, PrimaryRect, new Rectangle(PrimaryOffset, PrimaryRect.Y, PrimaryRect.Width, PrimaryRect.Height), GraphicsUnit.Pixel);
						graphics.DrawImage(BackBmp, SecondaryRect, new Rectangle(SecondaryOffset, SecondaryRect.Y, SecondaryRect.Width, SecondaryRect.Height), GraphicsUnit.Pixel);
					}
				}
				else
				{
					using (Graphics graphics = Graphics.FromHwnd(Owner.Handle))
					{
						graphics.DrawImage(BackBmp, PrimaryRect, new Rectangle(PrimaryOffset, PrimaryRect.Y, PrimaryRect.Width, PrimaryRect.Height), GraphicsUnit.Pixel);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Debug
		/// </summary>
		public override Bitmap GetBitmap(Rectangle SourceRect)
		{
			// The source x comes from BackArea.Left and the source y is 0; SourceRect supplies
			// only the size.
			Bitmap bitmap = new Bitmap(SourceRect.Width, SourceRect.Height);

			Graphics graphics = Graphics.FromImage(bitmap);

			graphics.DrawImage(BackBmp, new Rectangle(0, 0, SourceRect.Width, SourceRect.Height), new Rectangle(BackArea.Left, 0, SourceRect.Width, SourceRect.Height), GraphicsUnit.Pixel);

			graphics.Dispose();

			return bitmap;
		}
	}
}
