/*
 * Implements the renderer with plain GDI: every drawing call targets an offscreen memory device
 * context (_back_hDC) that holds a bitmap compatible with the owner window, and Drop copies strips
 * of it onto the window's own device context. Images are turned into GraphicResourceDC objects,
 * each with its own memory DC and bitmap, and are blitted into the back buffer. SetPen and
 * SetBrush create GDI objects, select them into the back DC and remember what they replaced, so
 * that DestroyPen and DestroyBrush can restore it. Drawing calls act only while Captured is set,
 * and Drop draws only while it is clear.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

using Ralvidor.Win32API;

using Ralvidor.CommonData;


namespace Ralvidor.Render
{
	public class RendererDC : RendererBase
	{
		/// <summary>
		/// Raster operation picked by SetBrush and used by Purge, Fill and FillGradient; it stays 0
		/// until SetBrush has run once.
		/// </summary>
		int PatBltROP;

		//Window size
		protected int BackBufferWidth = 1;
		/// <summary>
		/// CreateDevice copies these from LocalParameters.BackBufferSize; until then a back buffer
		/// would be 1 by 1 pixel.
		/// </summary>
		protected int BackBufferHeight = 1;

		/// <summary>
		/// Memory DC that holds _back_hBitmap; it is created in CreateBackBuffer and deleted in
		/// DestroyBackBuffer.
		/// </summary>
		protected IntPtr _back_hDC = IntPtr.Zero;
		protected IntPtr _back_hBitmap = IntPtr.Zero;

		/// <summary>
		/// Object that was selected in the back DC before the current pen; DestroyPen selects it
		/// back so the pen is no longer selected when it is deleted.
		/// </summary>
		internal IntPtr hOriginalPen = IntPtr.Zero;
		internal IntPtr hCurrentPen = IntPtr.Zero;
		/// <summary>
		/// Last mix mode applied with SetROP2; Unknown makes the next SetPen apply its mode again.
		/// </summary>
		internal ColorCombinationMode PenMode = ColorCombinationMode.Unknown;

		/// <summary>
		/// Same restore-then-delete pairing as the pen fields, used by SetBrush and DestroyBrush.
		/// </summary>
		internal IntPtr hOriginalBrush = IntPtr.Zero;
		internal IntPtr hCurrentBrush = IntPtr.Zero;

		/// <summary>
		/// Common ctor builing
		/// </summary>
		public RendererDC() : base()
		{
			platformType = RendererType.GDI32;
		}

		internal override RendererState GetState_()
		{
			return (RendererState.OK);
		}

		protected override void CreateDevice()
		{
			// The base runs first, then the back-buffer size is copied from the parameters.
			base.CreateDevice();

			BackBufferWidth = LocalParameters.BackBufferSize.Width;
			BackBufferHeight = LocalParameters.BackBufferSize.Height;

			// This backend reports antialiasing, frame synchronization and advanced alpha blending
			// as off; none of its GDI calls use them.
			LocalParameters.LineAntialiasing = false;
			LocalParameters.FrameSynchronization = false;
			LocalParameters.AdvancedAlphaBlending = false;

			initialized = true;
		}

		protected override void DestroyDevice()
		{
			base.DestroyDevice();
		}

		/// <summary>
		/// Returns a DC for the owner window, or Zero when there is no owner; the caller must
		/// release it with ReleaseDC on the owner's handle.
		/// </summary>
		protected virtual IntPtr GetHostDC()
		{
			if (LocalParameters.Owner == null)
				return IntPtr.Zero;
			return Win32.GetDC(LocalParameters.Owner.Handle);
		}

		/// <summary>
		/// Builds a memory DC with a new bitmap of the given size selected into it, hands the
		/// bitmap back through hBitmap and returns the DC. It returns Zero when there is no host DC
		/// or when DC or bitmap creation fails. The host DC is released in the finally block on
		/// every path.
		/// </summary>
		protected IntPtr CreateDDBitmap(int Width, int Height, ref IntPtr hBitmap)
		{
			IntPtr hDC = GetHostDC();
			if (hDC == IntPtr.Zero)
				return IntPtr.Zero;

			IntPtr CompatibleHw = IntPtr.Zero;

			if (hDC != IntPtr.Zero)
			{
				try
				{
					CompatibleHw = Win32.CreateCompatibleDC(hDC);
					if (CompatibleHw != IntPtr.Zero)
					{
						// The bitmap is made compatible with the window DC and not with the new
						// memory DC, so it takes the screen's color format rather than the one-bit
						// format of a fresh memory DC.
						hBitmap = Win32.CreateCompatibleBitmap(hDC, Width, Height);
						if (hBitmap != IntPtr.Zero)
						{
							// Selecting the bitmap makes it the surface that the memory DC draws
							// on.
							Win32.SelectObject(CompatibleHw, hBitmap);
							return CompatibleHw;
						}
					}
				}
				finally
				{
					Win32.ReleaseDC(LocalParameters.Owner.Handle, hDC);
				}
			}

			return IntPtr.Zero;
		}

		/// <summary>
		/// A null bitmap yields an undeployed resource with zero size and handles; otherwise the
		/// resource is filled at once.
		/// </summary>
		public override GraphicResource CreateGraphicResource(Bitmap bitmap)
		{
			GraphicResourceDC _Resource = new GraphicResourceDC();

			if (bitmap!=null)
				DeployGraphicResource(_Resource, bitmap);
			else
			{
				_Resource.Width = 0;
				_Resource.Height = 0;
				_Resource.hDC = IntPtr.Zero;
				_Resource.hBitmap = IntPtr.Zero;
				_Resource.Deployed = false;
			}

			return _Resource;
		}

		/// <summary>
		/// Returns false only when res is not a GraphicResourceDC. Width and Height come from the
		/// bitmap even when no DC could be made; in that case hDC stays Zero and nothing is drawn.
		/// </summary>
		public override bool DeployGraphicResource(GraphicResource res, Bitmap bitmap)
		{
			GraphicResourceDC _Resource = res as GraphicResourceDC;

			// Deploy
			if (_Resource != null)
			{
				_Resource.Deployed = false;

				IntPtr hBitmap = IntPtr.Zero;
				_Resource.hDC = CreateDDBitmap(bitmap.Width, bitmap.Height, ref hBitmap);

				_Resource.hBitmap = hBitmap;

				if (_Resource.hDC != IntPtr.Zero)
				{
					// A GDI+ Graphics wrapped around the memory DC copies the managed bitmap's
					// pixels into the device-dependent bitmap.
					Graphics g = Graphics.FromHdc(_Resource.hDC);
					g.DrawImageUnscaled(bitmap, 0, 0);
					g.Dispose();
				}

				_Resource.Width = bitmap.Width;
				_Resource.Height = bitmap.Height;

				_Resource.Deployed = true;

				return true;
			}
			return false;
		}

		/// <summary>
		/// Acts only on deployed resources, and Deployed is cleared first, so a second call returns
		/// early. GDI handles are freed only when both are nonzero, and the size is reset to zero.
		/// </summary>
		public override void ObliterateGraphicResource(GraphicResource res)
		{
			if (res == null)
				return;

			if (res.Deployed)
			{
				res.Deployed = false;
				 
				GraphicResourceDC _Resource = res as GraphicResourceDC;

				if (_Resource != null && _Resource.hBitmap != IntPtr.Zero && _Resource.hDC != IntPtr.Zero)
				{
					Win32.ReleaseDC(_Resource.hBitmap, _Resource.hDC);
					// The DC is deleted before the bitmap; as long as the DC exists, the bitmap
					// stays selected in it.
					Win32.DeleteDC(_Resource.hDC);
					Win32.DeleteObject(_Resource.hBitmap);
				}

				res.Width = 0;
				res.Height = 0;
			}
		}


		/// <summary>
		/// Sys->back
		/// </summary>
		public override void CreateBackBuffer()
		{
			try
			{
				IntPtr hBitmap = IntPtr.Zero;
				// A failed CreateDDBitmap returns Zero without throwing; only an exception leads
				// to DestroyDevice and a RendererException with BackBufferCreatefailed.
				_back_hDC = CreateDDBitmap(BackBufferWidth, BackBufferHeight, ref hBitmap);
				_back_hBitmap = hBitmap;
				// A new DC starts with the default mix mode, so the cached PenMode is cleared to
				// make the next SetPen apply its mode.
				PenMode = ColorCombinationMode.Unknown;

				BackBufferArea = new Rectangle(0, 0, BackBufferWidth, BackBufferHeight);
			}
			catch (Exception ex)
			{
				DestroyDevice();
				throw new RendererException(Renderer_CoreErrorCode.BackBufferCreatefailed, ex.Message);
			}

		}

		/// <summary>
		/// back->sys(
		/// </summary>
		public override void DestroyBackBuffer()
		{
			// Frees the back DC and then its bitmap, in the same order that
			// ObliterateGraphicResource uses.
			Win32.ReleaseDC(_back_hBitmap, _back_hDC);
			Win32.DeleteDC(_back_hDC);
			Win32.DeleteObject(_back_hBitmap);
		}

		/// <summary>
		/// Acts only while captured and with a nonempty ClipArea. Passing a null region clears any
		/// earlier clip, so the clip becomes exactly ClipArea, with its right and bottom edges
		/// excluded by IntersectClipRect.
		/// </summary>
		public override void SetClip()
		{
			if (Captured && ClipArea != Rectangle.Empty)
			{
				Win32.SelectClipRgn(_back_hDC, IntPtr.Zero);
				Win32.IntersectClipRect(_back_hDC, ClipArea.Left, ClipArea.Top, ClipArea.Right, ClipArea.Bottom);
			}
		}

		public override void ResetClip()
		{
			if (Captured && ClipArea != Rectangle.Empty)
			{
				Win32.SelectClipRgn(_back_hDC, IntPtr.Zero);
			}
		}

		public override Color ValidateColor(uint col)
		{
			return UintToColor(col, true);
		}


		/// <summary>
		/// Deletes the previous pen, then calls SetROP2 only when the mode changes: SemiTransparent
		/// selects the not-xor mix and every other mode selects copy. Width comes from
		/// LocalParameters.LineWidth, Dashed maps to a dotted style and any other style maps to
		/// solid. The color is masked to its low 24 bits, so 0x80123456 reaches GDI as 0x00123456.
		/// </summary>
		public override void SetPen(uint color, ColorCombinationMode Mode, PenLineStyle lineStyle = PenLineStyle.Solid)
		{
			DestroyPen();



			if (PenMode != Mode)
			{
				int ROP2 = Win32.R2_COPYPEN;

				if (Mode == ColorCombinationMode.SemiTransparent)
				{
					ROP2 = 10; // R2_NOTXORPEN
				}

				Win32.SetROP2(_back_hDC, ROP2);
				PenMode = Mode;
			}

			int nWidth = LocalParameters.LineWidth;
			int style;


			switch (lineStyle)
			{
				case PenLineStyle.Dashed:
					style = 2; // PS_DOT
					break;
				default:
					style = Win32.PS_SOLID;
					break;
			};

			hCurrentPen = Win32.CreatePen(style, nWidth, color & 0x00ffffff);
			// The replaced object is kept so DestroyPen can select it back.
			hOriginalPen = Win32.SelectObject(_back_hDC, hCurrentPen);
		}

		protected override void DestroyPen()
		{
			if (hCurrentPen != IntPtr.Zero)
			{
				Win32.SelectObject(_back_hDC, hOriginalPen);
				Win32.DeleteObject(hCurrentPen);
			}
		}

		/// <summary>
		/// Normally the brush is copied with PATCOPY. In Blended mode the brush holds the inverted
		/// color and DPna keeps destination AND NOT brush, which is destination AND color: color
		/// 0x00FF8000 gives brush 0x00007FFF, and each pixel keeps only the bits in 0xFF8000.
		/// </summary>
		public override void SetBrush(uint color, ColorCombinationMode Mode)
		{
			DestroyBrush();

			PatBltROP = 0x00F00021; // PATCOPY

			if (Mode == ColorCombinationMode.Blended)
			{
				color = ~color;
				PatBltROP = 0x000A0329; // DPna
			}

			hCurrentBrush = Win32.CreateSolidBrush((int)color & 0x00ffffff);
			hOriginalBrush = Win32.SelectObject(_back_hDC, hCurrentBrush);

		}

		protected override void DestroyBrush()
		{
			if (hCurrentBrush != IntPtr.Zero)
			{
				Win32.SelectObject(_back_hDC, hOriginalBrush);
				Win32.DeleteObject(hCurrentBrush);
			}
		}

		/// <summary>
		/// Covers the whole back buffer using the brush and raster operation chosen by the last
		/// SetBrush.
		/// </summary>
		public override void Purge()
		{
			if (Captured)
				Win32.PatBlt(_back_hDC, 0, 0, BackBufferWidth, BackBufferHeight, PatBltROP);
		}

		/// <summary>
		/// x2 and y2 are exclusive: Fill(10, 10, 20, 15) covers a 10 by 5 block starting at (10,
		/// 10).
		/// </summary>
		public override void Fill(int x1, int y1, int x2, int y2)
		{
			if (Captured)
				Win32.PatBlt(_back_hDC, x1, y1, (x2 - x1), (y2 - y1), PatBltROP);
		}

		/// <summary>
		/// GradMode is not read; the area is filled flat, exactly as Fill does.
		/// </summary>
		public override void FillGradient(int x1, int y1, int x2, int y2, GradientFillMode GradMode)
		{
			if(Captured)
				Win32.PatBlt(_back_hDC, x1, y1, (x2 - x1), (y2 - y1), PatBltROP);
		}

		/// <summary>
		/// GDI's LineTo stops one pixel before the end point, so (x2, y2) itself is not drawn.
		/// </summary>
		public override void Line(int x1, int y1, int x2, int y2)
		{
			if (Captured)
			{
				Win32.MoveTo(_back_hDC, x1, y1);
				Win32.LineTo(_back_hDC, x2, y2);
			}
		}

		/// <summary>
		/// Passing the first element by ref lets Polyline read Count consecutive points from the
		/// array, so Count must not exceed points.Length.
		/// </summary>
		public override void PolyLine(Win32.POINT[] points, int Count)
		{
			if (Captured)
				Win32.Polyline(_back_hDC, ref points[0], Count);
		}


		/// <summary>
		/// Copies the whole resource to (X, Y). A Transparent resource goes through TransparentBlt
		/// with transparent color 0, so its pixels of value 0 are skipped; otherwise SRCCOPY copies
		/// every pixel.
		/// </summary>
		public override void PasteGraphicResource(GraphicResource res, int X, int Y)
		{
			if (Captured)
			{
				GraphicResourceDC _Resource = res as GraphicResourceDC;

				if (_Resource == null) return;

				if (res.Transparent)
					Win32.TransparentBlt(_back_hDC, X, Y, _Resource.Width, _Resource.Height, _Resource.hDC, 0, 0, _Resource.Width, _Resource.Height, 0);
				else
					Win32.BitBlt(_back_hDC, X, Y, _Resource.Width, _Resource.Height, _Resource.hDC, 0, 0, Win32.SRCCOPY);
			}
		}

		/// <summary>
		/// rect selects the source area inside the resource; it is copied 1:1 to (X, Y).
		/// </summary>
		public override void PasteGraphicResource(GraphicResource res, int X, int Y, Rectangle rect)
		{
			if (Captured)
			{
				GraphicResourceDC _Resource = res as GraphicResourceDC;

				if (_Resource == null) return;

				if (res.Transparent)
					Win32.TransparentBlt(_back_hDC, X, Y, rect.Width, rect.Height, _Resource.hDC, rect.Left, rect.Top, rect.Width, rect.Height, 0);
				else
					Win32.BitBlt(_back_hDC, X, Y, rect.Width, rect.Height, _Resource.hDC, rect.Left, rect.Top, Win32.SRCCOPY);
			}
		}

		/// <summary>
		/// Presents the back buffer only when there is a live owner and no capture is active, and
		/// returns true only when it drew. The source x is the offset and the source y equals the
		/// destination y: PrimaryRect (0, 0, 500, 300) with offset 120 copies buffer columns 120 to
		/// 619 to window columns 0 to 499.
		/// </summary>
		public override bool Drop(Rectangle PrimaryRect, int PrimaryOffset, Rectangle SecondaryRect, int SecondaryOffset)
		{
			if (LocalParameters.Owner == null)
				return false;

			if (!Captured)
			{
				if (LocalParameters.Owner.IsDisposed)
					return false;


				IntPtr hDC = Win32.GetDC(LocalParameters.Owner.Handle);

				// A nonempty SecondaryRect adds a second strip, taken from SecondaryOffset in the
				// same way.
				if (SecondaryRect != Rectangle.Empty)
				{
					Win32.BitBlt(hDC, PrimaryRect.X, PrimaryRect.Y, PrimaryRect.Width, PrimaryRect.Height, _back_hDC, PrimaryOffset, PrimaryRect.Y, Win32.SRCCOPY);
					Win32.BitBlt(hDC, SecondaryRect.X, SecondaryRect.Y, SecondaryRect.Width, SecondaryRect.Height, _back_hDC, SecondaryOffset, SecondaryRect.Y, Win32.SRCCOPY);
				}
				else
				{
					Win32.BitBlt(hDC, PrimaryRect.X, PrimaryRect.Y, PrimaryRect.Width, PrimaryRect.Height, _back_hDC, PrimaryOffset, PrimaryRect.Y, Win32.SRCCOPY);
				}

				// The overlay is drawn on the window DC after the copy, so the back buffer never
				// contains it.
				if (OverlayDrawEnabled)
					DrawOverlayElements(hDC, PrimaryRect.Width, PrimaryRect.Height);

				Win32.ReleaseDC(LocalParameters.Owner.Handle, hDC);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Draws grey one-pixel vertical lines from y 0 to 1000 in not-xor mode with a temporary
		/// pen. With OverlayObjectLeft 200 it draws columns 195 to 199 and 201 to 205 and leaves
		/// column 200 untouched.
		/// </summary>
		protected void DrawOverlayElements(IntPtr hDC, int Width, int Height)
		{
			int style = Win32.PS_SOLID;

			uint color = 0x00999999;


			IntPtr hCurrentPen = Win32.CreatePen(style, 1, color);
			IntPtr hOriginalPen = Win32.SelectObject(hDC, hCurrentPen);

			Win32.SetROP2(hDC, 10); // R2_NOTXORPEN

			for (int px = OverlayObjectLeft - 5; px <= OverlayObjectLeft + 5; px++)
			{
				if (px != OverlayObjectLeft)
				{
					Win32.MoveTo(hDC, px, 0);
					Win32.LineTo(hDC, px, 1000);
				}
			}

			if (hCurrentPen != IntPtr.Zero)
			{
				Win32.SelectObject(hDC, hOriginalPen);
				Win32.DeleteObject(hCurrentPen);
			}
		}

		/// <summary>
		/// Debug
		/// </summary>
		public override Bitmap GetBitmap(Rectangle SourceRect)
		{
			// The managed bitmap's HDC is held only for the BitBlt; ReleaseHdc must run before the
			// Graphics is disposed or the bitmap is used.
			Bitmap bitmap = new Bitmap(SourceRect.Width, SourceRect.Height);

			using (Graphics g = Graphics.FromImage(bitmap))
			{
				IntPtr hDC = g.GetHdc();
				int sx = SourceRect.Left + 10;
				int sy = SourceRect.Top;
				Win32.BitBlt(hDC, 0, 0, SourceRect.Width, SourceRect.Height, _back_hDC, sx, sy, Win32.SRCCOPY);
				g.ReleaseHdc();
			}

			return bitmap;
		}
	}
}
