/*
 * Plain field holder for one picture's buffer, size and timing.
 */
using System;

namespace FFmpegWrapper
{
	public class VideoPicture
	{
		public IntPtr bmp;
		public int linesize;
		public int width;
		public int height;
		public int allocated;
		public double pts;
		public int delay;
	}
}
