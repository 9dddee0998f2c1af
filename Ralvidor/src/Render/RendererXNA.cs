/*
 * Draws with XNA. CreateDevice builds a window-bound GraphicsDevice sized to the configured back
 * buffer, plus a vertex-colour BasicEffect, two blend states and a SpriteBatch. CreateBackBuffer
 * then adds an offscreen render target of the same size. Between CaptureGraphicContext and
 * ReleaseGraphicContext, Fill, Line and PolyLine write into that target through one shared vertex
 * array, using the colours last stored by SetPen and SetBrush and the blend state those calls put
 * on the device. Once the context is released, Drop copies chosen strips of the target to the
 * window and presents them. GetBitmap reads the same target back into a System.Drawing bitmap.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

using XNA=Microsoft.Xna.Framework.Graphics;
using XNAGame=Microsoft.Xna.Framework;

using Ralvidor.Win32API;

using CommonData=Ralvidor.CommonData;


namespace Ralvidor.Render {
	/// <summary>
	/// Класс графического устройства на основе XNA
	/// </summary>
	internal class RendererXNA : RendererDirectXBase {

		/// <summary>
		/// Конструктор
		/// </summary>
		public RendererXNA() {
			this.platformType=CommonData.RendererType.XNA;
			}

		//------------------------------------------------
		#region Device State
		//------------------------------------------------

		/// <summary>
		/// Get device state
		/// </summary>
		/// <returns></returns>
		internal override RendererState GetState_() {
			// Maps the XNA device status onto RendererState; any status not listed here becomes
			// Unknown.
			switch(this.graphicsDevice.GraphicsDeviceStatus) {
				case XNAGame.Graphics.GraphicsDeviceStatus.Normal:
					return RendererState.OK;
				case XNAGame.Graphics.GraphicsDeviceStatus.NotReset:
					return RendererState.NotReset;
				case XNAGame.Graphics.GraphicsDeviceStatus.Lost:
					return RendererState.Lost;
				default:
					return RendererState.Unknown;
				}
			}

		#endregion

		#region Device access
		//-------------------------------------------------------
		/// <summary>
		/// XNA GraphicsDevice
		/// </summary>
		/// 
		internal XNA.GraphicsDevice graphicsDevice { get; private set; }

		/// <summary>
		/// Kept from CreateDevice because CreateBackBuffer and Drop read the buffer size, format
		/// and multisample count from it.
		/// </summary>
		private XNA.PresentationParameters _presentParameters=null;
		private XNA.BasicEffect effect=null;
		private XNA.SpriteBatch spritebatch=null;
		/// <summary>
		/// One scratch vertex array is reused by Fill, Line and PolyLine, so its length
		/// RenderPointsMax is the most points a single PolyLine can draw.
		/// </summary>
		private XNA.VertexPositionColor[] data=new XNA.VertexPositionColor[RenderPointsMax];

		private const int RenderPointsMax=8000;
		/// <summary>
		/// Базовое значение размера экрана (до которого не требуется адаптация)
		/// </summary>
		public const int ResolutionBaseMax=2048;
		/// <summary>
		/// Предельное значение размера экрана
		/// </summary>
		public const int ResolutionMax=4096;

		/// <summary>
		/// Both blend states are built once in CreateDevice; SetPen and SetBrush only choose
		/// between them.
		/// </summary>
		private XNA.BlendState SolidBlendState;
		private XNA.BlendState AntialiasedBlendState;

		/// <summary>
		/// Declared as Texture2D but created as a RenderTarget2D in CreateBackBuffer and cast back
		/// where it is bound as a target or drawn by Drop.
		/// </summary>
		private XNA.Texture2D _backbuffertexture=null;

		XNA.BlendState CurrentBlendState=new XNA.BlendState();
		/// <summary>
		/// SetClip saves the device's rasterizer state here so that ResetClip can put it back.
		/// </summary>
		XNA.RasterizerState OldRasterizerState=null;
		XNA.RasterizerState CurrentRasterizerState=null;

		/// <summary>
		/// These hold colours already premultiplied by FromNonPremultiplied; they are written into
		/// every vertex that the primitive calls emit.
		/// </summary>
		internal XNAGame.Color PenColor;
		internal XNAGame.Color BrushColor;
		#endregion

		//------------------------------------------------------------
		#region Device management
		//------------------------------------------------------------

		private XNA.BlendState GetAntialiasedBlendState() {
			//
			XNA.BlendState AntialiasedBlendState=new  XNA.BlendState();
			AntialiasedBlendState.ColorWriteChannels=XNA.ColorWriteChannels.All;
			// The colour blend weights source by its alpha and destination by inverse source
			// alpha.
			AntialiasedBlendState.ColorDestinationBlend=XNA.Blend.InverseSourceAlpha;
			// Source is weighted by its alpha and destination by one minus that alpha, added
			// together.
			AntialiasedBlendState.ColorSourceBlend=XNA.Blend.SourceAlpha;
			AntialiasedBlendState.ColorBlendFunction=XNA.BlendFunction.Add;
			// On the HiDef profile the alpha channel uses ReverseSubtract.
			AntialiasedBlendState.AlphaBlendFunction=XNA.BlendFunction.ReverseSubtract;
			// On any profile other than HiDef, the alpha blend copies the colour settings, so both
			// channels blend identically.
			if(graphicsDevice.GraphicsProfile!=XNAGame.Graphics.GraphicsProfile.HiDef) {
				AntialiasedBlendState.AlphaDestinationBlend=AntialiasedBlendState.ColorDestinationBlend;
				AntialiasedBlendState.AlphaSourceBlend=AntialiasedBlendState.ColorSourceBlend;
				AntialiasedBlendState.AlphaBlendFunction=AntialiasedBlendState.ColorBlendFunction;
				}
			return AntialiasedBlendState;
			}

		/// <summary>
		/// Create
		/// </summary>
		protected override void CreateDevice() {
			//
			base.CreateDevice();
			RendererBase.CheckRemoteSession();
			this.CheckTier();
			//
			XNAGame.Graphics.GraphicsProfile xnagp=XNAGame.Graphics.GraphicsProfile.Reach;
			//
			Size bbs=this.LocalParameters.BackBufferSize;
			//
			if(bbs.Width>RendererXNA.ResolutionMax || bbs.Height>RendererXNA.ResolutionMax) {
				// A back buffer wider or taller than 4096 is rejected before any device exists;
				// for example 5000x1000 throws ResolutionNotSupported.
				throw new RendererException(Renderer_CoreErrorCode.ResolutionNotSupported);
				}
			//
			this._presentParameters=new XNA.PresentationParameters {
					BackBufferWidth=bbs.Width,
					BackBufferHeight=bbs.Height,
					DeviceWindowHandle=this.Owner.Handle,
					IsFullScreen=false
					};
			// With frame synchronization on, Present waits for one vertical retrace; with it off,
			// it presents immediately.
			if(LocalParameters.FrameSynchronization) {
				this._presentParameters.PresentationInterval=XNAGame.Graphics.PresentInterval.One;
				}
			else {
				this._presentParameters.PresentationInterval=XNAGame.Graphics.PresentInterval.Immediate;
				}
			// Line antialiasing is achieved by asking for 16 multisamples; otherwise multisampling
			// is off.
			if(LocalParameters.LineAntialiasing)	this._presentParameters.MultiSampleCount=16;
			else this._presentParameters.MultiSampleCount=0;
			//
			xnagp=XNAGame.Graphics.GraphicsProfile.Reach;
			// Reach is used by default, and HiDef only when either side exceeds 2048; for example
			// 1920x1080 stays Reach, while 2560x1440 switches to HiDef.
			if(bbs.Width>RendererXNA.ResolutionBaseMax || bbs.Height>RendererXNA.ResolutionBaseMax) {
				xnagp=XNAGame.Graphics.GraphicsProfile.HiDef;
				}

			try {
				// Any failure on the default adapter is rethrown as DeviceCreatefailed, carrying
				// the original message.
				this.graphicsDevice=new XNA.GraphicsDevice(XNA.GraphicsAdapter.DefaultAdapter,xnagp,this._presentParameters);
				}
			catch(Exception x) {
				throw new RendererException(Renderer_CoreErrorCode.DeviceCreatefailed,x.Message);
				}
			// VertexColorEnabled makes each vertex's Color the drawn colour. The view looks from
			// z=-1 toward the origin with "up" pointing down the y axis, which flips y.
			this.effect=new XNA.BasicEffect(this.graphicsDevice) {
				Alpha=1.0f,
				VertexColorEnabled=true,
				PreferPerPixelLighting=true,
				World=XNAGame.Matrix.Identity,
				View=XNAGame.Matrix.CreateLookAt(XNAGame.Vector3.Forward,XNAGame.Vector3.Zero,XNAGame.Vector3.Down)
				};
			//
			XNAGame.Matrix targetMatrix;
			// With the flipped view, this projection plus the (-1,1) translation maps pixel
			// coordinates directly. For an 800x600 buffer, x=0 gives -1 (left edge), x=400 gives
			// 0, y=0 gives +1 (top) and y=600 gives -1 (bottom).
			targetMatrix=XNAGame.Matrix.CreateOrthographic((float)this._presentParameters.BackBufferWidth,(float)this._presentParameters.BackBufferHeight,0,1);
			targetMatrix.Translation=new XNAGame.Vector3(-1,1,0);
			this.effect.Projection=targetMatrix;
			//
			this.SolidBlendState=new XNA.BlendState();
			// Source One with destination InverseSourceAlpha composes premultiplied colours; a
			// fully opaque colour simply replaces what is underneath.
			this.SolidBlendState.ColorSourceBlend=XNA.Blend.One;
			this.SolidBlendState.ColorDestinationBlend=XNA.Blend.InverseSourceAlpha;
			this.SolidBlendState.AlphaSourceBlend=this.SolidBlendState.ColorSourceBlend;
			this.SolidBlendState.AlphaDestinationBlend=this.SolidBlendState.ColorDestinationBlend;
			//
			this.AntialiasedBlendState=this.GetAntialiasedBlendState();

			//

			this.spritebatch=new XNA.SpriteBatch(this.graphicsDevice);
			this.spritebatch.Begin();
			this.spritebatch.End();

			//
			LocalParameters.LineWidth=1;
			// Publishes the line width and alpha-blending capability of this renderer to the
			// shared parameters.
			LocalParameters.AdvancedAlphaBlending=true;
			//
			this.initialized=true;
			}

		/// <summary>
		/// Destroy
		/// </summary>
		protected override void DestroyDevice() {
			// Resources are released after the base class, in the order sprite batch, effect,
			// device. Each field is set to null, so a repeated call skips them.
			base.DestroyDevice();
			//
			if(this.spritebatch!=null) {
				this.spritebatch.Dispose();
				this.spritebatch=null;
				}
			if(this.effect!=null) {
				this.effect.Dispose();
				this.effect=null;
				}
			if(this.graphicsDevice!=null) {
				this.graphicsDevice.Dispose();
				this.graphicsDevice=null;
				}
			//
			}

		#endregion

		//--------------------------------------------------------------
		#region Graphic resources management
		//--------------------------------------------------------------

		/// <summary>
		/// Create
		/// </summary>
		/// <param name="bitmap"></param>
		/// <returns></returns>
		public override GraphicResource CreateGraphicResource(Bitmap bitmap) {
			// A null bitmap yields an empty, undeployed resource that DeployGraphicResource can
			// fill later.
			GraphicResourceXNA resource=new GraphicResourceXNA();
			if(bitmap!=null)	this.DeployGraphicResource(resource,bitmap);
			else {
				resource.Width=0;
				resource.Height=0;
				resource.texture=null;
				resource.Deployed=false;
				}
			return resource;
			}

		/// <summary>
		/// Deploy
		/// </summary>
		public override bool DeployGraphicResource(GraphicResource res,Bitmap bitmap) {
			// Only XNA resources are handled; any other type is left untouched and false is
			// returned.
			if(res is GraphicResourceXNA) {
				GraphicResourceXNA resource=res as GraphicResourceXNA;
				// Cleared first so that an exception while converting the bitmap leaves the
				// resource marked undeployed.
				resource.Deployed=false;
				//
				resource.texture=RendererXNA.BitmapToTexture2D(this.graphicsDevice,bitmap);
				resource.Width=bitmap.Width;
				resource.Height=bitmap.Height;
				//
				resource.Deployed=true;
				return true;
				}
			return false;
			}

		/// <summary>
		/// Obliterate
		/// </summary>
		public override void ObliterateGraphicResource(GraphicResource res) {
			// Null or undeployed resources are ignored. Deployed is cleared before the texture is
			// disposed, so a second call returns at once.
			if(res==null)	return;
			if(res.Deployed) {
				res.Deployed=false;
				//
				if(res is GraphicResourceXNA) {
					GraphicResourceXNA resource=res as GraphicResourceXNA;
					if(resource!=null) {
						if(resource.texture!=null) {
							// The texture is disposed and its reference dropped.
							resource.texture.Dispose();
							resource.texture=null;
							}
						}
					resource.Width=0;
					resource.Height=0;
					//
					}
				}
			}

		#endregion

		//-------------------------------------------------------------
		#region Rendering resources management
		//-------------------------------------------------------------

		/// <summary>
		/// Create backbuffer
		/// </summary>
		public override void CreateBackBuffer() {
			//
			int sizex=this._presentParameters.BackBufferWidth;
			int sizey=this._presentParameters.BackBufferHeight;
			//
			try {
				// The target copies the presentation buffer's size, formats and multisample count.
				// On failure the whole device is destroyed before throwing, leaving the renderer
				// without a device.
				this._backbuffertexture=new Microsoft.Xna.Framework.Graphics.RenderTarget2D(this.graphicsDevice,sizex,sizey,false,this._presentParameters.BackBufferFormat,this._presentParameters.DepthStencilFormat,this._presentParameters.MultiSampleCount,XNA.RenderTargetUsage.PlatformContents);
				this.BackBufferArea=new Rectangle(0,0,sizex,sizey);
				}
			catch(Exception x) {
				this.DestroyDevice();
				throw new RendererException(Renderer_CoreErrorCode.BackBufferCreatefailed,x.Message);
				}
			}

		/// <summary>
		/// Destroy backbuffer
		/// </summary>
		public override void DestroyBackBuffer() {
			// After the first call the field is null, so repeated calls do nothing.
			if(_backbuffertexture!=null) {
				_backbuffertexture.Dispose();
				_backbuffertexture=null;
				}
			}

		//------------------------------------------------------------
		#endregion

		#region Clip rects
		//------------------------------------------------------------

		/// <summary>
		/// Установить область отсечения
		/// </summary>
		public override void SetClip() {
			//
			if(this.ClipArea!=System.Drawing.Rectangle.Empty) {
				// Clipping is applied only when ClipArea is set and ValidateClipArea returns a
				// non-empty rectangle. It enables the scissor test and sets the scissor rectangle
				// on the shared device.
				Rectangle rect=this.ValidateClipArea(this.ClipArea);
				if(rect!=Rectangle.Empty) {	
					this.OldRasterizerState=this.graphicsDevice.RasterizerState;
					this.CurrentRasterizerState=new XNA.RasterizerState {
						ScissorTestEnable=true
						};
					this.graphicsDevice.RasterizerState=this.CurrentRasterizerState;
					this.spritebatch.GraphicsDevice.ScissorRectangle=new Microsoft.Xna.Framework.Rectangle(rect.Left,rect.Top,rect.Width,rect.Height);
					}
				}

			}

		/// <summary>
		/// Сбросить область отсечения
		/// </summary>
		public override void ResetClip() {
			//
			if(this.ClipArea!=System.Drawing.Rectangle.Empty) {
				// Runs only while ClipArea is still non-empty, so ClipArea must not be cleared
				// between SetClip and ResetClip or the scissor state stays in place.
				if(this.OldRasterizerState!=null) {
					this.CurrentRasterizerState=this.OldRasterizerState;
					this.graphicsDevice.RasterizerState=this.CurrentRasterizerState;
					}
				this.spritebatch.GraphicsDevice.ScissorRectangle=XNAGame.Rectangle.Empty;
				}
			}

		#endregion

		#region Captured context

		/// <summary>
		/// Сapture(input argument not used)
		/// </summary>
		public override void CaptureGraphicContext(int Index) {
			// While the device is NotReset or Lost, capture is silently skipped; Captured stays
			// false, so Fill, Line and PolyLine draw nothing.
			if(!this.Captured) {
				if(this.graphicsDevice.GraphicsDeviceStatus==XNAGame.Graphics.GraphicsDeviceStatus.NotReset) {
					return;
					}
				if(this.graphicsDevice.GraphicsDeviceStatus==XNAGame.Graphics.GraphicsDeviceStatus.Lost) {
					return;
					}
				// Drawing is redirected to the offscreen target, and the effect pass is applied so
				// that primitives use its pixel-space projection.
				this.graphicsDevice.SetRenderTarget((XNA.RenderTarget2D)this._backbuffertexture);
				this.effect.CurrentTechnique.Passes[0].Apply();
				this.Captured=true;
				}
			}

		/// <summary>
		/// Release(input argument not used)
		/// </summary>
		public override void ReleaseGraphicContext(int Index) {
			// Unbinding the target returns the device to its own back buffer, which is where Drop
			// composes the frame.
			if(this.Captured) {
				this.Captured=false;
				this.graphicsDevice.SetRenderTarget(null);

				}
			}

		#endregion

		//---------------------------------------------------------------
		#region Rendering interface
		//---------------------------------------------------------------

		/// <summary>
		/// Установить цвет рисовательного пера
		/// </summary>
		/// <param name="color"></param>
		public override void SetPen(uint color,ColorCombinationMode Mode,PenLineStyle lineStyle = PenLineStyle.Solid) {
			//
			uint a=(color&0xFF000000)>>24;
			// The colour is split as 0xAARRGGBB bytes but passed on as (b,g,r,a), swapping red and
			// blue. For example, 0xFF0000FF comes out as opaque red.
			uint r=(color&0x00FF0000)>>16;
			uint g=(color&0x0000FF00)>>8;
			uint b=(color&0x000000FF);
			// SemiTransparent forces alpha to 176. FromNonPremultiplied then scales each channel,
			// so a red of 255 becomes 176. The antialiased blend is used only when line
			// antialiasing is enabled.
			if(Mode==ColorCombinationMode.SemiTransparent) {
				a=176;
				this.graphicsDevice.BlendState=this.SolidBlendState;
				}
			//
			else if(Mode==ColorCombinationMode.AntiAliased && LocalParameters.LineAntialiasing) {
				this.graphicsDevice.BlendState=this.AntialiasedBlendState;
				}
			else {
				this.graphicsDevice.BlendState=this.SolidBlendState;
				}
			//
			this.PenColor=XNAGame.Color.FromNonPremultiplied((int)b,(int)g,(int)r,(int)a);
			}

		/// <summary>
		/// Установить цвет кисти
		/// </summary>
		/// <param name="color"></param>
		public override void SetBrush(uint color,ColorCombinationMode Mode) {
			//
			uint a=(color&0xFF000000)>>24;
			// The same red/blue swap as SetPen applies; fills always use the solid blend.
			uint r=(color&0x00FF0000)>>16;
			uint g=(color&0x0000FF00)>>8;
			uint b=(color&0x000000FF);
			//
			this.graphicsDevice.BlendState=this.SolidBlendState;
			this.BrushColor=XNAGame.Color.FromNonPremultiplied((int)b,(int)g,(int)r,(int)a);
			}

		/// <summary>
		/// Очистить рилинг(backbuffer) цветом кисти
		/// </summary>
		public override void Purge() {
			// Clears whichever render target is bound at the moment (the offscreen target while
			// captured) with the last brush colour, so SetBrush must be called first.
			this.graphicsDevice.Clear(XNA.ClearOptions.Target,this.BrushColor,0,0);
			}

		/// <summary>
		/// Залить прямоугольник
		/// </summary>
		public override void Fill(int x1,int y1,int x2,int y2) {
			if(this.Captured) {
				// Four corners in strip order form two triangles that cover x1..x2 by y1..y2 in
				// pixel coordinates.
				this.data[0].Position.X=x1;this.data[0].Position.Y=y1;this.data[0].Color=this.BrushColor;
				this.data[1].Position.X=x2;this.data[1].Position.Y=y1;this.data[1].Color=this.BrushColor;
				this.data[2].Position.X=x1;this.data[2].Position.Y=y2;this.data[2].Color=this.BrushColor;
				this.data[3].Position.X=x2;this.data[3].Position.Y=y2;this.data[3].Color=this.BrushColor;
				this.graphicsDevice.DrawUserPrimitives<XNA.VertexPositionColor>(XNA.PrimitiveType.TriangleStrip,this.data,0,2);
				}
			}

		/// <summary>
		/// Нарисовать линию
		/// </summary>
		public override void Line(int x1,int y1,int x2,int y2) {
			if(this.Captured) {
				// A LineList with one primitive draws a single segment between the two vertices.
				this.data[0].Position.X=x1;this.data[0].Position.Y=y1;this.data[0].Color=this.PenColor;
				this.data[1].Position.X=x2;this.data[1].Position.Y=y2;this.data[1].Color=this.PenColor;
				this.graphicsDevice.DrawUserPrimitives<XNA.VertexPositionColor>(XNA.PrimitiveType.LineList,this.data,0,1);
				}
			}

		/// <summary>
		/// Нарисовать ломаную линию
		/// </summary>
		/// <param name="points"></param>
		/// <param name="Count"></param>
		public override void PolyLine(Win32.POINT[] points,int Count) {
			if(this.Captured) {
				// At most 8000 points are drawn, and fewer than two draw nothing. A LineStrip of
				// Count points has Count-1 segments; for example, 5 points make 4 segments.
				if(Count>RenderPointsMax)	Count=RenderPointsMax;
				if(Count<2)	return;
				for(int pt=0;pt<Count;pt++) {
					this.data[pt].Position.X=points[pt].x;
					this.data[pt].Position.Y=points[pt].y;
					this.data[pt].Color=this.PenColor;
					}
				this.graphicsDevice.DrawUserPrimitives<XNA.VertexPositionColor>(XNA.PrimitiveType.LineStrip,this.data,0,Count-1);
				}
			}

		/// <summary>
		/// Вставить графический ресурс
		/// </summary>
		/// <param name="res"></param>
		/// <param name="X"></param>
		/// <param name="Y"></param>
		public override void PasteGraphicResource(GraphicResource res,int X,int Y) {
			// A resource that is not an XNA resource is ignored; the white tint leaves the
			// texture's colours unchanged.
			GraphicResourceXNA resource=res as GraphicResourceXNA;
			if(resource!=null) {
				//
				this.spritebatch.Begin();
				this.spritebatch.Draw(resource.texture,new Microsoft.Xna.Framework.Vector2(X,Y),XNAGame.Color.White);
				this.spritebatch.End();

				// SpriteBatch uses its own effect while drawing, so the BasicEffect pass is
				// reapplied for later primitive calls.
				this.effect.CurrentTechnique.Passes[0].Apply();
				}
			}

		/// <summary>
		/// Вставить участок графического ресурса
		/// </summary>
		/// <param name="res"></param>
		/// <param name="X"></param>
		/// <param name="Y"></param>
		/// <param name="rect"></param>
		public override void PasteGraphicResource(GraphicResource res,int X,int Y,Rectangle rect) {
			GraphicResourceXNA resource=res as GraphicResourceXNA;
			if(resource!=null) {
				//
				this.spritebatch.Begin();
				// Copies only the given region of the texture, at its own size, to X,Y.
				XNAGame.Rectangle rectsource=new XNAGame.Rectangle(rect.Left,rect.Top,rect.Width,rect.Height);
				this.spritebatch.Draw(resource.texture,new Microsoft.Xna.Framework.Vector2(X,Y),rectsource,XNAGame.Color.White);
				this.spritebatch.End();

				this.effect.CurrentTechnique.Passes[0].Apply();
				}
			}

		#endregion

		//-------------------------------------------------------------
		#region Graphic functions
		//-------------------------------------------------------------

		/// <summary>
		/// Обвалить рилинг(backbuffer) на экран
		/// </summary>
		/// <returns></returns>
		public override bool Drop(Rectangle PrimaryRect,int PrimaryOffset,Rectangle SecondaryRect,int SecondaryOffset) {
			// Works only after the context has been released; while it is still captured, false is
			// returned. A lost device is waited on for 100 ms, and any other error is written to
			// the console. Both cases still return true.
			if(!this.Captured) {
				try {
					XNAGame.Graphics.RenderTarget2D backbuffer=this._backbuffertexture as XNAGame.Graphics.RenderTarget2D;
					if(this.graphicsDevice.GraphicsDeviceStatus==XNAGame.Graphics.GraphicsDeviceStatus.Lost) {
						throw new XNA.DeviceLostException();
						}
					//
					XNAGame.Graphics.GraphicsDeviceStatus devicestate=this.graphicsDevice.GraphicsDeviceStatus;
				

					// Each strip is copied at the same size and the same y. Only the source x
					// moves: for example, PrimaryRect (100,0,300,200) with PrimaryOffset 500 takes
					// back-buffer columns 500..800 and places them at 100..400.
					this.spritebatch.Begin(XNA.SpriteSortMode.Texture,XNAGame.Graphics.BlendState.AlphaBlend,XNAGame.Graphics.SamplerState.LinearClamp,XNAGame.Graphics.DepthStencilState.None,XNAGame.Graphics.RasterizerState.CullNone);
					this.spritebatch.Draw(backbuffer,new XNAGame.Rectangle(PrimaryRect.X,PrimaryRect.Y,PrimaryRect.Width,PrimaryRect.Height),new XNAGame.Rectangle(PrimaryOffset,PrimaryRect.Y,PrimaryRect.Width,PrimaryRect.Height),XNAGame.Color.White);
					if(SecondaryRect!=Rectangle.Empty)
						this.spritebatch.Draw(backbuffer,new XNAGame.Rectangle(SecondaryRect.X,SecondaryRect.Y,SecondaryRect.Width,SecondaryRect.Height),new XNAGame.Rectangle(SecondaryOffset,SecondaryRect.Y,SecondaryRect.Width,SecondaryRect.Height),XNAGame.Color.White);
					// Presents the full back-buffer area to the owner window.
					this.spritebatch.End();
					//
					this.graphicsDevice.Present(new XNAGame.Rectangle(0,0,_presentParameters.BackBufferWidth,_presentParameters.BackBufferHeight),new XNAGame.Rectangle(0,0,_presentParameters.BackBufferWidth,_presentParameters.BackBufferHeight),this.Owner.Handle);

					}
				catch(XNA.DeviceLostException) {
					System.Threading.Thread.Sleep(100);
					}
				catch(Exception x) {
					System.Console.WriteLine("XNA Drop unhandled exception: "+x.Message);
					}
				return true;
				}
			return false;
			}





		/// <summary>
		/// Преобразование системного растра в текстуру для XNA
		/// </summary>
		/// <param name="device"></param>
		/// <param name="bitmap"></param>
		/// <returns></returns>
		public static XNA.Texture2D BitmapToTexture2D(XNAGame.Graphics.GraphicsDevice device,System.Drawing.Bitmap bitmap) {
			// The texture matches the bitmap's size, uses the 32-bit Color format and has no mip
			// levels.
			XNA.Texture2D texture=new XNA.Texture2D(device,bitmap.Width,bitmap.Height,false,XNA.SurfaceFormat.Color);
			BitmapData bd=bitmap.LockBits(new Rectangle(0,0,bitmap.Width,bitmap.Height),System.Drawing.Imaging.ImageLockMode.ReadOnly,PixelFormat.Format32bppArgb);
			// The raw bytes, stride padding included, are copied as they are and then loaded into
			// a Color texture; the bitmap is read as 32-bit ARGB.
			byte[] bytes=new byte[bd.Height*bd.Stride];
			System.Runtime.InteropServices.Marshal.Copy(bd.Scan0,bytes,0,bytes.Length);
			texture.SetData<byte>(bytes);
			bitmap.UnlockBits(bd);
			return texture;
			}

		/// <summary>
		/// Преобразование текстуры XNA в растр
		/// </summary>
		/// <param name="tex"></param>
		/// <param name="SourceRect"></param>
		/// <returns></returns>
		public unsafe Bitmap Texture2DToBitmap(XNA.Texture2D tex,Rectangle SourceRect) {
			// The whole texture is read into memory first; then only the requested rectangle is
			// copied, row by row.
			Bitmap bmp=new Bitmap(SourceRect.Width,SourceRect.Height);
			BitmapData bd=bmp.LockBits(new Rectangle(0,0,bmp.Width,bmp.Height),ImageLockMode.WriteOnly,bmp.PixelFormat);
			uint[] imgData=new uint[tex.Width*tex.Height];
			tex.GetData<uint>(imgData);
			//
			int sx_start=SourceRect.X;
			//
			uint* pu=(uint*)bd.Scan0.ToPointer();
			// The stride is converted from bytes to 32-bit pixels so it can index the uint
			// pointer.
			int stride=bd.Stride/4;
			int cntx=SourceRect.Width;
			// The copy is clipped to the texture's edges. For example, a 1024-wide texture with
			// X=900 and Width=300 copies 124 columns, and the remaining columns are not written.
			if(cntx>tex.Width-sx_start)	cntx=tex.Width-sx_start;
			int cnty=SourceRect.Height;
			if(cnty>tex.Height-SourceRect.Y)	cnty=tex.Height-SourceRect.Y;
			//
			int sy;
			int sx;
			int index_j;
			int index_i;
			for(sy=0;sy<cnty;sy++) {
				index_j=stride*sy;
				sx=0;
				// Each source row starts at the requested rectangle's origin in the texture.
				index_i=tex.Width*(sy+SourceRect.Y)+sx_start;
				// A packed XNA Color holds red in its low byte, while a 32bpp ARGB bitmap holds
				// blue there, so SwapRB converts each pixel.
				for(sx=0;sx<cntx;sx++)
					*(pu+sx+index_j)=RendererBase.SwapRB(imgData[index_i++]);
				}
			//
			bmp.UnlockBits(bd);
			return bmp;
			}

		/// <summary>
		/// Создание растра из текущего содержимого рилинга(backbuffer)
		/// </summary>
		public override Bitmap GetBitmap(Rectangle SourceRect) {
			// Reads the offscreen render target, that is, the content drawn while the context was
			// captured.
			return this.Texture2DToBitmap(this._backbuffertexture,SourceRect);
			}

		#endregion

		}




	}
