/*
 * Renders an output video file frame by frame from one primary frame source, overlaying frames
 * from any added secondary sources and an optional logo. The caller sets the logo with SetLogo,
 * then calls Init, which stores the source and opens an FFmpeg encoder, then AddSource for each
 * overlay, then Process. Process asks the encoder for the next timestamp, pulls the primary frame
 * at that time, draws the overlays and logo onto it and writes it. It repeats until the primary
 * source runs out or Cancel is called. Close releases the sources, encoder and logo; it runs at
 * the end of Process and after a failed Init.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using MediaLibraryContracts;
using FFmpegWrapper;
using NLog;
using System.Diagnostics;
using System.ComponentModel.Composition;

namespace MediaLibrary
{
    [VideoMakerExport(".mp4")]
    public class VideoMaker : IVideoMaker, IMediaFactoryItem
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private string
            outputFileName;
        private VideoContext 
            outputFormat;

        private IVideoFrameSource
            primarySource;
        private List<IVideoFrameSource>
            secondarySources;
        private FFmpegVideoEncoder encoder;
        private Bitmap logoBmp;
        private Rectangle logoRect;

        private bool inProgress, closing;
        /// <summary>
        /// Volatile because Cancel may set it from another thread while Process polls it once per
        /// frame.
        /// </summary>
        private volatile bool cancelling;

        public VideoMaker() {}

        public string OutputFileName
        {
            get { return outputFileName; }
        }

        public VideoContext OutputFormat
        {
            get { return outputFormat; }
        }

        /// <summary>
        /// A null logo leaves any earlier logo in place. The caller's bitmap is copied, and the
        /// copy is disposed after scaling, so the caller keeps its own bitmap.
        /// </summary>
        public void SetLogo(Bitmap logo, Rectangle rect)
        {
            if (logo != null)
            {
                var logoCopy = new Bitmap(logo);
                logoRect = rect;
                // Scales to the rectangle size here; Init fits the logo to the same rectangle.
                logoBmp = BitmapScale(logoCopy, rect.Width, rect.Height);
                logoCopy.Dispose();
            }
        }

        /// <summary>
        /// Init parameters
        /// </summary>
        public void Init(IVideoFrameSource frameSource, string fileName, VideoContext fmt)
        {
            logger.Trace("Init(...)");
            try
            {
                primarySource = frameSource;
                outputFileName = fileName;
                outputFormat = fmt; 
                if (logoBmp != null)
                {
                    // The logo box is the draw rectangle given to SetLogo.
                    var width = logoRect.Width;
                    var height = logoRect.Height;
                    // Scaling yields a new bitmap, so the previous one is disposed after use.
                    var oldLogo = logoBmp;
                    logoBmp = BitmapScale(oldLogo, width, height);
                    oldLogo.Dispose();
                }
                // Init must run before AddSource and Process, since it creates the overlay list
                // and the encoder they use.
                secondarySources = new List<IVideoFrameSource>();

                encoder = new FFmpegVideoEncoder();
                encoder.Init(outputFileName, outputFormat);
                encoder.Open();
            }
            catch(Exception e)
            {
                logger.Error(e);
                // On failure, whatever was already opened is released and the exception is
                // rethrown to the caller.
                Close();
                throw;
            }
        }


        public void AddSource(IVideoFrameSource frameSource)
        {
            logger.Trace("AddSource(...)");
            if (frameSource == null)
                throw new ArgumentNullException("frameSource");
            // Sources are drawn in the order added, so later ones cover earlier ones.
            secondarySources.Add(frameSource);
        }


        public event Action<int> ProgressChanged;
        private void OnProgressChanged(int progress)
        {
            if (null!= ProgressChanged)
                ProgressChanged(progress);
        }

        /// <summary>
        /// Process frame by frame write file
        /// </summary>
        public void Process()
        {
            logger.Trace("Process()");
            inProgress = true;
            var stopwatch = Stopwatch.StartNew();
            int frameCount = 0;
            try
            {
                // Timestamps come from the encoder, not from the sources; each pass reads
                // encoder.NextTime again after writing.
                double time = encoder.NextTime;
                int prevProgress = -1;
                double totalTime = primarySource.TotalTime;
                do
                {
                    VideoFrame frame = null;
                    try
                    {
                        bool ret = primarySource.GetVideoFrame(time, ref frame);
                        if (totalTime > 0)
                        {
                            // Progress is the percent of the primary source's total time, so time
                            // 30 of 120 gives 25. It is reported only when it changes, and it is
                            // skipped when the total time is not positive.
                            var progress = (int) (time*100/totalTime);
                            if (progress != prevProgress)
                            {
                                prevProgress = progress;
                                if (prevProgress > 100)
                                    prevProgress = 100;
                                OnProgressChanged(prevProgress);
                            }
                        }
                        // A false return from the primary source ends the run; a true return with
                        // a null frame writes nothing for that time.
                        if (!ret)
                        {
                            logger.Debug("Video maker stop process...");
                            break;
                        }
                        if (frame != null)
                        {
                            var image = frame.bitmap;
                            using (var dc = Graphics.FromImage(image))
                            {
                                for (var i = 0; i < secondarySources.Count; i++)
                                {
                                    var frameSource2 = secondarySources[i];
                                    VideoFrame frame2 = null;
                                    try
                                    {
                                        // Each overlay is fetched at the primary frame's own
                                        // timestamp and drawn into its source's Rect. A failed or
                                        // empty fetch leaves that area unchanged.
                                        if (frameSource2.GetVideoFrame(frame.timestamp, ref frame2) &&
                                            frame2 != null)
                                        {
                                            var image2 = frame2.bitmap;
                                            if (image2 != null)
                                                dc.DrawImage(image2, frameSource2.Rect);
                                        }
                                    }
                                    finally
                                    {
                                        // Overlay frames are disposed right after drawing, inside
                                        // finally, so a throwing draw does not leak them.
                                        if (frame2 != null)
                                            frame2.Dispose();
                                    }
                                }

                                // The logo is drawn after all overlays, so it stays on top.
                                if (logoBmp != null )
                                {
                                    dc.DrawImage(logoBmp, logoRect);
                                }
                            }

                            // The composed primary bitmap is written at the requested time and
                            // then disposed in the outer finally.
                            encoder.WriteBitmap(image, time);
                            frameCount++;
                        }
                    }
                    finally
                    {
                        if (frame != null)
                            frame.Dispose();
                    }
                    time = encoder.NextTime;
                } while (!cancelling);
                logger.Debug("Cancelling...");

                stopwatch.Stop();
                logger.Info("Time elapsed: " + stopwatch.Elapsed.ToString());
            }
            finally
            {
                // Close runs however the loop ends, whether by cancel, end of input or an
                // exception. Another run needs Init again, and SetLogo again for a logo.
                Close();
            }
        }

         /// <summary>
         /// Fits srcBmp inside a Width by Height canvas, keeping its aspect ratio and centering it;
         /// the unused area stays transparent. The smaller scale factor wins: 200x100 into 100x100
         /// gives factors 0.5 and 1, so pct is 0.5 and the image is drawn 100x50 at y 25.
         /// </summary>
         private Bitmap BitmapScale(Bitmap srcBmp, int Width, int Height)
    {
        // get original iamge definition
        int srcBmpWidth = srcBmp.Width;
        int srcBmpHeight = srcBmp.Height;         

        int startX = 0;   //original image start x-position
        int startY = 0;   //original image start y-position
        int newX = 0;    // new image start x-position
        int newY = 0;   // new image start Y-position

        float pct = 0;   //scale factor
        float wPct = 0;  //width scale factor
        float hPct = 0;  //height scale factor

        // get new Width scale factor
        wPct = ((float)Width / srcBmpWidth);

        // get new hright scale factor
        hPct = ((float)Height / srcBmpHeight);

        // calculate position to draw if Width scale factor grater than height scale factor
        if (hPct < wPct)
        {
            pct = hPct; //use height scale factor
            // Convert.ToInt16 rounds the centering offset to the nearest value, with halves going
            // to the even one.
            newX = Convert.ToInt16((Width - (srcBmpWidth * pct)) / 2);
        }
        else
        {
            // calculate position to draw if Height scale factor grater than Width scale factor
            pct = wPct;  //use Width scale factor
            newY = Convert.ToInt16((Height - (srcBmpHeight * pct)) / 2);
        }

        // Casting truncates, so the drawn size can fall a pixel short of the canvas edge.
        int destWidth = (int)(srcBmpWidth * pct);
        int destHeight = (int)(srcBmpHeight * pct);

        // create an instance of class Bitmap with the new size
        Bitmap bmp = new Bitmap(Width, Height);

        // Define the quality of new image 
        bmp.SetResolution(srcBmp.HorizontalResolution, srcBmp.VerticalResolution);
        // create the object to draw the new effect
        Graphics g = Graphics.FromImage(bmp);
        try
        {
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            // draw a new image
            g.DrawImage(srcBmp, new Rectangle(newX, newY, destWidth, destHeight), new Rectangle(startX, startY, srcBmpWidth, srcBmpHeight), GraphicsUnit.Pixel); ;
        }
        finally
        {
            // dispose the Graphics object
            g.Dispose();
        }

        //return the result
        return bmp;
    }

        /// <summary>
        /// Stop process
        /// </summary>
        public void Cancel()
        {
            logger.Trace("Cancel()");
            // Only raises the flag; Process stops at its next check and then closes everything.
            cancelling = true;
        }

        /// <summary>
        /// Release all resources
        /// </summary>
        public void Close()
        {
            logger.Trace("Close()");
            if (primarySource != null)
            {
                primarySource.Close();
                primarySource = null;
            }
            if (secondarySources != null)
            {
                // Overlay sources are closed here even though the caller supplied them, so once
                // added they belong to this maker.
                for (var i = 0; i < secondarySources.Count; i++)
                {
                    secondarySources[i].Close();
                }
            }
            if (encoder != null)
            {
                encoder.Close();
                encoder = null;
            }

            // Disposing the logo here means a reused maker needs a new SetLogo call.
            if (logoBmp != null)
            {
                logoBmp.Dispose();
                logoBmp = null;
            }
        }
    }
}
