/*
 * Supplies a still picture as a video frame source. Init renders the image once into a bitmap the
 * size of the target rectangle, scaled evenly and centred, and each GetVideoFrame returns a copy
 * of that bitmap at the requested timestamp. Before Init, or after Close disposes the bitmap, no
 * frame is given.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using MediaLibraryContracts;

namespace Ralvidor.EEG9.Media
{
	/// <summary>
	/// A still picture laid over every frame in its rectangle, scaled to fit it.
	/// </summary>
	public class LogoSource : IVideoFrameSource
	{
		private readonly Image logo;
		private Bitmap scaled;

		public LogoSource(Image Logo)
		{
			logo = Logo;
		}

		public Rectangle Rect { get; private set; }

		/// <summary>Always there.</summary>
		public double TotalTime
		{
			get { return double.MaxValue; }
		}

		/// <summary>Scales the picture into rect, keeping its proportions, centred.</summary>
		public void Init(bool isPrimary, Rectangle rect, PixelFormat fmt)
		{
			Rect = rect;
			scaled = new Bitmap(rect.Width, rect.Height, fmt);
			// The smaller ratio keeps the whole picture inside; e.g. a 400x100 logo in 200x100
			// gives k=0.5, so it is drawn 200x50 at (0,25).
			float k = System.Math.Min((float)rect.Width / logo.Width, (float)rect.Height / logo.Height);
			int w = (int)(logo.Width * k), h = (int)(logo.Height * k);
			using (Graphics g = Graphics.FromImage(scaled))
				g.DrawImage(logo, (rect.Width - w) / 2, (rect.Height - h) / 2, w, h);
		}

		public void AddSegments(List<FileSegment> segments)
		{
		}

		public bool GetVideoFrame(double timestamp, ref VideoFrame videoFrame)
		{
			if (scaled == null)
				return false;
			// A fresh copy each time, so the caller may dispose its frame without touching the
			// cached bitmap.
			videoFrame = new VideoFrame(new Bitmap(scaled), timestamp);
			return true;
		}

		public object ExecuteCommand(string cmd, object obj)
		{
			return null;
		}

		public void Close()
		{
			if (scaled != null)
			{
				scaled.Dispose();
				scaled = null;
			}
		}
	}
}
