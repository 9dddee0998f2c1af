using System;

using SlimDX.Direct3D9;


namespace Ralvidor.Render {
	/// <summary>
	/// Рендерер для GARLARAView с ускоренным переходом в полноэкранный режим
	/// </summary>
	public class RendererSlimDX9Ex : RendererSlimDX9 {

		/// <summary>
		/// Конструктор
		/// </summary>
		public RendererSlimDX9Ex() {
			// Tags this renderer as the Ex variant so callers selecting by platform type can tell
			// it apart from its base class.
			this.platformType=CommonData.RendererType.SlimDX9Ex;
		}

		/// <summary>
		/// Создать платформу SlimDX9Ex
		/// </summary>
		protected override void CreateDirect3DPlatform() {
			try {
				// Direct3DEx must exist before CreateDirect3DDevice runs, because the DeviceEx
				// constructor takes it as its platform.
				_platform_direct3DEx=new Direct3DEx();
				}
			catch(Direct3DX9NotFoundException x) {
				// A missing runtime maps to PlatformUnavailable, separate from other creation
				// failures, so callers can tell the two cases apart.
				throw new RendererException(Renderer_CoreErrorCode.PlatformUnavailable,x.Message);
				}
			catch(Exception x) {
				throw new RendererException(Renderer_CoreErrorCode.PlatformCreateFailed,x.Message);
				}
			}

		/// <summary>
		/// Device
		/// </summary>
		public DeviceEx Device {  get { return _graphicDevice_deviceEx; } }

		/// <summary>
		/// Создать графическое устройство SlimDX9Ex
		/// </summary>
		protected override void CreateDirect3DDevice() {
			try {
				// Adapter 0 with a hardware device is always used; the window handle, flags and
				// present parameters come from the base class and must be set before this call.
				_graphicDevice_deviceEx=new DeviceEx(_platform_direct3DEx,0,DeviceType.Hardware,Owner.Handle,_createFlags,_presentParameters);
				}
			catch(Exception x) {
				throw new RendererException(Renderer_CoreErrorCode.DeviceCreatefailed,x.Message);
				}
			}

		}

	}
