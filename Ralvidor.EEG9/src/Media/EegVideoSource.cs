using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using MediaLibraryContracts;

namespace Ralvidor.EEG9.Media
{
	/// <summary>
	/// The EEG frames as the primary source of the video maker: each frame is the whole picture
	/// (Rect), its time the frame's.
	/// </summary>
	internal class EegVideoSource : EegFrameSource, IVideoFrameSource
	{
		public Rectangle Rect
		{
			get { return Params.Rect; }
		}

		/// <summary>The size and format come with Setup.</summary>
		public void Init(bool isPrimary, Rectangle rect, PixelFormat fmt)
		{
		}

		/// <summary>The EEG has no file segments.</summary>
		public void AddSegments(List<FileSegment> segments)
		{
		}

		public bool GetVideoFrame(double timestamp, ref VideoFrame videoFrame)
		{
			VideoFrame frame;
			if (!GetIntervalFrame(timestamp, out frame))
				return false;
			videoFrame = frame;
			return true;
		}

		public object ExecuteCommand(string cmd, object obj)
		{
			return null;
		}

		public void Close()
		{
		}
	}
}
