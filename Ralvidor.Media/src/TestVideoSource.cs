/*
 * Turns one still picture into a stream of timestamped video frames. The constructor copies the
 * caller's bitmap into a 24-bit buffer and describes it in Context. Start runs a background task
 * that repeatedly clones that buffer, draws the current time on the clone, raises FrameReceived
 * with a frame pointing at the clone's locked pixels, then waits up to a second. Stop sets the
 * quit flag and signals syncEvent so the loop ends early. The generation counter retires the loop
 * of an earlier Start when Start is called again.
 */
using MediaLibraryContracts;
using System;
using System.Threading.Tasks;
using System.Threading;

namespace Ralvidor.Media
{
    public class TestVideoSource : IMediaSourceEx<VideoContext>
    {
        public event EventHandler<MediaFrameEventArgs> FrameReceived;

        public VideoContext Context { get; private set; }

        private volatile bool quit;

        /// <summary>
        /// Each Start increments this and captures the new value, so a loop from an older Start
        /// exits once its next wait ends.
        /// </summary>
        private volatile int generation;

        /// <summary>
        /// A Set with no loop waiting stays signaled until the next wait consumes it.
        /// </summary>
        private AutoResetEvent syncEvent = new AutoResetEvent(false);

        System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(1920, 1080, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
        public TestVideoSource(System.Drawing.Bitmap b)
        {
            bmp.Dispose();
            // Redrawing converts any source pixel format to 24bpp and keeps the caller's bitmap
            // out of later drawing.
            bmp = new System.Drawing.Bitmap(b.Width, b.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
            {
                g.DrawImage(b, 0, 0, b.Width, b.Height);
            }

            Context = new VideoContext();
            Context.Width = bmp.Width;
            Context.Height = bmp.Height;
            // BGR24 matches the copy's Format24bppRgb, whatever the caller's bitmap format.
            Context.Format = PixelFmt.BGR24;
        }

        public void Start()
        {
            // Font size is one twentieth of the width in integer division, so 1920 pixels gives
            // 96.
            System.Drawing.Font font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSerif,
                bmp.Width / 20, System.Drawing.FontStyle.Bold);

            System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.Red);

            quit = false;
            int gen = ++generation;
            Task task = new Task(() =>
            {
                try
                {
                while (!quit && gen == generation)
                {
                    // Drawing on a clone keeps the timestamps from piling up on the stored image.
                    System.Drawing.Bitmap bmp2 = bmp.Clone(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), bmp.PixelFormat);
                    try
                    {
                        using (System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(bmp2))
                        {
                            string date = System.DateTime.Now.ToString("HH:mm:ss.fff");
                            System.Drawing.SizeF size = gr.MeasureString(date, font);

                            // Centers the text: width 1920 and text 400 wide gives 960 - 200 =
                            // 760.
                            float xx = bmp.Width / 2 - size.Width / 2;
                            float yy = bmp.Height - size.Height - 10;

                            gr.DrawString(date, font, brush, xx, yy);
                        }

                        MediaLibraryContracts.MediaFrame frame = new MediaFrame();
                        System.Drawing.Imaging.BitmapData bmpData = bmp2.LockBits(new System.Drawing.Rectangle(0, 0, bmp2.Width, bmp2.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, bmp2.PixelFormat);

                        frame.width = bmpData.Width;
                        frame.height = bmpData.Height;
                        // This pointer is valid only until UnlockBits below, so handlers must copy
                        // the pixels during the call.
                        frame.data = new IntPtr[] { bmpData.Scan0 };
                        frame.linesize = new int[] { bmpData.Stride };

                        OnFrameReceived(frame);

                        bmp2.UnlockBits(bmpData);
                    }
                    finally
                    {
                        if (bmp2 != null)
                        {
                            bmp2.Dispose();
                        }
                    }

                    syncEvent.WaitOne(1000);
                    if (quit || gen != generation)
                        break;
                }
                }
                finally
                {
                    // These belong to this task's loop and are freed when it ends, even after an
                    // exception.
                    font.Dispose();
                    brush.Dispose();
                }
            });

            task.Start();
        }

        public void Stop()
        {
            quit = true;

            syncEvent.Set();
        }
        
        private void OnFrameReceived(MediaFrame frame)
        {
            // Reading the event once guards against an unsubscribe between the null check and the
            // call.
            EventHandler<MediaFrameEventArgs> handler = FrameReceived;
            if (handler != null)
            {
                handler(this, new MediaFrameEventArgs(frame));
            }
        }
    }
}
