using Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The name the table container uses for the view modes (GlobalProcessingViewMode).
	/// </summary>
	public static class ViewMode
	{
		public const GlobalProcessingViewMode Table = GlobalProcessingViewMode.Table;
	}
}
