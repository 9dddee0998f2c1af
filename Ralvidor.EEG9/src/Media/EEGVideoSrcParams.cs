using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Ralvidor.Essentials;

namespace Ralvidor.EEG9.Media
{
	/// <summary>
	/// What the EEG frames of an export are taken from: the EEG window, the intervals shown one
	/// after another, and the frame (its size, pixel format, header, footer, time line).
	/// </summary>
	internal class EEGVideoSrcParams
	{
		public EEGWindow FrameWindow { get; set; }
		public List<TickInterval> Intervals { get; set; }
		public bool IsPrimary { get; set; }
		public Rectangle Rect { get; set; }
		public PixelFormat PixFmt { get; set; }
		public bool DrawTimeInfo { get; set; }
		public VideoHeaderFooter Header { get; set; }
		public VideoHeaderFooter Footer { get; set; }
	}
}
