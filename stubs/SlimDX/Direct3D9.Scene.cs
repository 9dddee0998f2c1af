// Stand-in for the scene side of SlimDX.Direct3D9 (render states, textures, sprites, vertex declarations): the device accepts them and draws nothing; textures keep their pixels in memory.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace SlimDX.Direct3D9
{
    public enum MultisampleType { None = 0 }

    [Flags]
    public enum Usage { None = 0, RenderTarget = 1, Dynamic = 0x200 }

    [Flags]
    public enum ClearFlags { Target = 1, ZBuffer = 2, Stencil = 4 }

    public enum PrimitiveType { PointList = 1, LineList = 2, LineStrip = 3, TriangleList = 4, TriangleStrip = 5 }

    [Flags]
    public enum SpriteFlags { None = 0, AlphaBlend = 0x10 }

    [Flags]
    public enum DeviceCaps { None = 0, HWTransformAndLight = 0x10000 }

    public enum ImageFileFormat { Bmp = 0, Png = 3 }

    public enum RenderState
    {
        ZEnable, FillMode, ShadeMode, ZWriteEnable, AlphaTestEnable, LastPixel, SourceBlend, DestinationBlend, CullMode,
        DitherEnable, AlphaBlendEnable, FogEnable, SpecularEnable, StencilEnable, Clipping, Lighting, ColorVertex,
        LocalViewer, VertexBlend, PointSize, PointSpriteEnable, MultisampleAntialias, ClipPlaneEnable, BlendOperation,
        ScissorTestEnable, AntialiasedLineEnable, EnableAdaptiveTessellation, SeparateAlphaBlendEnable, SourceBlendAlpha,
        DestinationBlendAlpha, BlendOperationAlpha, DepthBias
    }

    public enum Blend { Zero = 1, One = 2, SourceColor = 3, InverseSourceColor = 4, SourceAlpha = 5, InverseSourceAlpha = 6 }
    public enum BlendOperation { Add = 1, Subtract = 2, ReverseSubtract = 3, Minimum = 4, Maximum = 5 }
    public enum Cull { None = 1, Clockwise = 2, Counterclockwise = 3 }
    public enum FillMode { Point = 1, Wireframe = 2, Solid = 3 }
    public enum ShadeMode { Flat = 1, Gouraud = 2 }
    public enum ZBufferType { DontUseZBuffer = 0, UseZBuffer = 1 }
    public enum VertexBlend { Disable = 0, Weights1 = 1, Weights2 = 2, Weights3 = 3 }
    public enum DeclarationType { Float1 = 0, Float2 = 1, Float3 = 2, Float4 = 3, Color = 4, UByte4N = 8, Unused = 17 }
    public enum DeclarationMethod { Default = 0 }
    public enum DeclarationUsage { Position = 0, Color = 10, PositionTransformed = 9 }

    public static class ResultCode
    {
        public static Result Success { get { return new Result(0); } }
        public static Result DeviceLost { get { return new Result(unchecked((int)0x88760868)); } }
        public static Result DeviceNotReset { get { return new Result(unchecked((int)0x88760869)); } }
        public static Result WasStillDrawing { get { return new Result(unchecked((int)0x8876021C)); } }
    }

    public class Direct3DX9NotFoundException : Exception
    {
    }

    public class Capabilities
    {
        public DeviceCaps DeviceCaps { get; set; }
    }

    public partial class Direct3D
    {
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

    public struct VertexElement
    {
        public static readonly VertexElement VertexDeclarationEnd = new VertexElement(0xFF, 0, DeclarationType.Unused, DeclarationMethod.Default, DeclarationUsage.Position, 0);

        public VertexElement(short stream, short offset, DeclarationType type, DeclarationMethod method, DeclarationUsage usage, byte usageIndex)
        {
            Stream = stream; Offset = offset; Type = type; Method = method; Usage = usage; UsageIndex = usageIndex;
        }

        public short Stream, Offset;
        public DeclarationType Type;
        public DeclarationMethod Method;
        public DeclarationUsage Usage;
        public byte UsageIndex;
    }

    public class VertexDeclaration : IDisposable
    {
        public VertexDeclaration(Device device, VertexElement[] elements)
        {
        }

        public void Dispose()
        {
        }
    }

    public class Effect : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public partial class Device
    {
        public Rectangle ScissorRect { get; set; }
        public Viewport Viewport { get; set; }
        public VertexDeclaration VertexDeclaration { get; set; }

        public Result TestCooperativeLevel()
        {
            return ResultCode.Success;
        }

        public void SetRenderState<T>(RenderState state, T value)
        {
        }

        public void SetRenderTarget(int targetIndex, Surface target)
        {
        }

        public void BeginScene()
        {
        }

        public void EndScene()
        {
        }

        public void Clear(ClearFlags clearFlags, Color4 color, float zdepth, int stencil)
        {
        }

        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, int startIndex, int primitiveCount, T[] data) where T : struct
        {
        }

        public void GetRenderTargetData(Surface renderTarget, Surface destinationSurface)
        {
        }

        public void Present(Rectangle sourceRectangle, Rectangle destinationRectangle)
        {
        }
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
        /// <summary>The part Rect of the surface's pixels, encoded in the given file format.</summary>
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

    public class Texture : IDisposable
    {
        private readonly Surface level0;

        public Texture(Device device, int width, int height, int levelCount, Usage usage, Format format, Pool pool)
        {
            level0 = new Surface(Math.Max(1, width), Math.Max(1, height));
        }

        public bool Disposed { get { return level0.Disposed; } }

        public Surface GetSurfaceLevel(int level)
        {
            return level0;
        }

        public DataRectangle LockRectangle(int level, LockFlags flags)
        {
            return level0.LockRectangle(flags);
        }

        public void UnlockRectangle(int level)
        {
        }

        public void Dispose()
        {
            level0.Dispose();
        }
    }

    public class Sprite : IDisposable
    {
        public Sprite(Device device)
        {
        }

        public Matrix Transform { get; set; }

        public void Begin(SpriteFlags flags)
        {
        }

        public void Draw(Texture texture, Vector3? center, Vector3? position, Color4 color)
        {
        }

        public void Draw(Texture texture, Rectangle? sourceRectangle, Vector3? center, Vector3? position, Color4 color)
        {
        }

        public void End()
        {
        }

        public void Dispose()
        {
        }
    }
}
