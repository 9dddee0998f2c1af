/*
 * Connects a video media source to an on-screen renderer. Setup, called directly or by the
 * constructor, tears down any earlier wiring, copies the source's VideoContext and builds a SlimDX
 * or GDI+ renderer for the window handle. Start subscribes to FrameReceived, so each frame's first
 * plane and stride are passed to the renderer. Execute maps string commands onto renderer
 * settings. Stop, Close and Dispose all release resources through CleanUp, and events arriving
 * through IMediaEventHandler are re-raised as StatusChanged.
 */
using MediaLibraryContracts;
using System;
using System.Drawing;
using System.Linq;

namespace MediaLibrary
{
    using Renderers;

    public class VideoSink : IVideoSink, IMediaSink<VideoContext>, IMediaEventHandler, IMediaFactoryItem
    {
        RendererBase Renderer;
        public VideoContext Context { get; protected set; }

        IMediaSourceEx<VideoContext> MediaSource;

        public event Action<MediaEventCode, object[]> StatusChanged;


        /// <summary>
        /// Leaves the source and renderer unset. Setup must run before Start, which dereferences
        /// MediaSource.
        /// </summary>
        public VideoSink()
        {
        }

        public VideoSink(IMediaSourceEx<VideoContext> MediaSource, IntPtr Handle, RenderMode RenderMode = RenderMode.SlimDX)
        {
            Setup(MediaSource, Handle, RenderMode);
        }

        public void Setup(IMediaSourceEx<VideoContext> Source, IntPtr Handle, RenderMode Mode)
        {
            // CleanUp runs first so that a repeated Setup detaches the old source's handler and
            // disposes the old renderer before replacing them.
            CleanUp();
            MediaSource = Source;
            Context = MediaSource.Context;

            CreateRenderer(Handle, Mode);
        }

        void CreateRenderer(IntPtr Handle, RenderMode RenderMode)
        {
            // Any mode other than SlimDX, including unknown values, falls back to GDI+.
            switch (RenderMode)
            {
                case RenderMode.SlimDX:
                    Renderer = new SlimDXRenderer(Handle, Context, this);
                    break;

                default:
                    Renderer = new GDIPlusRenderer(Handle, Context, this);
                    break;
            }
        }

        void OnStatusChanged(MediaEventCode Code, object[] obj)
        {
            if (StatusChanged != null)
                StatusChanged(Code, obj);
        }

        void IMediaEventHandler.OnEvent(MediaEventCode Code, object[] Params)
        {
            OnStatusChanged(Code, Params);
        }

        /// <summary>
        /// Frames reach the renderer only once this subscription exists.
        /// </summary>
        public void Start()
        {
            logger.Debug("Start");
            MediaSource.FrameReceived += MediaSource_FrameReceived;
        }

        public void Pause()
        {
          
        }

        public void Resume()
        {
          
        }

        public void Flush()
        {
            
        }

        /// <summary>
        /// Shared by Stop and Close: whichever runs first does the cleanup, and later calls to
        /// either return at once. Setup does not clear this flag.
        /// </summary>
        bool closing = false;
        public void Stop()
        {
            if (closing)
                return;

            closing = true;
            logger.Debug("Stop");
            CleanUp();
        }

        public void Close()
        {
            if (closing)
                return;

            closing = true;
            logger.Debug("Close");
            CleanUp();
        }

        /// <summary>
        /// Returns null when no renderer exists, that is, before Setup or after cleanup. The toggle
        /// commands flip the renderer's current value when no argument is given, or take Params[0]
        /// as a bool. For example, "VSyncEnabled" with no argument and VSync on turns it off.
        /// Arguments are cast directly, so a value of the wrong type throws InvalidCastException.
        /// </summary>
        object IVideoSink.Execute(string Command, params object[] Params)
        {
            if (Renderer == null)
                return null;

