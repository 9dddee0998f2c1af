using System;
using System.Drawing;

namespace MediaLibraryContracts
{
    /// <summary>
    /// A frame as a bitmap with its time in seconds and its stream timestamp.
    /// </summary>
    public class VideoFrame : IDisposable
    {
        public VideoFrame()
        {
        }

        public VideoFrame(Bitmap bitmap, double time)
        {
            Bitmap = bitmap;
            Time = time;
        }

        public Bitmap Bitmap { get; set; }
        public double Time { get; set; }
        public long Timestamp { get; set; }

        public void Dispose()
        {
            if (Bitmap != null)
            {
                Bitmap.Dispose();
                Bitmap = null;
            }
        }
    }
}
