namespace Ralvidor.EEG9
{
	/// <summary>
	/// Values of a plot's accessory buttons (AccessoryButton keeps them as integers).
	/// </summary>
	public static class PlotButton
	{
		/// <summary>Where a button sits on the plot's side: stacked from the top, spread in the middle, stacked from the bottom.</summary>
		public static class AlignmentType
		{
			public const int TopAligned = 0;
			public const int CentralAligned = 1;
			public const int BottomAligned = 2;
		}
	}
}
