/*
 * Presents frames with Direct3D 9 from a background thread. UpdateData copies a frame into the
 * shared image buffer and raises a flag. The render loop calls Draw every RenderTimeout
 * milliseconds and uploads the buffer only when that flag is set; otherwise it presents the last
 * surface again. Dispose stops the loop and joins the thread before releasing the Direct3D
 * objects.
 */
using System;
using System.Threading;
using MediaLibrary.Common;
using MediaLibraryContracts;
using SlimDX.Direct3D9;

namespace MediaLibrary.Renderers
{
    /// <summary>
    /// Shows the frames on the control through Direct3D 9: each new frame is copied into an
    /// offscreen surface, stretched onto the back buffer and presented, at the renderer's rate.
    /// </summary>
    class SlimDXRenderer : RendererBase
    {
        private Direct3D direct3D;
        private Device device;
        private Surface surface;
        private Thread thread;
        private volatile bool exited;
        private volatile bool updateSurface;

        public SlimDXRenderer(IntPtr Handle, VideoContext Info, IMediaEventHandler MediaHandler)
            : base(Handle, Info, MediaHandler)
        {
            direct3D = new Direct3D();
            // The back buffer takes the control's client size from construction, and vsync is read
            // only here, so setting VSyncEnabled later does not affect this device.
            device = new Device(direct3D, 0, DeviceType.Hardware, Handle, CreateFlags.HardwareVertexProcessing | CreateFlags.Multithreaded,
                new PresentParameters
                {
                    BackBufferWidth = ControlRectangle.Width,
                    BackBufferHeight = ControlRectangle.Height,
                    DeviceWindowHandle = Handle,
                    PresentationInterval = vsyncEnabled ? PresentInterval.One : PresentInterval.Immediate
                });
            // The offscreen surface has the video size in X8R8G8B8, 4 bytes per pixel, and
            // StretchRectangle later scales it to the back buffer.
            surface = Surface.CreateOffscreenPlain(device, Width, Height, Format.X8R8G8B8, Pool.Default);
            thread = new Thread(RenderLoop) { Name = "SlimDXRenderer", IsBackground = true };
            thread.Start();
        }

        private void RenderLoop()
        {
            while (!exited)
            {
                Draw(updateSurface);
                Thread.Sleep(RenderTimeout);
            }
        }

        public override void UpdateData(IntPtr Ptr, int Linesize)
        {
            Buffer.AddData(Ptr, Linesize);
            updateSurface = true;
            perfCounter.UpdateSignalStats();
        }

        public override void Draw(bool UpdateSurface = true)
        {
            // When ReDrawing is already set, the call returns at once, so overlapping calls skip a
            // frame instead of waiting.
            if (ReDrawing || device == null)
                return;
            try
            {
                ReDrawing = true;
                if (UpdateSurface)
                {
                    var rect = surface.LockRectangle(LockFlags.Discard);
                    // The row copy uses the smaller of the surface pitch and the buffer stride, so
                    // it stays inside both rows; e.g. pitch 7936 and stride 7680 copy 7680 bytes
                    // per row.
                    int rowBytes = Math.Min(rect.Pitch, Buffer.Stride);
                    for (int row = 0; row < Buffer.Height; row++)
                        NativeMethods.CopyMemory(rect.Data.DataPointer + row * rect.Pitch, Buffer.Data + row * Buffer.Stride, rowBytes);
                    surface.UnlockRectangle();
                    updateSurface = false;
                }
                device.StretchRectangle(surface, device.GetBackBuffer(0, 0), TextureFilter.Linear);
                device.Present();
                perfCounter.UpdatePresentStats();
            }
            finally
            {
                ReDrawing = false;
            }
        }

        public override void Dispose()
        {
            exited = true;
            if (thread != null)
            {
                // Joining first means the loop cannot touch the device or surface after they are
                // freed.
                thread.Join();
                thread = null;
            }
            if (surface != null)
            {
                surface.Dispose();
                surface = null;
            }
            if (device != null)
            {
                device.Dispose();
                device = null;
            }
            if (direct3D != null)
            {
                direct3D.Dispose();
                direct3D = null;
            }
            base.Dispose();
        }
    }
}
