// Stand-in for the members of SlimDX.Direct3D9 that the plot renderer adds (capabilities, viewport, render targets, locked textures, sprites at a position): accepted, nothing drawn; textures keep their pixels in memory.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace SlimDX.Direct3D9
{
    public enum MultisampleType { None = 0 }

    [Flags]
    public enum DeviceCaps { None = 0, HWTransformAndLight = 0x10000 }

    public enum ImageFileFormat { Bmp = 0, Png = 3 }

    public class Direct3DX9NotFoundException : Exception
    {
    }

    public class Capabilities
    {
        public DeviceCaps DeviceCaps { get; set; }
    }

    public partial class Direct3D
    {
        /// <summary>
        /// Every check succeeds in this stub, unlike Direct3D, which tests the adapter and can
        /// refuse.
        /// </summary>
        public bool CheckDeviceType(int adapter, DeviceType deviceType, Format adapterFormat, Format backBufferFormat, bool windowed, out Result result)
        {
            result = ResultCode.Success;
            return true;
        }

        public bool CheckDepthStencilMatch(int adapter, DeviceType deviceType, Format adapterFormat, Format renderTargetFormat, Format depthStencilFormat, out Result result)
        {
            result = ResultCode.Success;
            return true;
        }

        /// <summary>
        /// The capabilities come back with no flags set, so HWTransformAndLight is never reported,
        /// whatever the adapter supports.
        /// </summary>
        public Capabilities GetDeviceCaps(int adapter, DeviceType deviceType)
        {
            return new Capabilities();
        }
    }

    public class Direct3DEx : Direct3D
    {
    }

    public struct Viewport
    {
        public int X, Y, Width, Height;
        public float MinZ, MaxZ;
    }

    public partial class Device
    {
        public Rectangle ScissorRect { get; set; }
        public Viewport Viewport { get; set; }

        public Result Clear(ClearFlags flags, Color4 color, float z, int stencil) { return ResultCode.Success; }
        public Result SetRenderTarget(int targetIndex, Surface target) { return ResultCode.Success; }
        /// <summary>
        /// Nothing is copied into the destination surface here, unlike Direct3D, which copies the
        /// render target's pixels into it.
        /// </summary>
        public Result GetRenderTargetData(Surface renderTarget, Surface destinationSurface) { return ResultCode.Success; }
    }

    public class DeviceEx : Device
    {
        public DeviceEx(Direct3DEx direct3D, int adapter, DeviceType deviceType, IntPtr controlHandle, CreateFlags createFlags, PresentParameters presentParameters)
            : base(direct3D, adapter, deviceType, controlHandle, createFlags, presentParameters)
        {
        }
    }

    public partial class Surface
    {
        /// <summary>The part rect of the surface's pixels, encoded in the given file format.</summary>
        public static DataStream ToStream(Surface surface, ImageFileFormat format, Rectangle rect)
        {
            DataRectangle pixels = surface.LockRectangle(LockFlags.None);
            byte[] encoded;
            using (Bitmap all = new Bitmap(surface.Width, surface.Height, pixels.Pitch, PixelFormat.Format32bppArgb, pixels.Data.DataPointer))
            using (Bitmap part = all.Clone(Rectangle.Intersect(rect, new Rectangle(0, 0, surface.Width, surface.Height)), PixelFormat.Format32bppArgb))
            using (MemoryStream ms = new MemoryStream())
            {
                part.Save(ms, format == ImageFileFormat.Png ? ImageFormat.Png : ImageFormat.Bmp);
                encoded = ms.ToArray();
            }
            surface.UnlockRectangle();
            IntPtr block = Marshal.AllocHGlobal(encoded.Length);
            Marshal.Copy(encoded, 0, block, encoded.Length);
            return new DataStream(block, encoded.Length);
        }
    }

    public partial class Texture
    {
        /// <summary>
        /// The level is ignored: every level locks the texture's single surface.
        /// </summary>
        public DataRectangle LockRectangle(int level, LockFlags flags)
        {
            return surface.LockRectangle(flags);
        }

        public Result UnlockRectangle(int level)
        {
            return surface.UnlockRectangle();
        }
    }

    public partial class Sprite
    {
        public Result Draw(Texture texture, Vector3? center, Vector3? position, Color4 color) { return ResultCode.Success; }
        public Result Draw(Texture texture, Rectangle? sourceRectangle, Vector3? center, Vector3? position, Color4 color) { return ResultCode.Success; }
    }
}
