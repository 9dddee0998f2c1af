namespace Ralvidor.EEG9
{
	/// <summary>
	/// Modes a processing container is measured in (the iMode of GraphicProcessingContainer.Measure).
	/// </summary>
	public static class MapProcessingMode
	{
		/// <summary>Only the foreground colours changed: the layout is measured again, the data kept.</summary>
		public const int ForeColorOnly = 2;
	}
}
