/*
 * GDI renderer that draws straight onto an external Graphics supplied as GraphicsOverride, such as
 * a printer page, instead of onto a memory back buffer. CaptureGraphicContext borrows that
 * Graphics's HDC as _back_hDC and clips it to BackArea, so the inherited drawing calls land on it.
 * ReleaseGraphicContext gives the HDC back. Scale comes from the device's resolution rather than
 * from the monitor.
 */
using System;
using System.Drawing;
using Ralvidor.Win32API;

namespace Ralvidor.Render
{
	public class RendererPrint : RendererDC
	{
		public RendererPrint() : base()
		{
			platformType = CommonData.RendererType.Print;
		}

		protected override void CreateDevice()
		{
			base.CreateDevice();

			BackBufferWidth = LocalParameters.BackBufferSize.Width;
			BackBufferHeight = LocalParameters.BackBufferSize.Height;

			LocalParameters.LineAntialiasing = false;
			LocalParameters.FrameSynchronization = false;
			LocalParameters.AdvancedAlphaBlending = false;

		}

		protected override void DestroyDevice()
		{
			base.DestroyDevice();
		}

		/// <summary>
		/// Uses the configured resolution as the DPI; only the X value feeds ScaleFactor.
		/// </summary>
		public override void UpdateDPI(RendererParameters _Parameters)
		{
			_Parameters.MonitorCorrectedDpiX = _Parameters.ResolutionX;
			_Parameters.MonitorCorrectedDpiY = _Parameters.ResolutionY;

			double DpiX = (double)_Parameters.MonitorCorrectedDpiX;
			double DpiY = (double)_Parameters.MonitorCorrectedDpiY;

			// 96 DPI is scale 1; a 600 DPI printer gives 6.25. A zero or negative resolution
			// falls back to scale 1.
			_Parameters.ScaleFactor = (float)(DpiX / 96.0f);

			if (_Parameters.ScaleFactor <= 0)
				_Parameters.ScaleFactor = 1.0f;

		}

		public override bool WorkingSizeValid(System.Windows.Forms.Control TargetControl)
		{
			return true;
		}



		/// <summary>
		/// Returns an empty resource with no bitmap or DC.
		/// </summary>
		public override GraphicResource CreateGraphicResource()
		{
			GraphicResourceDC _Resource = new GraphicResourceDC();
			return _Resource;
		}


		/// <summary>
		/// Only records the drawing area; there is no memory bitmap, because drawing goes to the
		/// borrowed DC.
		/// </summary>
		public override void CreateBackBuffer()
		{
			try
			{
				BackBufferArea = new Rectangle(0, 0, BackBufferWidth, BackBufferHeight);
			}
			catch
			{
				DestroyDevice();
			}

		}

		/// <summary>
		/// Device context lock
		/// </summary>
		public override void CaptureGraphicContext(int Index)
		{
			if (!Captured)
			{
				// While the HDC is held, the Graphics must not be used for GDI+ calls until
				// ReleaseHdc runs in ReleaseGraphicContext.
				_back_hDC = GraphicsOverride.GetHdc();
		
				Win32.SelectClipRgn(_back_hDC, IntPtr.Zero);
				Win32.IntersectClipRect(_back_hDC, BackArea.Left, BackArea.Top, BackArea.Right, BackArea.Bottom);
				Captured = true;
			}
		}
		/// <summary>
		/// Device context unlock
		/// </summary>
		public override void ReleaseGraphicContext(int Index)
		{
			if (Captured)
			{
				Win32.SelectClipRgn(_back_hDC, IntPtr.Zero);
				GraphicsOverride.ReleaseHdc(_back_hDC);
				Captured = false;
			}
		}
	}
}
