/*
 * Draws video frames into a window with GDI+ from its own render thread. UpdateData, called by the
 * producer, hands a frame to Buffer and raises UpdateSurface. The render loop calls Draw on a
 * fixed interval; Draw copies Buffer into the bitmap only while that flag is set, then paints the
 * bitmap and a performance report over the control. The flag acts as a single-slot handoff, so
 * frames that arrive before the previous one is copied are dropped.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using DirectShowLib;
using MediaLibraryContracts;
using NLog;
using MediaLibrary.Common;


namespace MediaLibrary.Renderers
{
    class GDIPlusRenderer : RendererBase
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private Bitmap currentBitmap;
        private Control control;
        private volatile bool Exited;
        private Thread thread;
        /// <summary>
        /// Volatile and written from two threads: UpdateData raises it, the render thread
        /// clears it after copying.
        /// </summary>
        private volatile bool UpdateSurface;
        private bool UpsideDown;
        private PixelFormat pixFmt = PixelFormat.Format32bppPArgb;
        private Stopwatch sw = new Stopwatch();
        public Font perfFont { get; private set; }
        public Brush perfBrush { get; private set; }


        public GDIPlusRenderer(IntPtr Handle, VideoContext Info, IMediaEventHandler MediaHandler) 
            : base(Handle, Info, MediaHandler)
        {
            pixFmt = PixelFormat.Format32bppPArgb;
            currentBitmap = new Bitmap(Width, Height, pixFmt);            
            ControlRectangle = new Rectangle(0, 0, Width, Height);
            perfFont = new Font(FontFamily.GenericSansSerif, 12);
            perfBrush = new SolidBrush(Color.Red);
            control = Control.FromHandle(Handle);
            // The thread starts last, after the bitmap, rectangle, font and brush exist, because
            // RenderLoop calls Draw at once.
            thread = new Thread(RenderLoop);
            thread.Name = "Renderer";
            thread.Start();
        }

        private void RenderLoop()
        {
            do
            {
                sw.Restart();
                Draw();
                var elapsed = sw.ElapsedMilliseconds;
                // Sleeps for the rest of the RenderTimeout period: with 40 and a 15 ms draw it
                // sleeps 25. If the draw overran, it sleeps a full period.
                Thread.Sleep(RenderTimeout > elapsed ? (int) (RenderTimeout - elapsed) : RenderTimeout);
            } while (!Exited);
        }

        public override void UpdateData(IntPtr Ptr, int Linesize)
        {
            // While a frame is still waiting to be copied, the new one is discarded rather than
            // overwriting Buffer mid-copy.
            if (!UpdateSurface)
            {
                Buffer.AddData(Ptr, Linesize);
                UpdateSurface = true;
                perfCounter.UpdateSignalStats();
            }
            else
                logger.Debug("Drop renderer data...");
        }

        public override void Draw(bool update = false)
        {
            // Guards against re-entry; the finally block clears the flag even if drawing throws.
            if (ReDrawing)
                return;
            try
            {
                ReDrawing = true;
                var graphics = Graphics.FromHwnd(ControlHandle);
                if (UpdateSurface)
                {
                    // The target rectangle follows the control's client area, but only when a new
                    // frame arrives.
                    ControlRectangle = control.ClientRectangle;
                    BitmapData data = currentBitmap.LockBits(new Rectangle(0, 0, currentBitmap.Width, currentBitmap.Height),
                        ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
                    int currentPtr = 0;
                    int dstPtr = 0;
                    // Copies the shorter of the two row widths so neither row is overrun; for
                    // example, strides of 2600 and 2560 copy 2560 bytes per row.
                    int rowBytes = Math.Min(Buffer.Stride, data.Stride);
                    // Copies row by row, stepping the source by the buffer stride (which AddData may
                    // set to the source's line size) and the destination by the bitmap stride.
                    for (int ptr = 0; ptr < Buffer.Height; ptr++)
                    {
                        Common.NativeMethods.CopyMemory(data.Scan0 + dstPtr, Buffer.Data + currentPtr, rowBytes);
                        currentPtr += Buffer.Stride;
                        dstPtr += data.Stride;
                    }
                    currentBitmap.UnlockBits(data);
                    if (UpsideDown)
                        currentBitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
                    // Clearing the flag last lets UpdateData accept the next frame only after this
                    // one is fully copied.
                    UpdateSurface = false;
                }
                // Without new data the last bitmap is painted again, so the window keeps its
                // image.
                graphics.DrawImage(currentBitmap, ControlRectangle);
                string stringPerf = perfCounter.GetReport();
                graphics.DrawString(stringPerf, perfFont, perfBrush, 0, 0);
                graphics.Dispose();
                perfCounter.UpdatePresentStats();
            }
            finally
            {
                ReDrawing = false;
            }
        }

        public override void Dispose()
        {
            if (thread != null)
            {
                // Stopping and joining the thread first ensures Draw no longer uses the bitmap,
                // font and brush disposed below; Join may wait up to one sleep period.
                Exited = true;
                thread.Join();
            }
            if (currentBitmap != null)
            {
                currentBitmap.Dispose();
                currentBitmap = null;
            }
            if (perfFont != null)
            {
                perfFont.Dispose();
            }
            if (perfBrush != null)
            {
                perfBrush.Dispose();
            }
            base.Dispose();
        }
    }
}
