using System.Drawing;
using System.Windows.Forms;

using Ralvidor.CommonData;

namespace Ralvidor.Render
{
	/// <summary>
	/// Renders the frames an export takes from an EEG window (DICOM, video): GDI+'s 32-bit ARGB
	/// back buffer at the frame size, handed out by GetBitmap and never shown. It runs on the
	/// frame platform, so the plot view lays its areas out at the frame size.
	/// </summary>
	class RendererHighBit : RendererGDIPlus
	{
		public RendererHighBit()
		{
			platformType = RendererType.GDI_FRAME;
		}

		/// <summary>
		/// The frame size, not the window's, sizes the back buffer.
		/// </summary>
		public override bool WorkingSizeValid(Control TargetControl)
		{
			return true;
		}

		/// <summary>
		/// Nothing is shown: the frame stays in the back buffer.
		/// </summary>
		public override bool Drop(Rectangle PrimaryRect, int PrimaryOffset, Rectangle SecondaryRect, int SecondaryOffset)
		{
			return false;
		}

		/// <summary>
		/// The frame from the back buffer's margin, as the frame renderer's copy takes it: the plot lies
		/// past the derivation panel drawn over the frame's left (BackAreaSafetyShift).
		/// </summary>
		public override Bitmap GetBitmap(Rectangle SourceRect)
		{
			Rectangle back = BackArea;
			BackArea.X = SourceRect.Left + 10;
			try { return base.GetBitmap(SourceRect); }
			finally { BackArea = back; }
		}
	}
}
