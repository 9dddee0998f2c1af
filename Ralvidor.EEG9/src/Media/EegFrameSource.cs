using System;
using System.Drawing;
using System.Linq;
using MediaLibraryContracts;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9.Media
{
	/// <summary>
	/// Frames of the EEG window for an export: a time in seconds runs through the intervals one
	/// after another; the window's picture starting at that tick fills FrameRect, between the
	/// header and the footer.
	/// </summary>
	internal class EegFrameSource
	{
		protected EEGVideoSrcParams Params;
		private Session session;
		private Font font;
		private int headerHeight, footerHeight;

		/// <summary>Where the EEG picture lies in the frame (the frame less its header and footer).</summary>
		public Rectangle FrameRect { get; private set; }

		/// <summary>The length of all intervals, in seconds.</summary>
		public double TotalTime { get; private set; }

		public void Setup(EEGVideoSrcParams Params)
		{
			this.Params = Params;
			session = Params.FrameWindow.GetBoundSession();
			font = new Font(FontFamily.GenericSansSerif, Math.Max(8, Params.Rect.Height / 40), GraphicsUnit.Pixel);
			int line = font.Height + font.Height / 2;
			headerHeight = Params.Header != null ? line : 0;
			footerHeight = Params.Footer != null ? line : 0;
			Rectangle r = Params.Rect;
			FrameRect = new Rectangle(r.X, r.Y + headerHeight, r.Width, r.Height - headerHeight - footerHeight);
			TotalTime = session.Parameters.TicksToSeconds(Params.Intervals.Sum(i => i.Stop - i.Start));
		}

		/// <summary>The frame at the record's Seconds (as the DICOM export asks for its interval's start).</summary>
		public bool GetVideoFrame(double Seconds, out VideoFrame Frame)
		{
			Frame = new VideoFrame(Compose(session.Parameters.SecondsToTicks(Seconds), Seconds), Seconds);
			return true;
		}

		/// <summary>
		/// The frame at Seconds from the start of the first interval, its time the record's there (as the
		/// video tracks' segments are timed); false past the last one.
		/// </summary>
		protected bool GetIntervalFrame(double Seconds, out VideoFrame Frame)
		{
			Frame = null;
			long tick = session.Parameters.SecondsToTicks(Seconds);
			foreach (TickInterval interval in Params.Intervals)
			{
				long length = interval.Stop - interval.Start;
				if (tick < length)
				{
					Frame = new VideoFrame(Compose(interval.Start + tick, Seconds), session.Parameters.TicksToSeconds(interval.Start + tick));
					return true;
				}
				tick -= length;
			}
			return false;
		}

		private Bitmap Compose(long Tick, double Seconds)
		{
			Rectangle r = Params.Rect;
			Bitmap frame = new Bitmap(r.Width, r.Height, Params.PixFmt);
			using (Graphics g = Graphics.FromImage(frame))
			{
				g.Clear(Color.White);
				// The video maker asks on its own thread; the window renders on its own (the host's X
				// display takes calls from that thread only).
				Bitmap eeg = Params.FrameWindow.InvokeRequired ? (Bitmap)Params.FrameWindow.Invoke(new Func<Bitmap>(() => Params.FrameWindow.GetFrame(Tick)))
					: Params.FrameWindow.GetFrame(Tick);
				if (eeg != null)
					g.DrawImage(eeg, new Rectangle(0, headerHeight, FrameRect.Width, FrameRect.Height));
				if (Params.Header != null)
					DrawLine(g, Params.Header.Text, new Rectangle(0, 0, r.Width, headerHeight));
				if (Params.Footer != null)
					DrawLine(g, Params.Footer.Text, new Rectangle(0, r.Height - footerHeight, r.Width, footerHeight));
				if (Params.DrawTimeInfo)
					g.DrawString(TimeSpan.FromSeconds(Seconds).ToString(@"hh\:mm\:ss\.fff"), font, Brushes.Red, 4, headerHeight + 4);
			}
			return frame;
		}

		private void DrawLine(Graphics g, string Text, Rectangle Area)
		{
			using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
				g.DrawString(Text, font, Brushes.Black, Area, format);
		}
	}
}
