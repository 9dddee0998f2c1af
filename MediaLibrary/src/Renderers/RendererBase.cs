/*
 * Holds the shared state of video renderers that draw into a window. It records the window's
 * client rectangle and display flags, allocates a native image buffer sized from the video
 * context, and derives the per-frame sleep period from the frame rate. Subclasses implement
 * UpdateData to push a frame into the buffer and Draw to present it; the virtual commands such as
 * Zoom and Pan do nothing here. ImageBuffer owns one block of unmanaged memory, and a lock keeps
 * copying in and freeing from overlapping. Dispose frees the buffer and the performance counter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DirectShowLib;
using MediaLibraryContracts;
using NLog;


using PixelFormat = MediaLibraryContracts.PixelFmt;
using MediaLibrary.Common;
using Ralvidor.Media;

namespace MediaLibrary.Renderers
{
    abstract class RendererBase : IDisposable
    {
        #region protected fields
        protected IMediaEventHandler MediaHandler;
        protected int RenderTimeout;
        protected bool isFullScreen;
        protected bool showPerformLabel;
        protected bool aspectRatio = true;
        protected bool showRecIcon;
        protected bool effectsEnabled;

        protected PerfCounter perfCounter;
        protected ImageBuffer Buffer;

        /// <summary>
        /// Width and Height are the video frame size, not the control size; ControlRectangle holds
        /// the control size.
        /// </summary>
        protected int Width, Height;
        protected VideoContext VideoInfo;
        protected bool vsyncEnabled = true;

        /// <summary>
        /// Volatile, so a Draw on one thread sees the flag set by a Draw on another.
        /// </summary>
        protected volatile bool ReDrawing;

        #endregion

        #region public fields 
        public EffectParameters EffectParams
        { get; protected set; }

        public Rectangle ControlRectangle
        { get; set; }

        public IntPtr ControlHandle
        { get; protected set; }

        public RectangleF ViewRectangle
        { get; set; }

        /// <summary>
        /// In SlimDXRenderer the second argument is the source row stride, passed on to
        /// ImageBuffer.AddData.
        /// </summary>
        public abstract void UpdateData(IntPtr Ptr, int Size);

        public abstract void Draw(bool UpdateSurface = true);
        #endregion


        #region public properties
        /// <summary>
        /// Keeps the last requested rate, even one that SetFps did not apply to the timeout.
        /// </summary>
        private int Fps = 60;

        public void SetFps(int Fps)
        {
            this.Fps = Fps;
            // The fps is stored as given, but the timeout changes only for 1 to 120; e.g. 25 gives
            // 40 ms.
            if (Fps > 0 && Fps <= 120)
                RenderTimeout = (int)(1000.0 / Fps);
        }

        public bool IsFullScreen
        {
            get { return isFullScreen; }
            set { isFullScreen = value; }
        }

        public bool ShowPerformLabel
        {
            get { return showPerformLabel; }
            set { showPerformLabel = value; }
        }

        public bool AspectRatio
        {
            get { return aspectRatio; }
            set { aspectRatio = value; }
        }

        public bool ShowRecIcon
        {
            get { return showRecIcon; }
            set { showRecIcon = value; }
        }

        public bool EffectsEnabled
        {
            get { return effectsEnabled; }
            set { effectsEnabled = value; }
        }
        public bool VSyncEnabled
        {
            get { return vsyncEnabled; }
            set { vsyncEnabled = value; }
        }
        #endregion

        #region constructor/destructor

        public RendererBase(IntPtr Handle, VideoContext Info, IMediaEventHandler MediaHandler)
        {
            ControlHandle = Handle;
            VideoInfo = Info;
            this.MediaHandler = MediaHandler;
            Width = VideoInfo.Width;
            Height = VideoInfo.Height;
            // The buffer is built before the control is looked up, so an oversized video or an
            // unsupported format throws here.
            Buffer = new ImageBuffer(Width, Height, VideoInfo.Format);
            // The handle must belong to a Windows Forms control in this process, since
            // Control.FromHandle returns null otherwise.
            var control = Control.FromHandle(Handle);
            ControlRectangle = control.ClientRectangle;
            // The view starts as the whole frame in video pixels, e.g. 0, 0, 1920, 1080.
            ViewRectangle = new RectangleF(0, 0, Width, Height);
            // Default 60 fps gives a 16 ms period after integer truncation.
            RenderTimeout = (int)(1000.0 / Fps);
            perfCounter = new PerfCounter();
        }

        protected class ImageBuffer : IDisposable
        {
            public readonly PixelFormat Fmt;
            public readonly int Width;
            public readonly int Height;
            public volatile bool Signal;
            private object syncRoot = new object();

            public ImageBuffer(int width, int height, PixelFormat fmt)
            {
                // Sizes are limited to 1..8192 per side before any memory is allocated.
                if (width <= 0 || width > 8192)
                    throw new ArgumentOutOfRangeException("width " + width);
                if (height <= 0 || height > 8192)
                    throw new ArgumentOutOfRangeException("height " + height);
                Width = width;
                Height = height;
                Fmt = fmt;
                // Only YUV420P, YUV422P, YUVA420P and ARGB32 are accepted; any other format
                // reports 0 bits and is refused.
                if (BitsPerPixel == 0)
                    throw new FormatException("Format not suppored " + fmt);
                // Bytes per pixel round up: 24 bits gives 3 and 32 bits gives 4.
                var bytePP = (BitsPerPixel + 7) / 8;
                // Row length rounded up to a multiple of 4 bytes; e.g. width 101 at 3 bytes gives
                // 303, padded to 304.
                Stride = 4 * ((width * bytePP + 3) / 4);
                // Size is Stride * Height, so a 1920 x 1080 ARGB32 buffer takes 7680 * 1080 =
                // 8,294,400 bytes.
                Data = System.Runtime.InteropServices.Marshal.AllocHGlobal(Size);
            }

            public int BitsPerPixel
            {
                get
                {
                    int result = 0;
                    // Planar YUV is sized as 24 or 32 bits per pixel, enough room for later
                    // conversion to packed rows.
                    if (Fmt == PixelFormat.YUV420P || Fmt == PixelFormat.YUV422P)
                        result = 24;
                    else
                    if (Fmt == PixelFormat.YUVA420P || Fmt == PixelFormat.ARGB32)
                        result = 32;
                    return result;
                }
            }

            public int Stride { get; private set; }

            public IntPtr Data { get; private set; }

            public int Size
            {
                // Size follows the current Stride, which AddData replaces with each source stride,
                // so after a narrower source it is smaller than the allocated block.
                get { return Stride * Height; }
            }   

            public void AddData(IntPtr SourceData, int SourceStride)
            {
                if (SourceData == IntPtr.Zero)
                    return;
                lock (syncRoot)
                {
                    // The new block is sized from the source stride; it is only reallocated when
                    // the source rows are wider or no block exists.
                    int size = SourceStride * Height;

                    // After Dispose has zeroed Data, the next AddData allocates a new block rather
                    // than writing through the old pointer.
                    if (Stride < SourceStride || Data == IntPtr.Zero)
                    {
                        if (Data != IntPtr.Zero)
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(Data);

                        // A source stride that is narrower or equal keeps the old block, which
                        // already holds at least SourceStride * Height bytes because Height never
                        // changes.
                        Data = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
                    }
                    Stride = SourceStride;
                    // Size uses the stride just adopted, so it copies SourceStride * Height bytes,
                    // matching the allocation.
                    NativeMethods.CopyMemory(Data, SourceData, Size);
                }
            }

            /// <summary>
            /// Locked with AddData so the block is never freed during a copy; a second call does
            /// nothing.
            /// </summary>
            public void Dispose()
            {
                lock (syncRoot)
                {
                    if (Data != IntPtr.Zero)
                    {
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(Data);
                        Data = IntPtr.Zero;
                    }
                }
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Execute and the virtual commands below are no-ops here; a subclass overrides the ones it
        /// supports.
        /// </summary>
        public virtual void Execute(string Command, params object[] Parameters)
        {
        }
        public virtual void SetScreenMode(bool InFullScreen)
        {
            
        }

        public virtual void SetControlHandle(IntPtr Handle)
        {

        }

        public virtual void Zoom(Rectangle Rect)
        {
        }

        public virtual void Pan(Point StartPoint, Point EndPoint)
        {
        }

        public virtual void Select(Rectangle Rect)
        {
        }

        /// <summary>
        /// May run more than once, since each member is nulled after release and
        /// ImageBuffer.Dispose ignores a repeat.
        /// </summary>
        public virtual void Dispose()
        {
            if (Buffer != null)
            {
                Buffer.Dispose();
                Buffer = null;
            }
            if (perfCounter != null)
            {
                perfCounter.Dispose();
                perfCounter = null;
            }
        }
        #endregion
    }
}
