namespace Ralvidor.Essentials
{
	/// <summary>
	/// Детектор акселерометра - параметры
	/// </summary>
	public class AccelerometerDetectParameters
	{
		/// <summary>
		/// Корректировка вертикальной ориентации устройства
		/// </summary>
		public int GYCorr = 0;

		/// <summary>
		/// Корректировка ориентации налево-направо
		/// </summary>
		public int GXCorr = 0;

		/// <summary>
		/// Корректировка ориентации вверх-вниз
		/// </summary>
		public int GZCorr = 0;

		/// <summary>
		/// Точность вертикальной ориентации
		/// </summary>
		public int VerticalThreshold = 20;

		/// <summary>
		/// Точность ориентации горизонтальной ориентации
		/// </summary>
		public int SideThreshold = 30;

		/// <summary>
		/// Точность flat-детектирования на груди (вверх - вниз)
		/// </summary>
		public int FlatThreshold = 40;


		/// <summary>
		/// The constructor overrides the field initializers, so a default instance has
		/// VerticalThreshold 15, SideThreshold 45 and FlatThreshold 45, not 20, 30 and 40.
		/// </summary>
		public AccelerometerDetectParameters()
		{
			this.GXCorr = 0;
			this.GYCorr = 0;
			this.GZCorr = 0;
			this.VerticalThreshold = 15;
			this.SideThreshold = 45;
			this.FlatThreshold = 45;
			
		}
	}
}
