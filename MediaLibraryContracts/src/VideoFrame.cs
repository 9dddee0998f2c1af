using System;
using System.Drawing;

namespace MediaLibraryContracts
{
    /// <summary>
    /// A frame as a bitmap with its time in seconds; Dispose frees the bitmap.
    /// </summary>
    public class VideoFrame : IDisposable
    {
        public Bitmap bitmap;
        public double timestamp;

        public VideoFrame(Bitmap bitmap, double timestamp)
        {
            this.bitmap = bitmap;
            this.timestamp = timestamp;
        }

        public void Dispose()
        {
            if (bitmap != null)
            {
                bitmap.Dispose();
                bitmap = null;
            }
        }
    }
}
