// Stand-in for XNA Framework 4.0's Microsoft.Xna.Framework.Graphics: a device whose textures keep their data in memory; drawing and Present show nothing.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum GraphicsDeviceStatus { Normal, Lost, NotReset }
    public enum GraphicsProfile { Reach, HiDef }
    public enum PresentInterval { Default, One, Two, Immediate }
    public enum SurfaceFormat { Color }
    public enum DepthFormat { None, Depth16, Depth24, Depth24Stencil8 }
    public enum RenderTargetUsage { DiscardContents, PreserveContents, PlatformContents }
    public enum Blend { One, Zero, SourceAlpha, InverseSourceAlpha, DestinationAlpha, InverseDestinationAlpha }
    public enum BlendFunction { Add, Subtract, ReverseSubtract, Min, Max }
    [Flags]
    public enum ColorWriteChannels { None = 0, Red = 1, Green = 2, Blue = 4, Alpha = 8, All = 15 }
    public enum SpriteSortMode { Deferred, Immediate, Texture, BackToFront, FrontToBack }
    [Flags]
    public enum ClearOptions { Target = 1, DepthBuffer = 2, Stencil = 4 }
    public enum PrimitiveType { TriangleList, TriangleStrip, LineList, LineStrip }

    public class DeviceLostException : Exception
    {
    }

    public class GraphicsAdapter
    {
        public static GraphicsAdapter DefaultAdapter { get; } = new GraphicsAdapter();
    }

    public class PresentationParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public SurfaceFormat BackBufferFormat { get; set; }
        public DepthFormat DepthStencilFormat { get; set; }
        public IntPtr DeviceWindowHandle { get; set; }
        public bool IsFullScreen { get; set; }
        public PresentInterval PresentationInterval { get; set; }
        public int MultiSampleCount { get; set; }
    }

    public class BlendState
    {
        public static readonly BlendState AlphaBlend = new BlendState { ColorSourceBlend = Blend.One, AlphaSourceBlend = Blend.One, ColorDestinationBlend = Blend.InverseSourceAlpha, AlphaDestinationBlend = Blend.InverseSourceAlpha };

        public Blend ColorSourceBlend { get; set; } = Blend.One;
        public Blend ColorDestinationBlend { get; set; } = Blend.Zero;
        public Blend AlphaSourceBlend { get; set; } = Blend.One;
        public Blend AlphaDestinationBlend { get; set; } = Blend.Zero;
        public BlendFunction ColorBlendFunction { get; set; }
        public BlendFunction AlphaBlendFunction { get; set; }
        public ColorWriteChannels ColorWriteChannels { get; set; } = ColorWriteChannels.All;
    }

    public class RasterizerState
    {
        public static readonly RasterizerState CullNone = new RasterizerState();

        public bool ScissorTestEnable { get; set; }
    }

    public class SamplerState
    {
        public static readonly SamplerState LinearClamp = new SamplerState();
    }

    public class DepthStencilState
    {
        public static readonly DepthStencilState None = new DepthStencilState();
    }

    public struct VertexPositionColor
    {
        public Vector3 Position;
        public Color Color;
    }

    public class GraphicsDevice : IDisposable
    {
        public GraphicsDevice(GraphicsAdapter adapter, GraphicsProfile graphicsProfile, PresentationParameters presentationParameters)
        {
            GraphicsProfile = graphicsProfile;
            PresentationParameters = presentationParameters;
        }

        public GraphicsProfile GraphicsProfile { get; private set; }
        public PresentationParameters PresentationParameters { get; private set; }
        /// <summary>
        /// This is always Normal, so the device is never lost or waiting for a reset. In XNA it can
        /// become Lost or NotReset.
        /// </summary>
        public GraphicsDeviceStatus GraphicsDeviceStatus { get { return GraphicsDeviceStatus.Normal; } }
        /// <summary>
        /// These start as CullNone and AlphaBlend. An XNA device starts with CullCounterClockwise
        /// and Opaque.
        /// </summary>
        public RasterizerState RasterizerState { get; set; } = RasterizerState.CullNone;
        public BlendState BlendState { get; set; } = BlendState.AlphaBlend;
        public Rectangle ScissorRectangle { get; set; }

        public void SetRenderTarget(RenderTarget2D renderTarget)
        {
        }

        public void Clear(ClearOptions options, Color color, float depth, int stencil)
        {
        }

        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) where T : struct
        {
        }

        public void Present(Rectangle? sourceRectangle, Rectangle? destinationRectangle, IntPtr overrideWindowHandle)
        {
        }

        public void Dispose()
        {
        }
    }

    public class Texture2D : IDisposable
    {
        private readonly byte[] data;

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height, bool mipMap, SurfaceFormat format)
        {
            GraphicsDevice = graphicsDevice;
            Width = width;
            Height = height;
            data = new byte[width * height * 4];
        }

        public GraphicsDevice GraphicsDevice { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        public void SetData<T>(T[] source) where T : struct
        {
            // Copies as many bytes as both the array and the texture hold, and silently drops the
            // rest. XNA throws when the array's size doesn't match the texture.
            Buffer.BlockCopy(source, 0, data, 0, Math.Min(Buffer.ByteLength(source), data.Length));
        }

        public void GetData<T>(T[] target) where T : struct
        {
            Buffer.BlockCopy(data, 0, target, 0, Math.Min(Buffer.ByteLength(target), data.Length));
        }

        public void Dispose()
        {
        }
    }

    public class RenderTarget2D : Texture2D
    {
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, bool mipMap, SurfaceFormat preferredFormat, DepthFormat preferredDepthFormat, int preferredMultiSampleCount, RenderTargetUsage usage)
            : base(graphicsDevice, width, height, mipMap, preferredFormat)
        {
        }
    }

    public class EffectPass
    {
        public void Apply()
        {
        }
    }

    public class EffectTechnique
    {
        public EffectPass[] Passes { get; } = { new EffectPass() };
    }

    public class BasicEffect : IDisposable
    {
        public BasicEffect(GraphicsDevice device)
        {
        }

        /// <summary>
        /// Alpha starts at 0 and World, View and Projection start as all-zero matrices. XNA's
        /// BasicEffect starts with Alpha 1 and identity matrices.
        /// </summary>
        public float Alpha { get; set; }
        public bool VertexColorEnabled { get; set; }
        public bool PreferPerPixelLighting { get; set; }
        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public EffectTechnique CurrentTechnique { get; } = new EffectTechnique();

        public void Dispose()
        {
        }
    }

    public class SpriteBatch : IDisposable
    {
        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            GraphicsDevice = graphicsDevice;
        }

        public GraphicsDevice GraphicsDevice { get; private set; }

        /// <summary>
        /// No Begin/End pairing is checked here. XNA throws on a Draw outside Begin and End, and on
        /// a second Begin.
        /// </summary>
        public void Begin()
        {
        }

        public void Begin(SpriteSortMode sortMode, BlendState blendState, SamplerState samplerState, DepthStencilState depthStencilState, RasterizerState rasterizerState)
        {
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color)
        {
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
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
