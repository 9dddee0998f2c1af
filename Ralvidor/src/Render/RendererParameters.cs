using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ralvidor.Render
{
	/// <summary>
	/// Renderer settings; Clone is shallow, so the copy shares Owner and GraphicsOverride.
	/// </summary>
	public class RendererParameters : ICloneable
	{
		public Control Owner = null;

		/// <summary> 
		/// Internal device resolution
		/// </summary>
		public double ResolutionX;
		public double ResolutionY;

		/// <summary> 
		/// System device resolution(o)
		/// </summary>
		internal double MonitorCorrectedDpiX;
		internal double MonitorCorrectedDpiY;

		/// <summary> 
		/// System device factor
		/// </summary>
		public double MonitorFactorX;
		public double MonitorFactorY;

		internal double ScaleFactor;

		/// <summary> 
		/// Antialiasing
		/// </summary>
		public bool LineAntialiasing = false;

		/// <summary> 
		/// Alpha blending
		/// </summary>
		public bool AdvancedAlphaBlending = false;

		/// <summary> 
		/// Frame synchronization
		/// </summary>
		public bool FrameSynchronization = false;

		public bool WatermarkSurfaceEnabled = false;

		public int LineWidth;

		// Получить от того из кого будем забирать размеры и копировать будем на это
		public Graphics GraphicsOverride = null;

		public bool InternalGraphicsOverriden = false;

		/// <summary>
		/// Размер поверхности
		/// </summary>
		public Size BackBufferSize;



		/// <summary>
		/// Минимум до левой границы
		/// </summary>
		public int MarginMin { get { return (int)(100 * ScaleFactor); } }

		public object Clone()
		{
			return MemberwiseClone();
		}
	}
}