            object Output = null;
            switch (Command)
            {
                case "Select":
                    var rect = (Rectangle)Params[0];
                    Renderer.Select(rect);
                    break;

                case "Zoom":
                    var zoomBounds = (Rectangle)Params[0];
                    Renderer.Zoom(zoomBounds);
                    break;

                case "Pan":
                    var start = (Point)Params[0];
                    var end = (Point)Params[1];
                    Renderer.Pan(start, end);
                    break;

                case "Resize":
                    var ControlRect = (Rectangle)Params[0];
                    Renderer.ControlRectangle = ControlRect;
                    break;

                case "ChangeAspectRatio":
                    bool AspectRatio = !Renderer.AspectRatio;
                    if (Params.Length > 0)
                        AspectRatio = ((bool)Params[0]);
                    Renderer.AspectRatio = AspectRatio;

                    logger.Debug("AspectRatio " + AspectRatio);
                    break;

                case "ChangeFullScreen":
                    bool IsFullScreen = !Renderer.IsFullScreen;
                    if (Params.Length > 0)
                        IsFullScreen = ((bool)Params[0]);

                    Renderer.SetScreenMode(IsFullScreen);
                    logger.Debug("ScreenMode " + IsFullScreen);
                    break;

                case "ShowPerformanceLabel":
                    bool ShowPerformanceLabel = !Renderer.ShowPerformLabel;
                    if (Params.Length > 0)
                        ShowPerformanceLabel = ((bool)Params[0]);
                    Renderer.ShowPerformLabel = ShowPerformanceLabel;

                    logger.Debug("ShowPerformLabel " + ShowPerformanceLabel);
                    break;

                case "EffectsEnabled":
                    bool EffectsEnabled = !Renderer.EffectsEnabled;
                    if (Params.Length > 0)
                        EffectsEnabled = ((bool)Params[0]);
                    Renderer.EffectsEnabled = EffectsEnabled;
                    logger.Debug("EffectsEnabled " + EffectsEnabled);
                    break;

                case "SetControlHandle":
                    var Handle = (IntPtr)Params[0];
                    Renderer.SetControlHandle(Handle);
                    break;

                case "SetFps":
                    // The frame rate defaults to 60 when no argument is given.
                    int newFps = 60;
                    if (Params.Length > 0)
                        newFps = ((int)Params[0]);

                    Renderer.SetFps(newFps);
                    break;

                case "ShowRecordIcon":
                    bool showRecIcon = !Renderer.ShowRecIcon;
                    if (Params.Length > 0)
                        showRecIcon = ((bool)Params[0]);

                    Renderer.ShowRecIcon = showRecIcon;
                    logger.Debug("ShowRecIcon " + showRecIcon);
                    break;

                // This is the only command that produces a return value; every other command
                // returns null.
                case "GetViewRectangle":
                    Output = Renderer.ViewRectangle;
                    break;

                case "SetViewRectangle":
                    Renderer.ViewRectangle = ((RectangleF)Params[0]);
                    break;

                case "VSyncEnabled":
                    bool VSyncEnabled = !Renderer.VSyncEnabled;
                    if (Params.Length > 0)
                        VSyncEnabled = ((bool)Params[0]);
                    Renderer.VSyncEnabled = VSyncEnabled;
                    logger.Debug("VSyncEnabled " + VSyncEnabled);
                    break;

                // Unrecognised commands are passed to the renderer unchanged, and the renderer's
                // result is discarded.
                default:
                    Renderer.Execute(Command, Params);
                    break;
            }

            logger.Debug(Command);
            return Output;
        }

        /// <summary>
        /// Runs on the thread that raises FrameReceived. The frame is cast to AvFrame, so any other
        /// frame type throws. Only plane 0's pointer and line size are passed on.
        /// </summary>
        private void MediaSource_FrameReceived(object sender, MediaFrameEventArgs e)
        {
            // Renderer is null after CleanUp, so a frame arriving then is ignored.
            if (Renderer == null)
            {
                return;
            }

            var Frame = e.Frame;
            if (Frame != null)
            {
                Renderer.UpdateData(((AvFrame)Frame).data[0], ((AvFrame)Frame).linesize[0]);
            }
        }

        /// <summary>
        /// Can run repeatedly: the renderer is nulled after disposal, and removing a handler that
        /// is not attached has no effect.
        /// </summary>
        private void CleanUp()
        {
            logger.Debug("CleanUp");

            if (MediaSource != null)
                MediaSource.FrameReceived -= MediaSource_FrameReceived;

            if (Renderer != null)
            {
                Renderer.Dispose();
                Renderer = null;
            }
        }

        private bool disposed = false;
        /// <summary>
        /// Dispose does not set closing, so a later Stop or Close still calls CleanUp, which finds
        /// nothing left to release.
        /// </summary>
        public void Dispose()
        {
            logger.Debug("Dispose");
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;

            if (disposing)
            {
                CleanUp();
            }

            disposed = true;
        }

        /// <summary>
        /// Brightness and Contrast are plain stored values; nothing in this class passes them to
        /// the renderer.
        /// </summary>
        public float Brightness { get; set; }

        public float Contrast { get; set; }

        /// <summary>
        /// Wraps plane 0 as a 32-bit RGB bitmap over the frame's own memory, using its line size as
        /// the stride, and writes it to a fixed folder under a new GUID file name.
        /// </summary>
        private void SaveBmp(MediaFrame frame)
        {
            var avFrame = (AvFrame)frame;
            var bitmap = new Bitmap(avFrame.width, avFrame.height, avFrame.linesize[0],
                System.Drawing.Imaging.PixelFormat.Format32bppRgb, avFrame.data[0]);

            if (bitmap != null)
            {
                bitmap.Save("d:\\Test_bmp\\" + Guid.NewGuid().ToString() + ".bmp");
            }
        }

        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
