// Stand-in for SlimDX.Direct3D9: a device on a window handle whose surfaces keep their pixels in memory; Present shows nothing.
using System;
using System.Runtime.InteropServices;

namespace SlimDX.Direct3D9
{
    public enum DeviceType { Hardware = 1, Reference = 2, Software = 3 }

    [Flags]
    public enum CreateFlags { None = 0, SoftwareVertexProcessing = 0x20, HardwareVertexProcessing = 0x40, Multithreaded = 0x4 }

    public enum SwapEffect { Discard = 1, Flip = 2, Copy = 3 }

    public enum PresentInterval { Default = 0, One = 1, Immediate = unchecked((int)0x80000000) }

    public enum Format { Unknown = 0, A8R8G8B8 = 21, X8R8G8B8 = 22 }

    public enum Pool { Default = 0, Managed = 1, SystemMemory = 2 }

    [Flags]
    public enum LockFlags { None = 0, Discard = 0x2000 }

    public enum TextureFilter { None = 0, Point = 1, Linear = 2 }

    public class PresentParameters
    {
        public int BackBufferWidth;
        public int BackBufferHeight;
        public Format BackBufferFormat;
        public bool Windowed = true;
        public SwapEffect SwapEffect = SwapEffect.Discard;
        public PresentInterval PresentationInterval;
        public IntPtr DeviceWindowHandle;
    }

    public class Direct3D : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class Device : IDisposable
    {
        private readonly Surface backBuffer;

        public Device(Direct3D direct3D, int adapter, DeviceType deviceType, IntPtr controlHandle, CreateFlags createFlags, PresentParameters presentParameters)
        {
            PresentParameters = presentParameters;
            backBuffer = new Surface(Math.Max(1, presentParameters.BackBufferWidth), Math.Max(1, presentParameters.BackBufferHeight));
        }

        public PresentParameters PresentParameters { get; private set; }

        public Surface GetBackBuffer(int swapChain, int backBuffer)
        {
            return this.backBuffer;
        }

        public void StretchRectangle(Surface source, Surface destination, TextureFilter filter)
        {
        }

        public void Present()
        {
        }

        public void Dispose()
        {
            backBuffer.Dispose();
        }
    }

    public class Surface : IDisposable
    {
        private IntPtr data;
        private readonly int pitch;

        internal Surface(int width, int height)
        {
            pitch = width * 4;
            data = Marshal.AllocHGlobal(pitch * height);
            Height = height;
        }

        public int Height { get; private set; }

        public static Surface CreateOffscreenPlain(Device device, int width, int height, Format format, Pool pool)
        {
            return new Surface(width, height);
        }

        public DataRectangle LockRectangle(LockFlags flags)
        {
            return new DataRectangle(pitch, new DataStream(data, (long)pitch * Height));
        }

        public void UnlockRectangle()
        {
        }

        public void Dispose()
        {
            if (data != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(data);
                data = IntPtr.Zero;
            }
        }
    }
}
