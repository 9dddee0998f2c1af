/*
 * Shows decoded video frames from a media source in a window through Direct3D 9 via SlimDX, with
 * zoom, pan, a selection box, status icons, a performance overlay and an optional
 * brightness/contrast effect. Setup builds a nested renderer bound to a control handle, and Start
 * launches the renderer's own thread and subscribes to FrameReceived. Each frame's first plane is
 * copied into an unmanaged buffer on the source's thread, and the render thread uploads it to a
 * texture and draws it. UI calls only set renderer fields or queue flags that the render thread
 * reads on its next pass. Stop, Close and Dispose all end in CleanUp, which unsubscribes and joins
 * the render thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MediaLibraryContracts;
using System.Drawing.Imaging;
using SlimDX.Direct3D9;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.Windows;
using System.ServiceModel;
using SlimDX;
using Ralvidor.Media;
using NLog;

namespace Ralvidor.Media
{
    /// <summary>
    /// Public entry point for the renderer. The renderer field is null until Setup succeeds and
    /// again after CleanUp, and every public operation tests it first. Calls made before Setup or
    /// after Stop therefore do nothing rather than throw.
    /// </summary>
    public class SlimDXSink : IVideoSink, IMediaSink<VideoContext>, IMediaEventHandler, IMediaFactoryItem
    {
        /// <summary>
        /// One static NLog logger, shared by the sink and the nested renderer classes, which use it
        /// directly.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Owned by the sink: created in Setup, then closed and set to null in CleanUp.
        /// </summary>
        private SlimDXRenderer renderer;
        /// <summary>
        /// Kept so that CleanUp can detach the frame handler from the same source it was attached
        /// to.
        /// </summary>
        private IMediaSourceEx<VideoContext> videoSource;
        /// <summary>
        /// Set by Stop or Close and cleared by no code shown here. Once it is set, Pause, Resume,
        /// Stop and Close return at once and incoming frames are dropped.
        /// </summary>
        private bool closing;
        /// <summary>
        /// Makes Dispose(bool) run its cleanup only once.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Copied from the source in Setup. The renderer's Init reads the frame width, height and
        /// pixel format from it.
        /// </summary>
        public VideoContext Context { get; private set; }

        public float Brightness { get; set; }

        public float Contrast { get; set; }

        /// <summary>
        /// Leaves the sink unconfigured. Setup must run before Start, otherwise Start finds no
        /// renderer and does nothing.
        /// </summary>
        public SlimDXSink()
        {
        }

        /// <summary>
        /// Convenience constructor that runs Setup with the default RenderMode. Any exception from
        /// renderer initialisation escapes the constructor.
        /// </summary>
        public SlimDXSink(IMediaSourceEx<VideoContext> MediaSource, IntPtr Handle)
        {
            Setup(MediaSource, Handle, default(RenderMode));
        }

        /// <summary>
        /// Can be called more than once. CleanUp runs first, so the previous renderer and frame
        /// subscription are released before new ones are made.
        /// </summary>
        public void Setup(IMediaSourceEx<VideoContext> videoSource, IntPtr controlHandle, RenderMode mode)
        {
            CleanUp();
            this.videoSource = videoSource;
            // This must come before the renderer is created, because SlimDXRenderer.Init reads
            // Context through its back reference to this sink.
            Context = videoSource.Context;

            renderer = new SlimDXRenderer(this);
            // Init runs on the caller's thread and does no Direct3D work yet. If it throws, it has
            // already closed the renderer and the exception leaves Setup.
            renderer.Init(controlHandle);
        }

        /// <summary>
        /// The device is not created here. The render thread creates it in InitDx once it starts.
        /// </summary>
        public void Start()
        {
            logger.Debug("Start");

            if (renderer != null)
            {
                renderer.Start();
                // Frames are delivered on the source's thread, so UpdateData runs concurrently
                // with the render loop and hands data over through the image buffer.
                videoSource.FrameReceived += MediaSource_FrameReceived;
            }
        }

        /// <summary>
        /// Runs on the source's thread for every frame. Only plane 0 and its line size are passed
        /// on, so the renderer sees a single packed plane of 24- or 32-bit pixels. The cast throws
        /// InvalidCastException if the frame is not an AvFrame.
        /// </summary>
        private void MediaSource_FrameReceived(object sender, MediaFrameEventArgs e)
        {
            if (renderer == null)
                return;

            if (closing)
                return;

            var frame = e.Frame;
            if (frame != null)
            {
                var avFrame = (AvFrame)frame;
                renderer.UpdateData(avFrame.data[0], avFrame.linesize[0]);
            }
        }

        /// <summary>
        /// Toggles rather than sets, so two calls in a row resume playback. While paused,
        /// UpdateData drops new frames and the render loop keeps redrawing the last uploaded image.
        /// </summary>
        public void Pause()
        {
            if (closing)
                return;

            if (renderer == null)
                return;

            renderer.IsPaused = !renderer.IsPaused;
        }

        /// <summary>
        /// Always clears the pause, whatever its previous state.
        /// </summary>
        public void Resume()
        {
            if (closing)
                return;

            if (renderer == null)
                return;

            renderer.IsPaused = false;
        }

        public void Flush()
        {
        }

        /// <summary>
        /// Does the same as Close. Because of the shared closing flag, whichever of Stop or Close
        /// runs second does nothing.
        /// </summary>
        public void Stop()
        {
            if (closing)
                return;

            closing = true;
            logger.Debug("Stop");

            CleanUp();
        }

        /// <summary>
        /// Called from the finally block of the render thread after its Direct3D objects are
        /// released, so it runs on that thread.
        /// </summary>
        internal void OnRendererStopped()
        {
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
        /// The rectangle is in control pixels. It is drawn as a translucent box with an outline on
        /// the next frame, and an empty rectangle hides it.
        /// </summary>
        public void SelectRectangle(Rectangle rectangle)
        {
            if (renderer != null)
                renderer.Select(rectangle);
        }

        /// <summary>
        /// Zooms into the part of the picture under the rectangle, given in control pixels. An
        /// empty rectangle restores the full frame.
        /// </summary>
        public void ZoomArea(Rectangle rectangle)
        {
            if (renderer != null)
                renderer.Zoom(rectangle);
        }

        /// <summary>
        /// Both points are in control pixels. The view moves against the drag so the picture
        /// follows the cursor.
        /// </summary>
        public void Pan(System.Drawing.Point startPoint, System.Drawing.Point endPoint)
        {
            if (renderer != null)
                renderer.Pan(startPoint, endPoint);
        }

        /// <summary>
        /// The renderer uses the control rectangle for the view transform, the Present rectangles,
        /// zoom mapping and back-buffer growth. The render thread reads it on its next frame.
        /// </summary>
        public void ClientResize(Rectangle controlRectangle)
        {
            if (renderer != null)
                renderer.ControlRectangle = controlRectangle;
        }

        /// <summary>
        /// String command dispatcher. Only GetViewRectangle returns a value, boxed; everything else
        /// returns null, as does any call made without a renderer. The boolean commands flip the
        /// current value when no parameter is given, or take pars[0] cast to bool. Command names
        /// not listed here go to the renderer's Execute.
        /// </summary>
        object IVideoSink.Execute(string Command, params object[] pars)
        {
            if (renderer == null)
                return null;

            object result = null;

            switch (Command)
            {
                case "Select":
                    renderer.Select((Rectangle)pars[0]);
                    break;

                case "Zoom":
                    renderer.Zoom((Rectangle)pars[0]);
                    break;

                case "Pan":
                    renderer.Pan((System.Drawing.Point)pars[0], (System.Drawing.Point)pars[1]);
                    break;

                case "Resize":
                    renderer.ControlRectangle = (Rectangle)pars[0];
                    break;

                case "ChangeAspectRatio":
                    // Example: with AspectRatio true, an empty pars gives false, and pars {true}
                    // keeps true.
                    var aspectRatio = !renderer.AspectRatio;
                    if (pars.Length != 0)
                        aspectRatio = (bool)pars[0];
                    renderer.AspectRatio = aspectRatio;
                    logger.Debug("AspectRatio " + aspectRatio);
                    break;

                case "ChangeFullScreen":
                    // This only reaches SetScreenMode, which queues a flag for the render thread
                    // when the requested mode differs from IsFullScreen.
                    var screenMode = !renderer.IsFullScreen;
                    if (pars.Length != 0)
                        screenMode = (bool)pars[0];
                    renderer.SetScreenMode(screenMode);
                    logger.Debug("ScreenMode " + screenMode);
                    break;

                case "ShowPerformanceLabel":
                    var showPerformLabel = !renderer.ShowPerformLabel;
                    if (pars.Length != 0)
                        showPerformLabel = (bool)pars[0];
                    renderer.ShowPerformLabel = showPerformLabel;
                    logger.Debug("ShowPerformLabel " + showPerformLabel);
                    break;

                case "EffectsEnabled":
                    var effectsEnabled = !renderer.EffectsEnabled;
                    if (pars.Length != 0)
                        effectsEnabled = (bool)pars[0];
                    renderer.EffectsEnabled = effectsEnabled;
                    logger.Debug("EffectsEnabled " + effectsEnabled);
                    break;

                case "SetControlHandle":
                    // The new handle is queued. The render thread applies it with a device reset
                    // on its next pass.
                    renderer.SetControlHandle((IntPtr)pars[0]);
                    break;

                case "SetFps":
                    // Defaults to 60 when no parameter is given. The Fps setter clamps the value
                    // to 0..120, and 0 stops drawing while vsync is off.
                    var fps = 60;
                    if (pars.Length != 0)
                        fps = (int)pars[0];
                    renderer.Fps = fps;
                    break;

                case "ShowRecordIcon":
                    // FirstOrDefault gives null for an empty array. SetIcon treats null as a
                    // toggle for the record and mute icons, and as "clear" for the speed icon.
                    var recPar = pars != null ? pars.FirstOrDefault() : null;
                    renderer.SetIcon(RendererCommand.SetRecIcon, recPar);
                    break;

                case "ShowMuteIcon":
                    var mutePar = pars != null ? pars.FirstOrDefault() : null;
                    renderer.SetIcon(RendererCommand.SetMuteIcon, mutePar);
                    break;

                case "ShowSpeedIcon":
                    var speedPar = pars != null ? pars.FirstOrDefault() : null;
                    renderer.SetIcon(RendererCommand.SetSpeedIcon, speedPar);
                    break;

                case "GetViewRectangle":
                    // In video-frame pixels: the part of the frame that is currently drawn to fill
                    // the control.
                    result = renderer.viewRectangle;
                    break;

                case "SetViewRectangle":
                    // Must be a boxed RectangleF. It is stored as given, without clamping to the
                    // frame.
                    renderer.viewRectangle = (RectangleF)pars[0];
                    break;

                case "VSyncEnabled":
                    var vsyncEnabled = !renderer.VSyncEnabled;
                    if (pars.Length != 0)
                        vsyncEnabled = (bool)pars[0];
                    renderer.VSyncEnabled = vsyncEnabled;
                    logger.Debug("VSyncEnabled " + vsyncEnabled);
                    break;

                default:
                    // Unknown names, such as SetBrightness and SetContrast, are handed to the
                    // renderer, which ignores any it does not recognise.
                    renderer.Execute(Command, pars);
                    break;
            }

            // Every command name is logged, recognised or not.
            logger.Debug(Command);

            return result;
        }

        /// <summary>
        /// The Fps setter clamps the value, so at 120 a further increment has no effect. The new
        /// value goes to the console, not to the logger.
        /// </summary>
        public void IncrFps()
        {
            if (renderer != null)
            {
                renderer.Fps++;
                Console.WriteLine("IncrFps " + renderer.Fps);
            }
        }

        public void DecrFps()
        {
            if (renderer != null)
            {
                renderer.Fps--;
                Console.WriteLine("DecrFps " + renderer.Fps);
            }
        }

        /// <summary>
        /// The renderer reports errors here through its MediaHandler field. StatusChanged is then
        /// raised on the render thread.
        /// </summary>
        void IMediaEventHandler.OnEvent(MediaEventCode Code, object[] Params)
        {
            OnStatusChanged(Code, Params);
        }

        /// <summary>
        /// Raised on whichever thread calls OnEvent. For renderer errors that is the render thread,
        /// with MediaEventCode.ErrorTool and the exception as the only parameter.
        /// </summary>
        public event Action<MediaEventCode, object[]> StatusChanged;

        private void OnStatusChanged(MediaEventCode Code, object[] obj)
        {
            if (StatusChanged != null)
                StatusChanged(Code, obj);
        }

        /// <summary>
        /// Unsubscribes first, so no new frame can reach the renderer while it is shutting down.
        /// renderer.Close then blocks until the render thread has finished. Repeated calls are
        /// harmless: the renderer is already null, and removing a handler that is not attached does
        /// nothing.
        /// </summary>
        private void CleanUp()
        {
            logger.Debug("CleanUp");

            if (videoSource != null)
                videoSource.FrameReceived -= MediaSource_FrameReceived;

            if (renderer != null)
            {
                renderer.Close();
                renderer = null;
            }
        }

        /// <summary>
        /// Dispose does not set closing, so after Stop it only runs CleanUp again, which at that
        /// point just unsubscribes.
        /// </summary>
        public void Dispose()
        {
            logger.Debug("Dispose");

            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// No finalizer is declared in this class, so only the disposing path does any work.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
                CleanUp();

            disposed = true;
        }

        /// <summary>
        /// The Bitmap is built over the frame's own plane-0 memory with that row pitch and 32-bit
        /// layout, without copying it. It is saved as a BMP named with a fresh GUID in a fixed
        /// directory.
        /// </summary>
        private void SaveBmp(MediaFrame frame)
        {
            var avFrame = (AvFrame)frame;
            var bitmap = new Bitmap(avFrame.width, avFrame.height, avFrame.linesize[0], System.Drawing.Imaging.PixelFormat.Format32bppRgb, avFrame.data[0]);
            if (bitmap != null)
                bitmap.Save("d:\\Test_bmp\\" + Guid.NewGuid().ToString() + ".bmp");
        }

        /// <summary>
        /// Owns every Direct3D object, and all device work runs on its own render thread: creation,
        /// drawing, resets and release. Methods called from other threads only set fields or queue
        /// flags, except Close, which joins the thread, and UpdateData, which copies a frame into
        /// the shared image buffer.
        /// </summary>
        class SlimDXRenderer
        {

            /// <summary>
            /// Back reference used to read Context, to report errors and to signal that the render
            /// loop has ended.
            /// </summary>
            public readonly SlimDXSink videoSink;

            /// <summary>
            /// Matches the declaration in InitializeVertex: a Float2 screen position at offset 0
            /// and a 4-byte colour at offset 8. The vertices are already transformed, so positions
            /// are in back-buffer pixels.
            /// </summary>
            struct Vertex
            {
                public Vector2 Position;
                public uint Color;

                public Vertex(int X, int Y, uint Color)
                {
                    this.Position.X = X;
                    this.Position.Y = Y;
                    this.Color = Color;
                }
            }

            /// <summary>
            /// Unmanaged staging copy of the latest frame. The frame thread writes it under
            /// syncRoot, and the render thread reads its rows in UpdateSurface.
            /// </summary>
            class ImageBuffer : IDisposable
            {
                public readonly PixelFmt Fmt;
                public readonly int Width;
                public readonly int Height;
                public int Stride { get; private set; }
                public IntPtr Data { get; private set; }

                public volatile bool Signal;

                /// <summary>
                /// Example: 1920 x 1080 RGB24 uses 3 bytes per pixel, so the stride is
                /// 4*((5760+3)/4) = 5760 and Size is 6,220,800 bytes. With width 1001, 3003 bytes
                /// round up to a stride of 3004.
                /// </summary>
                public ImageBuffer(int width, int height, PixelFmt fmt)
                {
                    // Both dimensions must be between 1 and 8192. Anything else throws before any
                    // memory is allocated.
                    if (width <= 0 || width > 8192)
                        throw new ArgumentOutOfRangeException("width " + width);

                    if (height <= 0 || height > 8192)
                        throw new ArgumentOutOfRangeException("height " + height);

                    this.Width = width;
                    this.Height = height;
                    this.Fmt = fmt;

                    // Only RGB24, BGR24, RGB32 and BGR32 have a non-zero bit count. Any other
                    // format throws here.
                    if (BitsPerPixel == 0)
                        throw new FormatException("Format not suppored " + fmt);

                    // Rounds bits up to whole bytes: 24 gives 3, 32 gives 4.
                    var nBytesPerPixel = (BitsPerPixel + 7) / 8;

                    //to optimize CPU memory caching speed we
                    //align image stride to integer multiple of 4 bytes 
                    this.Stride = (4 * ((width * nBytesPerPixel + 3) / 4));

                    Data = Marshal.AllocHGlobal(Size);
                }

                /// <summary>
                /// Uses the current Stride, which AddData replaces with the source line size, so
                /// Size follows the row pitch of the last frame copied.
                /// </summary>
                public int Size { get { return Stride * Height; } }

                /// <summary>
                /// Worked out again from Fmt on every call, giving 0 for unsupported formats.
                /// </summary>
                public int BitsPerPixel
                {
                    get
                    {
                        int nbits = 0;
                        if (Fmt == PixelFmt.RGB24
                         || Fmt == PixelFmt.BGR24)
                            nbits = 24;
                        else if (Fmt == PixelFmt.RGB32
                         || Fmt == PixelFmt.BGR32)
                            nbits = 32;

                        return nbits;
                    }
                }

                object syncRoot = new Object();
                bool disposed;

                /// <summary>
                /// Copies one whole frame and takes on the source's row pitch. Example: stride
                /// 5760, source line size 5792, height 1080 reallocates 5792*1080 bytes, sets
                /// Stride to 5792 and copies that many bytes. A narrower source keeps the existing
                /// block. The source must hold Height rows of SourceStride bytes each.
                /// </summary>
                public void AddData(IntPtr SourceData, int SourceStride)
                {
                    // A null plane leaves the previous image in place.
                    if (SourceData == IntPtr.Zero)
                        return;

                    lock (syncRoot)
                    {
                        // After Dispose, frames that arrive late are ignored instead of being
                        // written into freed memory.
                        if (disposed)
                            return;

                        var nsize = Height;

                        if (Stride < SourceStride || Data == IntPtr.Zero)
                        {
                            if (Data != IntPtr.Zero)
                                Marshal.FreeHGlobal(Data);

                            Data = Marshal.AllocHGlobal(Math.Max(Stride, SourceStride) * Height);
                        }

                        Stride = SourceStride;
                        NativeMethods.CopyMemory(Data, SourceData, Size);
                    }
                }

                /// <summary>
                /// Takes the same lock as AddData, so memory cannot be freed in the middle of a
                /// copy.
                /// </summary>
                public void Dispose()
                {
                    lock (syncRoot)
                    {
                        disposed = true;
                        if (Data != IntPtr.Zero)
                        {
                            Marshal.FreeHGlobal(Data);
                            Data = IntPtr.Zero;
                        }
                    }
                }
            }

            /// <summary>
            /// Plain holder for a form's size, position, window state and border style.
            /// </summary>
            class FormState
            {
                public int Width { get; set; }
                public int Height { get; set; }
                public System.Drawing.Point Location { get; set; }
                public FormWindowState WindowState { get; set; }
                public FormBorderStyle BorderStyle { get; set; }
            }

            /// <summary>
            /// Works out whether to show the "no signal" marker. It turns on once more than Timeout
            /// ms pass without SetSignal, and turns off again only after Delay ms of polling with
            /// the signal back. The renderer polls it every frame. Calls to SetSignal come from the
            /// frame thread; the polling comes from the render thread.
            /// </summary>
            class NoSignalProcessor
            {
                private bool NoSignal;
                private long NoSignalClock;

                public bool Enabled { get; set; }

                private int NoSignalTimeout = 1000;
                private int NoSignalDelay = 500;
                private Stopwatch DelayTimer = new Stopwatch();
                private Stopwatch UpdateTimer = new Stopwatch();

                /// <summary>
                /// The renderer creates it with the same values it has as defaults: a 1000 ms
                /// timeout and a 500 ms hold.
                /// </summary>
                public NoSignalProcessor(int Timeout = 1000, int Delay = 500)
                {
                    NoSignalTimeout = Timeout;
                    NoSignalDelay = Delay;
                    Enabled = true;
                }

                /// <summary>
                /// Called for every frame UpdateData accepts. Before the first call the stopwatch
                /// is not running and reads 0, so no marker appears before any frame has arrived.
                /// </summary>
                public void SetSignal()
                {
                    UpdateTimer.Restart();
                }

                /// <summary>
                /// Feeds the time since the last frame into Update. Frames dropped while paused
                /// never reach SetSignal, so after one second of pause the marker appears.
                /// </summary>
                public bool IsNoSignal()
                {
                    return Update(UpdateTimer.ElapsedMilliseconds);
                }

                /// <summary>
                /// Trace with Timeout 1000 and Delay 500: frames stop at t=0; from t=1001 on, every
                /// poll sets NoSignal, resets the clock and returns true. A frame arrives at
                /// t=3000. Later polls add the time between them until the sum passes 500, at about
                /// t=3500, and then return false. Disabled, it always returns false.
                /// </summary>
                public bool Update(long MillisecondsSinceLastSignal)
                {
                    if (Enabled)
                    {
                        if (MillisecondsSinceLastSignal > NoSignalTimeout)
                        {
                            // While the gap keeps growing past the timeout, the hold clock
                            // restarts on every poll, so the hold counts only from when frames
                            // return.
                            if (NoSignal)
                                NoSignalClock = 0;

                            NoSignal = true;
                            DelayTimer.Restart();
                        }

                        if (NoSignal)
                        {
                            // Only the time since the last call is added, so the sum follows wall
                            // time however often this is polled.
                            NoSignalClock += DelayTimer.ElapsedMilliseconds;
                            DelayTimer.Restart();

                            if (NoSignalClock > NoSignalDelay)
                            {
                                NoSignal = false;
                                NoSignalClock = 0;
                            }
                        }
                    }
                    else
                    {
                        NoSignal = false;
                    }

                    return NoSignal;
                }
            }

            /// <summary>
            /// Created by InitDx on the render thread and released by CloseDx in the render loop's
            /// finally block.
            /// </summary>
            private Direct3D direct3D9;
            private AdapterInformation adapterInfo;
            private PresentParameters presentParams;
            private Device graphicDevice;
            private Sprite spriteBatch;
            private Texture mainTexture;
            private Surface mainSurface;
            private SlimDX.Direct3D9.Font screenFont;
            private Texture screenFontTexture;
            private VertexDeclaration vertexDecl;
            private Effect effect;
            private bool deviceLost;

            /// <summary>
            /// Volatile because Close writes it from another thread while the render loop and
            /// UpdateData read it.
            /// </summary>
            private volatile bool closing;
            private Thread renderThread;
            private Rectangle selectionRectangle;
            /// <summary>
            /// Handshake between the frame thread and the render thread. UpdateData copies a frame
            /// only while this is false and then sets it, and Draw uploads the frame and clears it.
            /// Frames that arrive before the next draw are dropped, so at most one frame waits at a
            /// time.
            /// </summary>
            private volatile bool updateSurface;
            /// <summary>
            /// Close signals this so that the render loop wakes from its pacing wait at once
            /// instead of sleeping out the timeout.
            /// </summary>
            private AutoResetEvent WaitEvent = new AutoResetEvent(false);

            protected IMediaEventHandler MediaHandler;
            /// <summary>
            /// Milliseconds per frame: 1000/60 is 16 in integer division.
            /// </summary>
            private int renderTimeout = 1000 / 60;

            // Fields
            internal int Width;
            /// <summary>
            /// Height and Width are the video frame size, taken from the context in Init. They size
            /// the image buffer and the main texture and bound zoom and pan.
            /// </summary>
            internal int Height;
            internal bool ShowPerformLabel;
            internal bool ShowRecIcon;
            internal bool ShowMuteIcon;
            internal int SpeedBoost;
            internal bool EffectsEnabled;
            /// <summary>
            /// Decides which Present overload Draw uses.
            /// </summary>
            internal bool IsFullScreen;
            internal bool IsPaused;
            /// <summary>
            /// Created in InitializeEffects with brightness 0 and contrast 1. Execute adjusts it,
            /// and Draw pushes it to the shader.
            /// </summary>
            internal EffectParameters effectParams;
            private PerfCounter perfCounter;
            /// <summary>
            /// Selection fill and outline colour. The fill uses selectionTransparent as alpha:
            /// 63/255 is about a quarter of full opacity.
            /// </summary>
            private Color selectionColor = Color.Blue;
            private byte selectionTransparent = 63;
            private ImageBuffer imageBuffer;
            /// <summary>
            /// Client area of the target control, in pixels, set at Init, on a handle change or by
            /// ClientResize.
            /// </summary>
            internal Rectangle ControlRectangle;
            private int fps = 60;
            /// <summary>
            /// When true, GetViewTransform and Zoom letterbox the image so that its proportions are
            /// kept.
            /// </summary>
            internal bool AspectRatio = true;
            /// <summary>
            /// Key into iconsDict for the speed icon. An empty string draws nothing.
            /// </summary>
            internal string SpeedBoostIcon = "";
            private VideoContext videoContext;
            private volatile bool ReDrawing;
            /// <summary>
            /// The part of the video frame, in frame pixels, that is drawn to fill the control.
            /// Zoom and Pan change it, and every device reset returns it to the full frame.
            /// </summary>
            internal RectangleF viewRectangle;
            /// <summary>
            /// Turns an icon Bitmap into encoded image bytes that Texture.FromMemory can load.
            /// </summary>
            private ImageConverter imageConverter = new ImageConverter();
            private bool showMainSurface = true;
            private FormState RendererFormState = new FormState();

            /// <summary>
            /// Clamped to 0..120. Examples: 30 gives a 33 ms timeout, 200 stores 120, and -5 stores
            /// 0.
            /// </summary>
            public int Fps
            {
                get { return fps; }
                set
                {
                    if (value != fps)
                    {
                        if (value < 0)
                            fps = 0;
                        else if (value > 120)
                            fps = 120;
                        else
                            fps = value;

                        // At fps 0 the timeout is left at its maximum and the render loop stops
                        // drawing while vsync is off.
                        renderTimeout = fps > 0 ? (int)(1000.0 / fps) : int.MaxValue;
                    }
                }
            }

            /// <summary>
            /// Read at device creation for the presentation interval and on every pass for pacing.
            /// presentParams is built once in InitDx and reused by later resets, so changing this
            /// later affects only the loop's pacing.
            /// </summary>
            internal bool VSyncEnabled = true;
            internal IntPtr ControlHandle = IntPtr.Zero;

            /// <summary>
            /// Textures keyed by resource name. It is emptied whenever the device is lost and
            /// refilled by InitializeTextures.
            /// </summary>
            private Dictionary<string, Texture> iconsDict = new Dictionary<string, Texture>();

            /// <summary>
            /// Maps a playback speed step to the resource name of its icon. The keys are -4..-1 and
            /// 1..4, so 0, or any step outside that range, shows no icon.
            /// </summary>
            internal readonly Dictionary<int, string> PlaybackSpeedIcons = new Dictionary<int, string>
            {
                { -4, ("VideoPlaybackSpeed_x006") },
                { -3, ("VideoPlaybackSpeed_x012") },
                { -2, ("VideoPlaybackSpeed_x025") },
                { -1, ("VideoPlaybackSpeed_x05") },
                { 1, ("VideoPlaybackSpeed_x2") },
                { 2, ("VideoPlaybackSpeed_x4") },
                { 3, ("VideoPlaybackSpeed_x8") },
                { 4, ("VideoPlaybackSpeed_x16") }
            };
            /// <summary>
            /// True only while the loop runs after InitDx has succeeded. UpdateSurface checks it so
            /// that it never touches a surface that does not exist yet or has been released.
            /// </summary>
            private volatile bool rendering;

            public SlimDXRenderer(SlimDXSink sink)
            {
                this.videoSink = sink;
            }

            /// <summary>
            /// Runs on the caller's thread before Start. Control.FromHandle returns null for a
            /// handle that belongs to no WinForms control in this process. The resulting exception,
            /// like any other here, closes the renderer and is rethrown.
            /// </summary>
            public void Init(IntPtr controlHandle)
            {
                try
                {
                    ControlHandle = controlHandle;
                    videoContext = videoSink.Context;
                    MediaHandler = videoSink;

                    Width = videoContext.Width;
                    Height = videoContext.Height;

                    // 60 already equals the initial fps, so the setter changes nothing and
                    // renderTimeout stays at 16.
                    Fps = 60;

                    Control videoControl = Control.FromHandle(ControlHandle);
                    ControlRectangle = videoControl.ClientRectangle;

                    perfCounter = new PerfCounter();
                    // Throws for frame sizes or formats that ImageBuffer rejects, which sends Init
                    // into its catch block.
                    imageBuffer = new ImageBuffer(Width, Height, videoContext.Format);
                    viewRectangle = new RectangleF(0, 0, Width, Height);
                }
                catch (Exception)
                {
                    Close();
                    throw;
                }
            }

            /// <summary>
            /// A new Thread is a foreground thread by default, so the process cannot end until
            /// Close has stopped the loop.
            /// </summary>
            public void Start()
            {
                renderThread = new Thread(RenderLoop);
                renderThread.Name = "Render";
                renderThread.Start();
            }

            /// <summary>
            /// Every device call happens on this thread. Each pass applies a queued handle change,
            /// then a queued screen-mode change, then draws and then paces. Any exception ends the
            /// loop, and the finally block releases the device and tells the sink.
            /// </summary>
            private void RenderLoop()
            {
                logger.Debug("Start render loop...");

                try
                {
                    InitDx();

                    Stopwatch sw = Stopwatch.StartNew();

                    rendering = true;
                    
                    while (!closing)
                    {
                        // Handle changes from SetControlHandle are applied here so that the device
                        // is reset on the thread that owns it.
                        if (NewHandle != IntPtr.Zero)
                        {
                            UpdateControlHandle(NewHandle);
                            NewHandle = IntPtr.Zero;
                        }

                        if (TogglingFullScreen != false)
                        {
                            ToggleFullScreen();
                            TogglingFullScreen = false;
                        }

                        // With vsync off and fps 0, nothing is drawn and the loop only waits.
                        if (VSyncEnabled || fps > 0)
                            Draw(true);

                        if (VSyncEnabled)
                        {
                            // DwmFlush waits for the desktop compositor's next pass. When
                            // composition is off, pacing relies only on the presentation interval
                            // chosen in CreatePresentParameters.
                            if (DwmApi.IsCompositionEnabled)
                            {
                                DwmApi.DwmFlush();
                            }
                        }
                        else
                        {
                            // The stopwatch is restarted after each wait, so this counts the time
                            // this pass spent drawing. Example at 60 fps: a 5 ms draw leaves an 11
                            // ms wait, while a 20 ms draw leaves 1 ms. At fps 0 the wait is capped
                            // at 100 ms.
                            var milisecondsSinceLastUpdate = sw.ElapsedMilliseconds;
                            var remains = renderTimeout > milisecondsSinceLastUpdate ? (renderTimeout - milisecondsSinceLastUpdate) : 1;

                            if (remains < 0)
                                remains = 0;

                            if (remains > 100)  // оставим нитка на обработку сообщений окон, исключим рассинхронизацию
                                remains = 100;

                            WaitEvent.WaitOne((int)remains);
                            sw.Restart();
                        }

                        if (closing)
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and sent to the sink as MediaEventCode.ErrorTool, which
                    // raises StatusChanged.
                    logger.Error(ex);

                    HandleError(ex);
                }
                finally
                {
                    // Cleared first so that no surface upload is attempted once release has begun.
                    rendering = false;
                    
                    CloseDx();
                    
                    videoSink.OnRendererStopped();
                }

                logger.Debug("RenderLoop end...");
            }

            /// <summary>
            /// The device comes first, because the sprite, font, textures, vertex declaration and
            /// effect all need it. The back buffer takes the desktop display mode's size, so it
            /// usually exceeds the control, and UpdateBackBufferSize grows it if the control
            /// becomes larger. FpuPreserve stops Direct3D from lowering the FPU precision of this
            /// thread.
            /// </summary>
            private void InitDx()
            {
                //DirectX9 initialization
                direct3D9 = new Direct3D();
                adapterInfo = direct3D9.Adapters.DefaultAdapter;
                presentParams = CreatePresentParameters();

                var createFlags = CreateFlags.HardwareVertexProcessing |
                                  CreateFlags.FpuPreserve;

                graphicDevice = new Device(direct3D9,
                    adapterInfo.Adapter, 
                    DeviceType.Hardware,
                    ControlHandle,
                    createFlags,
                    presentParams);

                SetRendererState();

                spriteBatch = new Sprite(graphicDevice);

                //Load Fonts and Icons
                InitializeTextures();

                // A 12-point sans-serif GDI font wrapped as a Direct3D font, used for the
                // performance overlay.
                screenFont = new SlimDX.Direct3D9.Font(graphicDevice, new System.Drawing.Font(FontFamily.GenericSansSerif, 12.0f));

                //Load Vertex format
                InitializeVertex();

                //Load effects
                InitializeEffects();

                deviceLost = false;
            }

            /// <summary>
            /// Called with the default windowed mode. VSyncEnabled at this moment fixes the
            /// presentation interval for the life of the device.
            /// </summary>
            private PresentParameters CreatePresentParameters(bool Windowed = true)
            {
                return new PresentParameters
                {
                    SwapEffect = SwapEffect.Discard,
                    DeviceWindowHandle = ControlHandle,
                    Windowed = Windowed,
                    BackBufferWidth = adapterInfo.CurrentDisplayMode.Width,
                    BackBufferHeight = adapterInfo.CurrentDisplayMode.Height,
                    BackBufferFormat = adapterInfo.CurrentDisplayMode.Format,
                    PresentationInterval = VSyncEnabled ? PresentInterval.Default : PresentInterval.Immediate,
                    PresentFlags = PresentFlags.Video,
                };
            }

            /// <summary>
            /// Direct3D 9 returns render states to their defaults on Reset, so OnDeviceReset calls
            /// this again. It sets up source-alpha-over blending, turns off lighting so vertex
            /// colours apply, and draws without a depth buffer.
            /// </summary>
            private void SetRendererState()
            {
                graphicDevice.SetRenderState(RenderState.AntialiasedLineEnable, false);
                graphicDevice.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
                graphicDevice.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
                graphicDevice.SetRenderState(RenderState.DestinationBlendAlpha, Blend.InverseSourceAlpha);
                graphicDevice.SetRenderState(RenderState.SourceBlendAlpha, Blend.SourceAlpha);

                graphicDevice.SetRenderState(RenderState.AntialiasedLineEnable, false);
                graphicDevice.SetRenderState(RenderState.AlphaBlendEnable, true);
                graphicDevice.SetRenderState(RenderState.AlphaTestEnable, true);
                graphicDevice.SetRenderState(RenderState.SeparateAlphaBlendEnable, true);
                graphicDevice.SetRenderState(RenderState.BlendOperation, BlendOperation.Add);
                graphicDevice.SetRenderState(RenderState.BlendOperationAlpha, BlendOperation.Add);

                graphicDevice.SetRenderState(RenderState.Clipping, true);
                graphicDevice.SetRenderState(RenderState.ClipPlaneEnable, 0);
                graphicDevice.SetRenderState(RenderState.ColorVertex, true);
                graphicDevice.SetRenderState(RenderState.CullMode, Cull.None);
                graphicDevice.SetRenderState(RenderState.DepthBias, 0);
                graphicDevice.SetRenderState(RenderState.DitherEnable, false);
                graphicDevice.SetRenderState(RenderState.EnableAdaptiveTessellation, false);
                graphicDevice.SetRenderState(RenderState.FillMode, FillMode.Solid);
                graphicDevice.SetRenderState(RenderState.FogEnable, false);
                graphicDevice.SetRenderState(RenderState.LastPixel, true);
                graphicDevice.SetRenderState(RenderState.Lighting, false);
                graphicDevice.SetRenderState(RenderState.LocalViewer, true);
                graphicDevice.SetRenderState(RenderState.MultisampleAntialias, false);
                graphicDevice.SetRenderState(RenderState.PointSpriteEnable, false);
                graphicDevice.SetRenderState(RenderState.ScissorTestEnable, false);
                graphicDevice.SetRenderState(RenderState.ShadeMode, ShadeMode.Gouraud);
                graphicDevice.SetRenderState(RenderState.SpecularEnable, false);
                graphicDevice.SetRenderState(RenderState.StencilEnable, false);
                graphicDevice.SetRenderState(RenderState.VertexBlend, VertexBlend.Disable);
                graphicDevice.SetRenderState(RenderState.ZEnable, ZBufferType.DontUseZBuffer);
                graphicDevice.SetRenderState(RenderState.ZWriteEnable, false);
            }

            /// <summary>
            /// PositionTransformed means the vertices skip the transform stage and are placed in
            /// pixels. OnLostDevice disposes the declaration, so OnDeviceReset builds it again.
            /// </summary>
            private void InitializeVertex()
            {
                // Create the vertex elements.
                VertexElement[] elements = new[]
                {
                    new VertexElement(0, 0, DeclarationType.Float2, DeclarationMethod.Default, DeclarationUsage.PositionTransformed, 0),
                    new VertexElement(0, 8, DeclarationType.UByte4N, DeclarationMethod.Default, DeclarationUsage.Color, 0),
                    VertexElement.VertexDeclarationEnd
                };

                vertexDecl = new VertexDeclaration(graphicDevice, elements);
                graphicDevice.VertexDeclaration = vertexDecl;
            }

            /// <summary>
            /// Existing keys are skipped, so reloading after a reset does not add duplicates. Icon
            /// textures live in Pool.Default and have to be released before every device reset.
            /// </summary>
            private void LoadIcon(string key, Bitmap bitmap)
            {
                if (bitmap != null && !iconsDict.ContainsKey(key))
                {
                    var imageBytes = (byte[])imageConverter.ConvertTo(bitmap, typeof(byte[]));
                    var texture = Texture.FromMemory(graphicDevice, imageBytes, bitmap.Width, bitmap.Height, 1, Usage.Dynamic, Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, 0);
                    iconsDict.Add(key, texture);
                }
            }

            /// <summary>
            /// Called from InitDx and again after each reset to rebuild Pool.Default resources. The
            /// main texture is always X8R8G8B8, 4 bytes per pixel, which is why UpdateSurface
            /// widens 24-bit rows. Formats other than RGB24 and RGB32, BGR24 and BGR32 included,
            /// throw a FormatException here.
            /// </summary>
            private void InitializeTextures()
            {
                LoadIcon("recording", Resource.recording);
                LoadIcon("sound_off", Resource.sound_off_);
                foreach (var iconName in PlaybackSpeedIcons.Values)
                {
                    var obj = Resource.ResourceManager.GetObject(iconName);
                    if (obj != null)
                    {
                        var bm = obj as Bitmap;
                        if (bm != null)
                            LoadIcon(iconName, bm);
                    }
                }

                // A 1x1 texture stretched under the performance text to form its dark backdrop.
                screenFontTexture = new Texture(graphicDevice, 1, 1, 1, Usage.Dynamic, Format.X8R8G8B8, Pool.Default);

                var format = GetTextureFormat(videoContext.Format);

                if (format == Format.Unknown)
                    throw new FormatException("Unsuppored pixel format");

                mainTexture = new Texture(graphicDevice, Width, Height, 1, Usage.Dynamic, Format.X8R8G8B8, Pool.Default);
                mainSurface = mainTexture.GetSurfaceLevel(0);
            }

            /// <summary>
            /// Loads the effect from embedded resources and selects its technique by name. This
            /// runs only in InitDx, so later resets keep the current brightness and contrast.
            /// </summary>
            private void InitializeEffects()
            {
                effect = Effect.FromMemory(graphicDevice, Resource.effects, ShaderFlags.None);
                effect.Technique = "ContrastAdjust_Technique";

                effectParams = new Ralvidor.Media.SlimDXSink.EffectParameters();

                effect.SetValue("Brightness", effectParams.Brightness);
                effect.SetValue("Contrast", effectParams.Contrast);

                logger.Info("Brightness = {0} Contrast = {1}", effectParams.Brightness, effectParams.Contrast);
            }

            /// <summary>
            /// Runs on the frame thread. The pause check comes before SetSignal, so a pause looks
            /// like a lost signal after one second. The buffer and counter fields are read once
            /// into locals so that a concurrent Close that nulls them cannot cause a null
            /// dereference between the check and the use.
            /// </summary>
            public void UpdateData(IntPtr Ptr, int Linesize)
            {
                if (closing)
                    return;

                if (IsPaused)
                    return;

                noSignalProc.SetSignal();
                
                var buffer = imageBuffer;
                var counter = perfCounter;
                if (buffer == null || counter == null)
                    return;

                if (updateSurface == false)
                {
                    buffer.AddData(Ptr, Linesize);
                    updateSurface = true;

                    // Called once for each frame that is actually copied. Dropped frames are not
                    // counted.
                    counter.UpdateSignalStats();
                }
            }

            /// <summary>
            /// Polled by Draw every frame: 1000 ms without frames turns the marker on, and it then
            /// stays on for 500 ms of polling after frames resume.
            /// </summary>
            private NoSignalProcessor noSignalProc = new NoSignalProcessor(1000, 500);

            /// <summary>
            /// Draws one frame. It checks the device first: a lost device sleeps 50 ms and skips
            /// the frame, and a device that needs a reset is reset and its surface marked for
            /// re-upload. It then grows the back buffer if needed, draws the video, overlay text,
            /// icons and selection, and presents. The flag parameter is not read.
            /// </summary>
            public void Draw(bool flag = true)
            {
                if (closing)
                    return;

                try
                {
                    var result = graphicDevice.TestCooperativeLevel();

                    if (result != SlimDX.Direct3D9.ResultCode.Success)
                    {
                        if (result == SlimDX.Direct3D9.ResultCode.DeviceLost)
                        {
                            logger.Debug("TestCooperativeLevel: " + result);
                            Thread.Sleep(50);
                        }
                        else if (result == SlimDX.Direct3D9.ResultCode.DeviceNotReset)
                        {
                            logger.Debug("TestCooperativeLevel: " + result);
                            var ok = ReInitDevice();
                            updateSurface = true;

                            if (!ok) logger.Warn("Reinitialize device fail");
                        }
                        else
                        {
                            logger.Error("TestCooperativeLevel: " + result);
                        }

                        return;
                    }

                    UpdateBackBufferSize();
                    ReDrawing = true;

                    graphicDevice.Clear(ClearFlags.ZBuffer | ClearFlags.Target, Color.Black, 1.0f, 0);
                    graphicDevice.BeginScene();

                    if (showMainSurface)
                    {
                        // The texture keeps the last image, so when no new frame is waiting it is
                        // simply drawn again.
                        if (updateSurface)
                            UpdateSurface();

                        // The sprite draws the source rectangle at the origin, so the transform
                        // only needs to scale the view's size to the control and add letterbox
                        // offsets.
                        spriteBatch.Transform = GetViewTransform(ControlRectangle, AspectRatio);

                        // Only the zoomed part of the texture is sampled. The transform above
                        // scales it up to fill the control.
                        var rect = Rectangle.Round(viewRectangle);

                        if (effect != null && EffectsEnabled == true)
                        {
                            effect.SetValue("Contrast", effectParams.Contrast);
                            effect.SetValue("Brightness", effectParams.Brightness);

                            var pass = effect.Begin();

                            // Each pass gets its own sprite Begin and End, so that pass's shaders
                            // apply to the sprite's quad.
                            for (var i = 0; i < pass; ++i)
                            {
                                spriteBatch.Begin(SpriteFlags.AlphaBlend);

                                effect.BeginPass(i);

                                spriteBatch.Draw(mainTexture, rect, Color.White);

                                effect.EndPass();

                                spriteBatch.End();
                            }

                            effect.End();
                        }
                        else
                        {
                            spriteBatch.Begin(SpriteFlags.AlphaBlend);
                            spriteBatch.Draw(mainTexture, rect, Color.White);
                            spriteBatch.End();
                        }

                        // Reset so that the overlays drawn below are placed in plain control
                        // pixels.
                        spriteBatch.Transform = Matrix.Identity;
                    }

                    updateSurface = false;
                    var flagNoSignal = noSignalProc.IsNoSignal();

                    if (ShowPerformLabel && screenFontTexture != null)
                    {
                        var text = perfCounter.GetReport();
                        if (flagNoSignal)
                            text += "\r\n***NOSIGNAL***";

                        // The measured rectangle, at the origin, is used both for the translucent
                        // black backdrop and for the red text.
                        var destRect = screenFont.MeasureString(spriteBatch, text, DrawTextFormat.Top);

                        spriteBatch.Begin(SpriteFlags.AlphaBlend);

                        spriteBatch.Draw(screenFontTexture, destRect, Color.FromArgb(200, Color.Black));
                        screenFont.DrawString(spriteBatch, text, destRect, DrawTextFormat.VerticalCenter, Color.Red);

                        spriteBatch.End();
                    }

                    // Icons are laid out leftwards from the right edge in the order record, mute,
                    // speed. Each DrawIcon call returns the offset for the next icon.
                    int offset = 0;
                    if (ShowRecIcon)
                        offset = DrawIcon("recording", offset);
                    if (ShowMuteIcon)
                        offset = DrawIcon("sound_off", offset);
                    if (!string.IsNullOrEmpty(SpeedBoostIcon))
                        offset = DrawIcon(SpeedBoostIcon, offset);

                    if (!selectionRectangle.IsEmpty)
                    {
                        // The vertices are pre-transformed, so the selection is drawn in control
                        // pixels: a translucent fill first, then an opaque outline. The
                        // one-argument overload takes alpha from selectionColor.
                        DrawFilledRectangle(selectionRectangle, RgbColorToBgrUInt(selectionColor, selectionTransparent));
                        DrawRectangle(selectionRectangle, RgbColorToBgrUInt(selectionColor));
                    }
                    
                    graphicDevice.EndScene();
                    
                    // Windowed, the back buffer is usually larger than the control, so only its
                    // control-sized top-left area is copied to the window.
                    if (IsFullScreen)
                        graphicDevice.Present();
                    else
                        graphicDevice.Present(ControlRectangle, ControlRectangle);

                    perfCounter.UpdatePresentStats();
                }
                catch (Direct3D9Exception ex)
                {
                    // A lost device is only recorded here; TestCooperativeLevel deals with it on
                    // the next Draw. The two codes listed next are logged at debug level and the
                    // frame is skipped. Any other Direct3D error is rethrown and ends the render
                    // loop.
                    if (ex.ResultCode == SlimDX.Direct3D9.ResultCode.DeviceLost)
                    {
                        deviceLost = true;
                        logger.Debug(ex);
                    }
                    else if (ex.ResultCode.Code == -2005530510
                          || ex.ResultCode.Code == -2005530503)
                    {
                        logger.Debug(ex);
                    }
                    else
                    {
                        logger.Error(ex);
                        throw;
                    }
                }
                finally
                {
                    // Cleared even when drawing failed.
                    ReDrawing = false;
                }
            }

            /// <summary>
            /// Only ever grows the back buffer, adding a margin so that small later growth avoids
            /// another reset. Example: 1920x1080 with the control resized to 2000x1100 gives
            /// 2256x1164, then a device reset. The reset also returns the view to the full frame,
            /// so any zoom is lost.
            /// </summary>
            private void UpdateBackBufferSize()
            {
                if (closing)
                    return;

                bool restart = false;
                if (ControlRectangle.Width > presentParams.BackBufferWidth)
                {
                    restart = true;
                    presentParams.BackBufferWidth = ControlRectangle.Width + 256;
                }

                if (ControlRectangle.Height > presentParams.BackBufferHeight)
                {
                    restart = true;
                    presentParams.BackBufferHeight = ControlRectangle.Height + 64;
                }

                if (restart)
                {
                    ReInitDevice();
                    updateSurface = true;
                    logger.Warn("BackBuffer: {0}x{1}", presentParams.BackBufferWidth, presentParams.BackBufferHeight);
                }
            }

            /// <summary>
            /// Example with aspect ratio: a 1920x1080 view (aspect 1.78) in an 800x800 control fits
            /// by width, giving scalex 0.4167, scaley 450/1080 = 0.4167 and top (800-450)/2 = 175.
            /// Without aspect ratio it stretches: scalex 0.4167, scaley 0.7407. In SlimDX's
            /// row-vector convention, the scaling applies before the translation.
            /// </summary>
            private Matrix GetViewTransform(Rectangle ControlRectangle, bool UseAspectRatio)
            {
                var transform = Matrix.Identity;

                // соотношение сторон размера изображения 
                var ViewAspect = viewRectangle.Width / viewRectangle.Height;
                var RenderAspect = ControlRectangle.Width / (float)ControlRectangle.Height;

                if (UseAspectRatio)
                {
                    //default scale
                    var scalex = ControlRectangle.Width / viewRectangle.Width;
                    var scaley = ControlRectangle.Height / viewRectangle.Height;

                    var left = 0f;
                    var top = 0f;

                    if (RenderAspect < ViewAspect)
                    {
                        // вписать по ширине
                        scalex = ControlRectangle.Width / viewRectangle.Width;
                        scaley = (float)(ControlRectangle.Width / ViewAspect) / viewRectangle.Height;
                        top = (ControlRectangle.Height - viewRectangle.Height * scaley) / 2;
                    }
                    else
                    {
                        // вписать по высоте
                        scalex = (float)(ControlRectangle.Height * ViewAspect) / viewRectangle.Width;
                        left = (ControlRectangle.Width - viewRectangle.Width * scalex) / 2;
                        scaley = ControlRectangle.Height / viewRectangle.Height;
                    }

                    transform *= Matrix.Scaling(scalex, scaley, 1f) *
                                 Matrix.Translation(left, top, 0f);
                }
                else
                {
                    var scalex = ControlRectangle.Width / viewRectangle.Width;
                    var scaley = ControlRectangle.Height / viewRectangle.Height;

                    transform *= Matrix.Scaling(scalex, scaley, 1f);
                }

                return transform;
            }

            /// <summary>
            /// Set from the UI thread and cleared by the render loop after calling
            /// ToggleFullScreen.
            /// </summary>
            private bool TogglingFullScreen = false;

            /// <summary>
            /// Queues a change only when the requested mode differs from the current IsFullScreen.
            /// </summary>
            public void SetScreenMode(bool ScreenMode)
            {
                if (this.IsFullScreen != ScreenMode)
                    TogglingFullScreen = true;
            }

            /// <summary>
            /// A handle waiting to be applied. The render loop passes it to UpdateControlHandle and
            /// then clears it.
            /// </summary>
            IntPtr NewHandle = IntPtr.Zero;

            /// <summary>
            /// Passing the current handle queues nothing.
            /// </summary>
            public void SetControlHandle(IntPtr Handle)
            {
                if (Handle != ControlHandle)
                    NewHandle = Handle;
            }

            /// <summary>
            /// For record and mute, a bool parameter sets the icon, and anything else, null
            /// included, toggles it. For speed, an int key found in PlaybackSpeedIcons picks that
            /// icon name. Any other value clears it. Examples: 2 shows the name stored under key 2;
            /// 0 or 5 hides the icon.
            /// </summary>
            public void SetIcon(RendererCommand command, object par)
            {
                switch (command)
                {
                    case RendererCommand.SetRecIcon:
                        var newValue = ShowRecIcon;
                        if (par != null && par is bool)
                            newValue = (bool)par;
                        else
                            newValue = !newValue;
                        ShowRecIcon = newValue;
                        break;
                    
                    case RendererCommand.SetMuteIcon:
                        var newValue2 = ShowMuteIcon;
                        if (par != null && par is bool)
                            newValue2 = (bool)par;
                        else
                            newValue2 = !newValue2;
                        ShowMuteIcon = newValue2;
                        break;

                    case RendererCommand.SetSpeedIcon:
                        var speedBoosticonKey = "";
                        if (par != null && par is int)
                        {
                            var speedValue = (int)par;
                            if (PlaybackSpeedIcons.ContainsKey(speedValue))
                            {
                                speedBoosticonKey = PlaybackSpeedIcons[speedValue];
                            }
                        }
                        SpeedBoostIcon = speedBoosticonKey;
                        logger.Debug("ShowSpeedIcon " + speedBoosticonKey);
                        break;
                }

            }

            /// <summary>
            /// Does the same mapping as the speed case of SetIcon but takes an int directly, so an
            /// unknown step clears the icon.
            /// </summary>
            public void SetSpeedBoostMode(int speedBoost)
            {
                var key = "";
                if (PlaybackSpeedIcons.ContainsKey(speedBoost))
                {
                    key = PlaybackSpeedIcons[speedBoost];
                }
                SpeedBoostIcon = key;
                logger.Debug("ShowSpeedIcon " + key + " speedBoost " + speedBoost);
            }

            /// <summary>
            /// Both adjustments are relative: each call adds Parameters[0] to the current value,
            /// and EffectParameters clamps the result. Example: brightness 0 after twelve calls of
            /// +0.1 stays at 1.0. The parameter must be a boxed float, since unboxing a double
            /// throws. Draw applies the values only while EffectsEnabled is set.
            /// </summary>
            public void Execute(string Command, params object[] Parameters)
            {
                switch (Command)
                {
                case "SetBrightness":
                    if (effect != null)
                    {
                        effectParams.Brightness += (float)Parameters[0];
                    }
                    break;
                case "SetContrast":
                    if (effect != null)
                    {
                        effectParams.Contrast += (float)Parameters[0];
                    }
                    break;
                }
            }

            /// <summary>
            /// Stored as given, in control pixels, and drawn on the next frame. An empty rectangle
            /// hides the selection.
            /// </summary>
            public void Select(Rectangle Rect)
            {
                selectionRectangle = Rect;
            }

            /// <summary>
            /// Rect is in control pixels. With aspect ratio on, it is first clipped to the
            /// letterboxed picture and rescaled as if the picture filled the control, then mapped
            /// into view coordinates. Example: control 1000x500 with a square view puts the picture
            /// at x 250..750, scale 2, so x 300..400 becomes X 100, width 200. For a 1000x1000 view
            /// those become 100 and 200 frame pixels.
            /// </summary>
            public void Zoom(Rectangle Rect)
            {
                // The selection is cleared even when the zoom is rejected below.
                selectionRectangle = new Rectangle();

                if (Rect.IsEmpty)
                {
                    viewRectangle = new RectangleF(0, 0, Width, Height);
                    return;
                }

                if (viewRectangle.IsEmpty)
                    viewRectangle = new RectangleF(0, 0, Width, Height);

                if (AspectRatio == true)
                {
                    var ViewAspect = (float)viewRectangle.Width / viewRectangle.Height;
                    var RenderAspect = ControlRectangle.Width / (float)ControlRectangle.Height;

                    if (RenderAspect > ViewAspect)
                    {
                        var r_w = ControlRectangle.Height * ViewAspect;
                        var v_h = viewRectangle.Height;

                        var left = (ControlRectangle.Width - r_w) / 2;
                        var right = left + r_w;
                        var top = viewRectangle.Y;

                        var scale_x = ControlRectangle.Width / r_w;

                        float x1 = Rect.X;
                        float x2 = x1 + Rect.Width;

                        // A drag that misses the picture horizontally leaves the view as it is.
                        if (x2 < left) return;
                        if (x1 > right) return;

                        // The four cases clip the drag to the picture: spanning both edges takes
                        // the full width, crossing the left edge starts at 0, crossing the right
                        // edge ends at the picture's right edge, and a drag wholly inside is only
                        // scaled.
                        if (x1 < left && x2 > right)
                        {
                            Rect.Width = Convert.ToInt32((right - left) * scale_x);
                            Rect.X = 0;
                        }
                        else if (x1 <= left)
                        {
                            Rect.X = 0;
                            Rect.Width = Convert.ToInt32((Rect.Width - (left - x1)) * scale_x);
                        }
                        else if (x2 >= right)
                        {
                            x1 -= left;
                            Rect.X = Convert.ToInt32(x1 * scale_x);
                            Rect.Width = Convert.ToInt32((right - x1 - left) * scale_x);
                        }
                        else
                        {
                            Rect.X = Convert.ToInt32((x1 - left) * scale_x);
                            Rect.Width = Convert.ToInt32(Rect.Width * scale_x);
                        }
                    }
                    else
                    {
                        var r_h = ControlRectangle.Width / ViewAspect;
                        var v_w = viewRectangle.Width;

                        var top = (ControlRectangle.Height - r_h) / 2;
                        var bottom = top + r_h;
                        var left = viewRectangle.X;

                        var scale_y = ControlRectangle.Height / r_h;

                        float y1 = Rect.Y;
                        float y2 = y1 + Rect.Height;

                        // Same checks as the horizontal case, but for a picture with bars above
                        // and below.
                        if (y2 < top) return;
                        if (y1 > bottom) return;

                        if (y1 < top && y2 > bottom)
                        {
                            Rect.Height = Convert.ToInt32((bottom - top) * scale_y);
                            Rect.Y = 0;
                        }
                        else if (y1 <= top)
                        {
                            Rect.Y = 0;
                            Rect.Height = Convert.ToInt32((Rect.Height - (top - y1)) * scale_y);
                        }
                        else if (y2 >= bottom)
                        {
                            y1 -= top;
                            Rect.Y = Convert.ToInt32(y1 * scale_y);
                            Rect.Height = Convert.ToInt32((bottom - y1 - top) * scale_y);
                        }
                        else
                        {
                            Rect.Y = Convert.ToInt32((y1 - top) * scale_y);
                            Rect.Height = Convert.ToInt32((Rect.Height) * scale_y);
                        }
                    }
                }

                // Rect now counts in control pixels over the whole picture. These ratios turn it
                // into frame pixels relative to the current view.
                var scale_x1 = (float)viewRectangle.Width / ControlRectangle.Width;
                var scale_y1 = (float)viewRectangle.Height / ControlRectangle.Height;

                var x = (float)(Rect.X * scale_x1 + viewRectangle.X);
                var y = (float)(Rect.Y * scale_y1 + viewRectangle.Y);
                var w = (float)(Rect.Width * scale_x1);
                var h = (float)(Rect.Height * scale_y1);

                var min_w = Width / 100f; //при 100 ограничивает зум 1/100 от исходного
                var min_h = Height / 100f;

                // Example: a 1920x1080 frame needs more than 19.2 by 10.8 frame pixels. Anything
                // smaller leaves the view unchanged.
                if (w > min_w && h > min_h)
                    viewRectangle = new RectangleF(x, y, w, h);

                logger.Debug("ViewRectangle: " + viewRectangle);
            }

            /// <summary>
            /// Converts the drag from control pixels into frame pixels and moves the view against
            /// it. Example: a 960x540 view at (100,100) in a 960x540 control, dragged 100 pixels
            /// right, moves to x = 0.
            /// </summary>
            public void Pan(System.Drawing.Point StartPoint, System.Drawing.Point EndPoint)
            {
                if (AspectRatio == true)
                {
                    var ViewAspect = (float)viewRectangle.Width / viewRectangle.Height;
                    var RenderAspect = (float)ControlRectangle.Width / (float)ControlRectangle.Height;
                }

                var scale_x1 = (float)viewRectangle.Width / ControlRectangle.Width;
                var scale_y1 = (float)viewRectangle.Height / ControlRectangle.Height;

                var x = (float)(viewRectangle.X - (EndPoint.X - StartPoint.X) * scale_x1);
                var y = (float)(viewRectangle.Y - (EndPoint.Y - StartPoint.Y) * scale_y1);

                // The view never starts left of, or above, the frame.
                if (x < 0.0) x = 0;
                if (y < 0.0) y = 0;

                // On overflow past the right or bottom edge the coordinate is clamped to the edge.
                if (x + viewRectangle.Width > Width)
                    x = Math.Max(0f, Width - viewRectangle.Width);
                if (y + viewRectangle.Height > Height)
                    y = Math.Max(0f, Height - viewRectangle.Height);

                viewRectangle = new RectangleF(x, y, viewRectangle.Width, viewRectangle.Height);
            }

            /// <summary>
            /// Icons are drawn 1.5 times larger unless their height exceeds 5% of the control
            /// height. Example: 32-pixel icons in a 1920-wide control at scale 1.5, starting from
            /// offset 0, give x = 1920-48-10 = 1862 and a returned offset of 54. The next icon then
            /// lands at x 1808. A missing key returns the offset unchanged.
            /// </summary>
            private int DrawIcon(string name, int rightOffset)
            {
                if (iconsDict.ContainsKey(name))
                {
                    var texture = iconsDict[name];
                    if (texture != null)
                    {
                        var surfareDesc = texture.GetLevelDescription(0);
                        var IconSize = new System.Drawing.Size(surfareDesc.Width, surfareDesc.Height);
                        var ratio = (double)IconSize.Height / ControlRectangle.Height;
                        float scale = 1.5f;
                        if (ratio > 0.05)
                            scale = 1;
                        var padding = 10;

                        //icon coords
                        var x = ControlRectangle.Width - (IconSize.Width + rightOffset / scale)*scale - padding;
                        var y = padding;
                        var z = 0f;
                        rightOffset += (int)((IconSize.Width + 4) * scale);
                        DrawTexture(texture, scale, x, y, z);
                    }
                }

                return rightOffset;
            }

            /// <summary>
            /// Scales the texture about its top-left corner, then places it at (tx, ty). The
            /// transform is reset afterwards for later draws.
            /// </summary>
            private void DrawTexture(Texture texture, float scale, float tx, float ty, float tz)
            {
                spriteBatch.Transform = Matrix.Scaling(scale, scale, 1f) * Matrix.Translation(tx, ty, tz);

                spriteBatch.Begin(SpriteFlags.AlphaBlend);
                spriteBatch.Draw(texture, Color.White);
                spriteBatch.End();

                spriteBatch.Transform = Matrix.Identity;
            }

            /// <summary>
            /// A triangle strip of two triangles uses only the first four vertices: top-left,
            /// top-right, bottom-left, bottom-right. Together they cover the rectangle.
            /// </summary>
            private void DrawFilledRectangle(Rectangle Rectangle, UInt32 Color)
            {
                if (Rectangle.IsEmpty) return;

                var Vertices = new Vertex[5];

                Vertices[0].Position.X = Rectangle.Left;
                Vertices[0].Position.Y = Rectangle.Top;
                Vertices[0].Color = Color;

                Vertices[1].Position.X = Rectangle.Right;
                Vertices[1].Position.Y = Rectangle.Top; 
                Vertices[1].Color = Color;

                Vertices[2].Position.X = Rectangle.Left;
                Vertices[2].Position.Y = Rectangle.Bottom;
                Vertices[2].Color = Color;

                Vertices[3].Position.X = Rectangle.Right;
                Vertices[3].Position.Y = Rectangle.Bottom;
                Vertices[3].Color = Color;

                Vertices[4].Position.X = Rectangle.Left;
                Vertices[4].Position.Y = Rectangle.Top;
                Vertices[4].Color = Color;

                graphicDevice.DrawUserPrimitives(PrimitiveType.TriangleStrip, 0, 2, Vertices);
            }

            /// <summary>
            /// Four line segments through five points, ending back at the starting corner to close
            /// the outline.
            /// </summary>
            private void DrawRectangle(Rectangle Rectangle, UInt32 Color)
            {
                if (Rectangle.IsEmpty) return;

                var Vertices = new Vertex[5];

                Vertices[0].Position.X = Rectangle.Left;
                Vertices[0].Position.Y = Rectangle.Top;
                Vertices[0].Color = Color;

                Vertices[1].Position.X = Rectangle.Right;
                Vertices[1].Position.Y = Rectangle.Top;
                Vertices[1].Color = Color;

                Vertices[2].Position.X = Rectangle.Right;
                Vertices[2].Position.Y = Rectangle.Bottom;
                Vertices[2].Color = Color;

                Vertices[3].Position.X = Rectangle.Left;
                Vertices[3].Position.Y = Rectangle.Bottom;
                Vertices[3].Color = Color;

                Vertices[4].Position.X = Rectangle.Left;
                Vertices[4].Position.Y = Rectangle.Top;
                Vertices[4].Color = Color;

                graphicDevice.DrawUserPrimitives(PrimitiveType.LineStrip, 0, Vertices.Count() - 1, Vertices);
            }

            /// <summary>
            /// Draws one line segment in pre-transformed pixel coordinates.
            /// </summary>
            private void DrawLine(int x1, int y1, int x2, int y2, UInt32 Color)
            {
                Vertex[] vertices = new Vertex[2];

                vertices[0].Position.X = x1;
                vertices[0].Position.Y = y1;
                vertices[0].Color = Color;

                vertices[1].Position.X = x2;
                vertices[1].Position.Y = y2;
                vertices[1].Color = Color;

                graphicDevice.DrawUserPrimitives(PrimitiveType.LineList, 0, 1, vertices);
            }

            /// <summary>
            /// Draws count-1 connected segments. Fewer than two points draw nothing.
            /// </summary>
            private void PolyLine(System.Drawing.Point[] points, UInt32 Color)
            {
                var count = points.Count();
                if (count < 2)
                    return;

                var vertices = new Vertex[count];

                for (int i = 0; i < count; i++)
                {
                    vertices[i].Position.X = points[i].X;
                    vertices[i].Position.Y = points[i].Y;
                    vertices[i].Color = Color;
                }

                graphicDevice.DrawUserPrimitives(PrimitiveType.LineStrip, 0, count - 1, vertices);
            }

            /// <summary>
            /// Copies the buffered frame into the main texture row by row. The locked pitch can
            /// exceed the bytes in a source row, so after each row the stream is moved to the start
            /// of the next texture row. The 32-bit path writes Stride bytes per row and assumes
            /// Stride does not exceed the pitch.
            /// </summary>
            private void UpdateSurface()
            {
                if (closing)
                    return;

                if (!rendering)
                    return;

                int Upsidedown = 0;

                var dataRect = mainSurface.LockRectangle(LockFlags.None);

                int nsourceOffset = imageBuffer.Stride;
                int textureOffset = dataRect.Pitch - nsourceOffset;

                if (imageBuffer.BitsPerPixel == 24)
                {
                    // 24-bit rows are widened to the texture's 4 bytes per pixel (B, G, R, X in
                    // memory); RGB24 rows hold R, G, B, so red and blue swap places.
                    int red = imageBuffer.Fmt == PixelFmt.RGB24 ? 0 : 2;
                    var srcRow = new byte[imageBuffer.Width * 3];
                    var dstRow = new byte[imageBuffer.Width * 4];
                    for (var height = 0; height < imageBuffer.Height; height++)
                    {
                        Marshal.Copy(imageBuffer.Data + height * imageBuffer.Stride, srcRow, 0, srcRow.Length);
                        for (var i = 0; i < imageBuffer.Width; i++)
                        {
                            dstRow[i * 4] = srcRow[i * 3 + 2 - red];
                            dstRow[i * 4 + 1] = srcRow[i * 3 + 1];
                            dstRow[i * 4 + 2] = srcRow[i * 3 + red];
                            dstRow[i * 4 + 3] = 255;
                        }
                        dataRect.Data.Write(dstRow, 0, dstRow.Length);
                        // Moves forward by the unused end of the texture row so that the next row
                        // starts at its own pitch boundary.
                        dataRect.Data.Position = dataRect.Data.Position + dataRect.Pitch - dstRow.Length;
                    }
                }
                else if (Upsidedown != 0)
                {
                    //просто переворачиаем картинку вверх ногами...
                    for (var height = imageBuffer.Height; height > 0; height--)
                    {
                        var offset = (height - 1) * nsourceOffset;
                        dataRect.Data.WriteRange(imageBuffer.Data + offset, nsourceOffset);
                        dataRect.Data.Position = dataRect.Data.Position + textureOffset;
                    }
                }
                else
                {
                    for (var height = 0; height < imageBuffer.Height; height++)
                    {
                        dataRect.Data.WriteRange(imageBuffer.Data + height * imageBuffer.Stride, imageBuffer.Stride);
                        dataRect.Data.Position = dataRect.Data.Position + textureOffset;
                    }
                }

                mainSurface.UnlockRectangle();
            }


            /// <summary>
            /// Runs on the render thread. It releases default-pool resources, points the device at
            /// the new window, resets it and rebuilds. The handle must belong to a WinForms
            /// control. A failed Reset throws out of the render loop and ends it.
            /// </summary>
            private void UpdateControlHandle(IntPtr Handle)
            {
                logger.Debug("OnUpdateControlHandle");

                if (closing)
                    return;

                OnLostDevice();

                presentParams.DeviceWindowHandle = Handle;

                var videoControl = Control.FromHandle(Handle);
                ControlRectangle = videoControl.ClientRectangle;
                ControlHandle = Handle;

                graphicDevice.Reset(presentParams);

                OnDeviceReset();
            }

            private void HandleError(Exception ex)
            {
                OnEventHandle(ex);
            }

            /// <summary>
            /// Errors reach the sink as MediaEventCode.ErrorTool, with the exception as the only
            /// parameter.
            /// </summary>
            private void OnEventHandle(Exception ex)
            {
                logger.Debug("OnEventHandle");

                if (MediaHandler != null)
                    MediaHandler.OnEvent(MediaEventCode.ErrorTool, new[] { ex });
            }

            /// <summary>
            /// Direct3D 9 needs every Pool.Default resource released, and OnLostDevice called on
            /// the sprite, font and effect, before Reset can succeed. Textures and the declaration
            /// are disposed here and rebuilt later by OnDeviceReset.
            /// </summary>
            private void OnLostDevice()
            {
                logger.Debug("OnLostDevice");

                if (closing)
                    return;

                if (mainTexture != null && mainTexture.Disposed == false)
                {
                    mainTexture.Dispose();
                    mainTexture = null;
                }

                if (mainSurface != null && mainSurface.Disposed == false)
                {
                    mainSurface.Dispose();
                    mainSurface = null;
                }

                if (vertexDecl != null && vertexDecl.Disposed == false)
                {
                    vertexDecl.Dispose();
                    vertexDecl = null;
                }

                if (spriteBatch != null)
                    spriteBatch.OnLostDevice();

                if (screenFont != null)
                    screenFont.OnLostDevice();

                if (screenFontTexture != null && screenFontTexture.Disposed == false)
                {
                    screenFontTexture.Dispose();
                    screenFontTexture = null;
                }

                if (effect != null)
                    effect.OnLostDevice();

                DisposeIconsDict();
            }

            /// <summary>
            /// Returns true only when Reset succeeds and the resources are rebuilt. Failures are
            /// logged, not thrown. A lost device is recorded so that the next Draw waits and tries
            /// again.
            /// </summary>
            private bool ReInitDevice()
            {
                logger.Debug("OnReInitDevice");

                if (closing)
                    return false;

                var res = false;
                try
                {
                    OnLostDevice();

                    var result = graphicDevice.Reset(presentParams);
                    if (result.IsSuccess == true)
                    {
                        OnDeviceReset();
                        res = true;
                    }
                    else
                    {
                        logger.Warn("Graphic device reset result: " + result);
                    }
                }
                catch (Direct3D9Exception ex)
                {
                    if (ex.ResultCode == SlimDX.Direct3D9.ResultCode.DeviceLost)
                        deviceLost = true;

                    logger.Warn(ex);
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                }

                return res;
            }

            /// <summary>
            /// Restores the render states, the sprite, font and effect, recreates the textures and
            /// the vertex declaration, and returns the view to the full frame. Any zoom is
            /// therefore lost after every reset.
            /// </summary>
            private void OnDeviceReset()
            {
                logger.Debug("OnDeviceReset");

                SetRendererState();

                if (this.spriteBatch != null)
                    this.spriteBatch.OnResetDevice();

                if (this.screenFont != null)
                    this.screenFont.OnResetDevice();
                
                if (effect != null)
                    effect.OnResetDevice();

                InitializeTextures();

                InitializeVertex();

                viewRectangle = new RectangleF(0, 0, Width, Height);
            }

            /// <summary>
            /// Only raises the flag. The loop stops at its next check, without waking its wait or
            /// freeing buffers.
            /// </summary>
            public void _Close()
            {
                closing = true;
            }

            /// <summary>
            /// Called on the sink's thread from CleanUp, or from a failing Init before any thread
            /// exists. It wakes and joins the render thread before freeing the image buffer and
            /// performance counter, so the loop never reads freed memory.
            /// </summary>
            public void Close()
            {
                closing = true;

                if (renderThread != null && renderThread.IsAlive)
                {
                    WaitEvent.Set();
                    renderThread.Join();
                    renderThread = null;
                }

                if (this.imageBuffer != null)
                {
                    this.imageBuffer.Dispose();
                    this.imageBuffer = null;
                }

                if (this.perfCounter != null)
                {
                    this.perfCounter.Dispose();
                    this.perfCounter = null;
                }
            }

            /// <summary>
            /// Runs in the render loop's finally block. Every object is checked for null and
            /// Disposed, so a partly failed InitDx can still be released.
            /// </summary>
            private void CloseDx()
            {
                if (this.direct3D9 != null && this.direct3D9.Disposed == false)
                {
                    this.direct3D9.Dispose();
                    this.direct3D9 = null;
                }

                if (this.graphicDevice != null && this.graphicDevice.Disposed == false)
                {
                    this.graphicDevice.Dispose();
                    this.graphicDevice = null;
                }

                if (this.mainTexture != null && this.mainTexture.Disposed == false)
                {
                    this.mainTexture.Dispose();
                    this.mainTexture = null;
                }

                if (this.mainSurface != null && this.mainSurface.Disposed == false)
                {
                    this.mainSurface.Dispose();
                    this.mainSurface = null;
                }

                if (this.spriteBatch != null && this.spriteBatch.Disposed == false)
                {
                    this.spriteBatch.Dispose();
                    this.spriteBatch = null;
                }

                if (this.screenFont != null && this.screenFont.Disposed == false)
                {
                    this.screenFont.Dispose();
                    this.screenFont = null;
                }

                if (this.vertexDecl != null && this.vertexDecl.Disposed == false)
                {
                    this.vertexDecl.Dispose();
                    this.vertexDecl = null;
                }

                if (this.screenFontTexture != null && this.screenFontTexture.Disposed == false)
                {
                    this.screenFontTexture.Dispose();
                    this.screenFontTexture = null;
                }

                if (this.effect != null && this.effect.Disposed == false)
                {
                    this.effect.Dispose();
                    this.effect = null;
                }

                DisposeIconsDict();
            }

            /// <summary>
            /// Also empties the dictionary so that the next InitializeTextures loads every icon
            /// again.
            /// </summary>
            private void DisposeIconsDict()
            {
                foreach (var item in iconsDict.Values)
                {
                    if (item != null && !item.Disposed)
                        item.Dispose();
                }

                iconsDict.Clear();
            }

            /// <summary>
            /// Only RGB24 and RGB32 map to a known format. InitializeTextures uses the result only
            /// to reject other formats.
            /// </summary>
            private Format GetTextureFormat(PixelFmt PixFmt)
            {
                var imageFormat = Format.Unknown;
                switch (PixFmt)
                {
                    case PixelFmt.RGB24:
                        imageFormat = Format.R8G8B8;
                        break;
                    case PixelFmt.RGB32:
                        imageFormat = Format.X8R8G8B8;
                        break;
                    default:
                        logger.Warn("Unknown pixel format " + PixFmt);
                        break;
                }

                return imageFormat;
            }

            /// <summary>
            /// Keeps the colour's own alpha. C# prefers this overload for one-argument calls over
            /// the one with an optional parameter.
            /// </summary>
            private uint RgbColorToBgrUInt(Color color)
            {
                return RgbColorToBgrUInt(color, color.A);
            }

            /// <summary>
            /// Packs alpha into the top byte, then blue, green and red in the lowest byte. Example:
            /// blue with alpha 63 gives 0x3FFF0000.
            /// </summary>
            private uint RgbColorToBgrUInt(Color color, byte alpha = 255)
            {
                return (uint)alpha << 24 | ((uint)color.B << 16) | ((uint)(color.G) << 8) | (uint)(color.R);
            }

            /// <summary>
            /// Last composition and vertical-blank counter values read from the desktop compositor.
            /// </summary>
            ulong QpcCompose;
            ulong QpcVBlank;

            /// <summary>
            /// Reads the compositor timing for the whole desktop, since IntPtr.Zero names no
            /// window. It works out how far each counter moved since the previous call and stores
            /// the new readings.
            /// </summary>
            private void ProcessCompositionTiming()
            {
                var t = DwmApi.GetCompositionTimingInfo(IntPtr.Zero);
                if (t != null)
                {
                    var n = t.QpcCompose - this.QpcCompose;
                    var n2 = t.QpcVBlank - this.QpcVBlank;

                    this.QpcCompose = t.QpcCompose;
                    this.QpcVBlank = t.QpcVBlank;
                }
            }

            /// <summary>
            /// Runs on the render thread when SetScreenMode has queued a change of screen mode.
            /// </summary>
            private void ToggleFullScreen()
            {
                OnToggleFullScreen();
            }

            private void OnToggleFullScreen()
            {
            }

            private void OnToggleExclusiveMode()
            {
            }
        }

        /// <summary>
        /// Shader inputs that clamp whatever they are given: brightness to -1..1 (default 0) and
        /// contrast to 0..2 (default 1). Example: setting contrast to 2.5 stores 2.
        /// </summary>
        public class EffectParameters
        {
            private float brightness;
            private float contrast = 1f;

            public float Brightness
            {
                get { return brightness; }
                set
                {
                    if (value < -1f)
                        value = -1f;

                    if (value > 1f)
                        value = 1f;

                    brightness = value;
                }
            }

            public float Contrast
            {
                get { return contrast; }
                set
                {
                    if (value < 0f)
                        value = 0f;

                    if (value > 2f)
                        value = 2f;

                    contrast = value;
                }
            }
        }

        /// <summary>
        /// Tells SetIcon which overlay to change. The sink maps the ShowRecordIcon, ShowMuteIcon
        /// and ShowSpeedIcon commands onto these values.
        /// </summary>
        enum RendererCommand
        {
            SetRecIcon = 0,
            SetMuteIcon = 1,
            SetSpeedIcon = 2
        }
    }
}
