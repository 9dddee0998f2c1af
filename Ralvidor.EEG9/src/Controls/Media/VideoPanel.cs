/*
 * Provides a window surface that lets mouse hit tests pass through, with an optional mode in which
 * the control paints no background of its own. SetCustomStyle switches the styles and sets
 * customStyle, which OnPaintBackground checks on every paint. Clear fills the surface dark grey at
 * once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ralvidor.EEG9.Controls.Media
{
	public class VideoPanel : Control
	{
		private const int WM_NCHITTEST = 0x84;

		private bool customStyle;
		private System.ComponentModel.IContainer components = null;
		#region Constructor
		public VideoPanel()
			: base()
		{
			InitializeComponent();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Stops the default background erase, so content already drawn into the window is not
		/// wiped on repaint.
		/// </summary>
		public void SetCustomStyle()
		{
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.ResizeRedraw, false);
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			customStyle = true;
		}

		public void Clear()
		{
			// Reading Handle creates the window if needed; the fill is not retained across
			// repaints.
			using (Graphics g = Graphics.FromHwnd(this.Handle))
			{
				using (SolidBrush brush = new SolidBrush(Color.FromArgb(255, 64, 64, 64)))
				{
					g.FillRectangle(brush, new Rectangle(0, 0, Width ,Height));
				}
			}
		}
		#endregion

		#region Overrides
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (customStyle)
				{return;}
			base.OnPaintBackground(e);
		}
		protected override void WndProc(ref Message m)
		{
			// -1 is HTTRANSPARENT, so Windows sends the mouse message to the window underneath in
			// the same thread.
			if (m.Msg == WM_NCHITTEST)
			{
				// Transparent for mouse hit testing
				m.Result = new IntPtr(-1);
			}
			else
			{
				base.WndProc(ref m);
			}
		}
		#endregion

		#region Life_Cycle
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.BackColor = SystemColors.Desktop;
			this.Name = "VideoPanel";
			this.Size = new System.Drawing.Size(443, 384);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
