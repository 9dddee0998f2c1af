namespace Ralvidor.Render {

	/// <summary>
	/// Базовый класс для рендеров на основе SlimDX
	/// </summary>
	public abstract class RendererSlimDXBase : RendererDirectXBase {

		/// <summary>
		/// Конструктор
		/// </summary>
		public RendererSlimDXBase() {
			}

		/// <summary>
		/// Цвет рисовательного пера. Хранится в формате BGR, чтобы соответсвовать массиву PredefinedColor и цветам COLORREF.
		/// </summary>
		protected uint PenColor { get; set; }
		/// <summary>
		/// Установить перо
		/// </summary>
		public override void SetPen(uint color,ColorCombinationMode Mode,PenLineStyle lineStyle = PenLineStyle.Solid)
			{
			// Stored with red and blue swapped, so a later swap restores the original channel
			// order.
			PenColor=(uint)RendererBase.SwapRB((int)color);
			}

		/// <summary>
		/// Цвет заливочной кисти. Хранится в формате BGR, чтобы соответсвовать массиву PredefinedColor и цветам COLORREF.
		/// </summary>
		protected uint BrushColor { get; set; }
		/// <summary>
		/// Установить кисть
		/// </summary>
		public override void SetBrush(uint color,ColorCombinationMode Mode) {
			// The brush colour uses the same red and blue swap as the pen, so both colours share
			// one byte order.
			BrushColor=(uint)RendererBase.SwapRB((int)color);
			}

		}
	}
