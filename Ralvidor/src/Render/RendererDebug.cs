/*
 * Variant of the GDI renderer tagged as Debug. Its Drop first copies a 600-pixel-wide strip from
 * the origin of the back buffer to window position (300, 0), then copies the regular strips
 * exactly as its base does. The parameterless Drop reports success without drawing.
 */
using Ralvidor.Win32API;
using System;
using Ralvidor.CommonData;


namespace Ralvidor.Render
{
	class RendererDebug : RendererDC
	{
		public RendererDebug()
		{
			platformType = RendererType.Debug;
		}



		public override bool Drop(System.Drawing.Rectangle PrimaryRect, int PrimaryOffset, System.Drawing.Rectangle SecondaryRect, int SecondaryOffset)
		{
			if (LocalParameters.Owner == null)
				return false;

			if (!Captured)
			{
				if (LocalParameters.Owner.IsDisposed)
					return false;

				IntPtr hDC = Win32.GetDC(LocalParameters.Owner.Handle);

				int X = 300;
				int Y = 0;

				// This strip ignores both offsets and shows the raw start of the buffer; the
				// strips copied after it can draw over it.
				Win32.BitBlt(hDC, X, Y, 600, PrimaryRect.Height, _back_hDC, 0, 0, Win32.SRCCOPY);

				if (SecondaryRect != System.Drawing.Rectangle.Empty)
				{
					Win32.BitBlt(hDC, PrimaryRect.X, PrimaryRect.Y, PrimaryRect.Width, PrimaryRect.Height, _back_hDC, PrimaryOffset, PrimaryRect.Y, Win32.SRCCOPY);
					Win32.BitBlt(hDC, SecondaryRect.X, SecondaryRect.Y, SecondaryRect.Width, SecondaryRect.Height, _back_hDC, SecondaryOffset, SecondaryRect.Y, Win32.SRCCOPY);
				}
				else
				{
					Win32.BitBlt(hDC, PrimaryRect.X, PrimaryRect.Y, PrimaryRect.Width, PrimaryRect.Height, _back_hDC, PrimaryOffset, PrimaryRect.Y, Win32.SRCCOPY);
				}

				Win32.ReleaseDC(LocalParameters.Owner.Handle, hDC);
				return true;
			}

			return false;
		}

		public override bool Drop()
		{
			return true;
		}



	}
}
