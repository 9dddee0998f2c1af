// Stand-in for SlimDX.Direct3D9: a device on a window handle whose surfaces keep their pixels in memory; Present shows nothing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SlimDX.Direct3D9
{
    public enum DeviceType { Hardware = 1, Reference = 2, Software = 3 }

    [Flags]
    public enum CreateFlags { None = 0, FpuPreserve = 0x2, SoftwareVertexProcessing = 0x20, HardwareVertexProcessing = 0x40, Multithreaded = 0x4 }

    public enum SwapEffect { Discard = 1, Flip = 2, Copy = 3 }

    public enum PresentInterval { Default = 0, One = 1, Immediate = unchecked((int)0x80000000) }

    [Flags]
    public enum PresentFlags { None = 0, Video = 0x10 }

    public enum Format { Unknown = 0, R8G8B8 = 20, A8R8G8B8 = 21, X8R8G8B8 = 22, D16 = 80 }

    public enum Pool { Default = 0, Managed = 1, SystemMemory = 2 }

    [Flags]
    public enum Usage { None = 0, RenderTarget = 1, Dynamic = 0x200 }

    [Flags]
    public enum Filter { None = 1, Point = 2, Linear = 3, Default = -1 }

    [Flags]
    public enum LockFlags { None = 0, Discard = 0x2000 }

    public enum TextureFilter { None = 0, Point = 1, Linear = 2 }

    [Flags]
    public enum ClearFlags { None = 0, Target = 1, ZBuffer = 2 }

    [Flags]
    public enum SpriteFlags { None = 0, AlphaBlend = 0x10 }

    [Flags]
    public enum DrawTextFormat { Top = 0, VerticalCenter = 4 }

    public enum PrimitiveType { LineList = 2, LineStrip = 3, TriangleStrip = 5 }

    [Flags]
    public enum ShaderFlags { None = 0 }

    public enum DeclarationType { Float2 = 1, UByte4N = 8, Unused = 17 }

    public enum DeclarationMethod { Default = 0 }

    public enum DeclarationUsage { Position = 0, PositionTransformed = 9, Color = 10 }

    public enum RenderState
    {
        ZEnable = 7, FillMode = 8, ShadeMode = 9, ZWriteEnable = 14, AlphaTestEnable = 15, LastPixel = 16,
        SourceBlend = 19, DestinationBlend = 20, CullMode = 22, DitherEnable = 26, AlphaBlendEnable = 27,
        FogEnable = 28, SpecularEnable = 29, StencilEnable = 52, Clipping = 136, Lighting = 137,
        ColorVertex = 141, LocalViewer = 142, VertexBlend = 151, ClipPlaneEnable = 152,
        PointSize = 154, PointSpriteEnable = 156, MultisampleAntialias = 161, BlendOperation = 171, ScissorTestEnable = 174,
        AntialiasedLineEnable = 176, EnableAdaptiveTessellation = 184, DepthBias = 195,
        SeparateAlphaBlendEnable = 206, SourceBlendAlpha = 207, DestinationBlendAlpha = 208,
        BlendOperationAlpha = 209,
    }

    public enum Blend { Zero = 1, One = 2, SourceColor = 3, SourceAlpha = 5, InverseSourceAlpha = 6 }

    public enum BlendOperation { Add = 1 }

    public enum Cull { None = 1 }

    public enum FillMode { Solid = 3 }

    public enum ShadeMode { Flat = 1, Gouraud = 2 }

    public enum VertexBlend { Disable = 0, Weights3 = 3 }

    public enum ZBufferType { DontUseZBuffer = 0 }

    public static class ResultCode
    {
        public static readonly Result Success = new Result(0);
        public static readonly Result DeviceLost = new Result(unchecked((int)0x88760868));
        public static readonly Result DeviceNotReset = new Result(unchecked((int)0x88760869));
        public static readonly Result WasStillDrawing = new Result(unchecked((int)0x8876021C));
    }

    public class Direct3D9Exception : SlimDXException
    {
        public Direct3D9Exception(Result result) : base(result) { }
    }

    public struct DisplayMode
    {
        public int Width;
        public int Height;
        public Format Format;
    }

    public class AdapterInformation
    {
        public int Adapter { get; internal set; }

        public DisplayMode CurrentDisplayMode
        {
            get
            {
                var bounds = Screen.PrimaryScreen.Bounds;
                return new DisplayMode { Width = bounds.Width, Height = bounds.Height, Format = Format.X8R8G8B8 };
            }
        }
    }

    public class AdapterCollection : List<AdapterInformation>
    {
        public AdapterInformation DefaultAdapter { get { return this[0]; } }
    }

    public class PresentParameters
    {
        public int BackBufferWidth;
        public int BackBufferHeight;
        public Format BackBufferFormat;
        public bool Windowed = true;
        public SwapEffect SwapEffect = SwapEffect.Discard;
        public PresentInterval PresentationInterval;
        public PresentFlags PresentFlags;
        public IntPtr DeviceWindowHandle;
        public Format AutoDepthStencilFormat;
        public MultisampleType Multisample;
        public int MultisampleQuality;
    }

    public partial class Direct3D : ComObject
    {
        public Direct3D()
        {
            // Only one adapter, numbered 0, is listed, and its mode is the primary screen's size
            // with a fixed X8R8G8B8 format, unlike Direct3D, which lists each adapter with its
            // real mode.
            Adapters = new AdapterCollection { new AdapterInformation() };
        }

        public AdapterCollection Adapters { get; private set; }
    }

    public struct VertexElement
    {
        public short Stream;
        public short Offset;
        public DeclarationType Type;
        public DeclarationMethod Method;
        public DeclarationUsage Usage;
        public byte UsageIndex;

        public VertexElement(short stream, short offset, DeclarationType type, DeclarationMethod method, DeclarationUsage usage, byte usageIndex)
        {
            Stream = stream; Offset = offset; Type = type; Method = method; Usage = usage; UsageIndex = usageIndex;
        }

        public static readonly VertexElement VertexDeclarationEnd = new VertexElement(255, 0, DeclarationType.Unused, DeclarationMethod.Default, DeclarationUsage.Position, 0);
    }

    public class VertexDeclaration : ComObject
    {
        public VertexDeclaration(Device device, VertexElement[] elements)
        {
        }
    }

    /// <summary>
    /// Keeps the states it is given; each call succeeds without a screen.
    /// </summary>
    public partial class Device : ComObject
    {
        private readonly Surface backBuffer;
        private readonly Dictionary<RenderState, int> renderStates = new Dictionary<RenderState, int>();

        /// <summary>
        /// The adapter, device type, window handle and flags are ignored; only the back buffer size
        /// is kept, raised to at least 1 by 1.
        /// </summary>
        public Device(Direct3D direct3D, int adapter, DeviceType deviceType, IntPtr controlHandle, CreateFlags createFlags, PresentParameters presentParameters)
        {
            PresentParameters = presentParameters;
            backBuffer = new Surface(Math.Max(1, presentParameters.BackBufferWidth), Math.Max(1, presentParameters.BackBufferHeight));
        }

        public PresentParameters PresentParameters { get; private set; }

        public VertexDeclaration VertexDeclaration { get; set; }

        public Surface GetBackBuffer(int swapChain, int backBuffer)
        {
            return this.backBuffer;
        }

        /// <summary>
        /// Nothing is copied here, unlike Direct3D, which copies and scales the source into the
        /// destination.
        /// </summary>
        public void StretchRectangle(Surface source, Surface destination, TextureFilter filter)
        {
        }

        public Result SetRenderState(RenderState state, int value) { renderStates[state] = value; return ResultCode.Success; }
        public Result SetRenderState(RenderState state, bool value) { return SetRenderState(state, value ? 1 : 0); }
        public Result SetRenderState<T>(RenderState state, T value) where T : struct, IConvertible { return SetRenderState(state, value.ToInt32(null)); }

        /// <summary>
        /// Always Success, so a lost device is never reported, unlike Direct3D, which can return
        /// DeviceLost or DeviceNotReset.
        /// </summary>
        public Result TestCooperativeLevel() { return ResultCode.Success; }
        public Result Clear(ClearFlags flags, Color color, float z, int stencil) { return ResultCode.Success; }
        public Result BeginScene() { return ResultCode.Success; }
        public Result EndScene() { return ResultCode.Success; }
        public Result DrawUserPrimitives<T>(PrimitiveType primitiveType, int startIndex, int primitiveCount, T[] data) where T : struct { return ResultCode.Success; }

        public Result Present()
        {
            return ResultCode.Success;
        }

        public Result Present(Rectangle sourceRectangle, Rectangle destinationRectangle)
        {
            return ResultCode.Success;
        }

        /// <summary>
        /// The back buffer keeps the size it was created with; only the parameters are replaced,
        /// unlike Direct3D, which rebuilds the back buffer.
        /// </summary>
        public Result Reset(PresentParameters presentParameters)
        {
            PresentParameters = presentParameters;
            return ResultCode.Success;
        }

        protected override void Release()
        {
            backBuffer.Dispose();
        }
    }

    public struct SurfaceDescription
    {
        public int Width;
        public int Height;
    }

    public partial class Surface : ComObject
    {
        private IntPtr data;
        private readonly int pitch;

        internal Surface(int width, int height)
        {
            pitch = width * 4;
            data = Marshal.AllocHGlobal(pitch * height);
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }

        /// <summary>
        /// Format and pool are ignored; each surface holds 4 bytes a pixel, so a 10 by 5 surface
        /// has pitch 40 and 200 bytes.
        /// </summary>
        public static Surface CreateOffscreenPlain(Device device, int width, int height, Format format, Pool pool)
        {
            return new Surface(width, height);
        }

        public DataRectangle LockRectangle(LockFlags flags)
        {
            return new DataRectangle(pitch, new DataStream(data, (long)pitch * Height));
        }

        public Result UnlockRectangle()
        {
            return ResultCode.Success;
        }

        protected override void Release()
        {
            if (data != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(data);
                data = IntPtr.Zero;
            }
        }
    }

    public partial class Texture : ComObject
    {
        private readonly Surface surface;

        public Texture(Device device, int width, int height, int levelCount, Usage usage, Format format, Pool pool)
        {
            surface = new Surface(width, height);
        }

        /// <summary>
        /// The image bytes, filters and colour key are ignored: the texture is blank at the given
        /// size, unlike SlimDX, which decodes the image.
        /// </summary>
        public static Texture FromMemory(Device device, byte[] memory, int width, int height, int levelCount, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
        {
            return new Texture(device, width, height, levelCount, usage, format, pool);
        }

        public Surface GetSurfaceLevel(int level)
        {
            return surface;
        }

        public SurfaceDescription GetLevelDescription(int level)
        {
            return new SurfaceDescription { Width = surface.Width, Height = surface.Height };
        }

        protected override void Release()
        {
            surface.Dispose();
        }
    }

    public partial class Sprite : ComObject
    {
        public Sprite(Device device)
        {
        }

        public Matrix Transform { get; set; }

        public Result Begin(SpriteFlags flags) { return ResultCode.Success; }
        public Result End() { return ResultCode.Success; }
        public Result Draw(Texture texture, Color color) { return ResultCode.Success; }
        public Result Draw(Texture texture, Rectangle sourceRectangle, Color color) { return ResultCode.Success; }
        public Result OnLostDevice() { return ResultCode.Success; }
        public Result OnResetDevice() { return ResultCode.Success; }
    }

    public class Font : ComObject
    {
        private readonly System.Drawing.Font font;

        public Font(Device device, System.Drawing.Font font)
        {
            this.font = font;
        }

        public Rectangle MeasureString(Sprite sprite, string text, DrawTextFormat format)
        {
            return new Rectangle(Point.Empty, TextRenderer.MeasureText(text, font));
        }

        /// <summary>
        /// Nothing is drawn; the rectangle's height is returned as the height of the text.
        /// </summary>
        public int DrawString(Sprite sprite, string text, Rectangle rect, DrawTextFormat format, Color color)
        {
            return rect.Height;
        }

        public Result OnLostDevice() { return ResultCode.Success; }
        public Result OnResetDevice() { return ResultCode.Success; }
    }

    /// <summary>
    /// Keeps the values set on it; one pass a technique.
    /// </summary>
    public class Effect : ComObject
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static Effect FromMemory(Device device, byte[] memory, ShaderFlags flags)
        {
            return new Effect();
        }

        public string Technique { get; set; }

        public Result SetValue<T>(string parameter, T value) where T : struct { values[parameter] = value; return ResultCode.Success; }

        /// <summary>
        /// One pass is always reported, and FromMemory ignores the effect bytes, unlike Direct3D,
        /// whose pass count comes from the technique.
        /// </summary>
        public int Begin() { return 1; }
        public Result BeginPass(int pass) { return ResultCode.Success; }
        public Result EndPass() { return ResultCode.Success; }
        public Result End() { return ResultCode.Success; }
        public Result OnLostDevice() { return ResultCode.Success; }
        public Result OnResetDevice() { return ResultCode.Success; }
    }
}
