namespace Ralvidor.EEG9
{
	/// <summary>
	/// A processing window that builds its own layout (the spectrum window).
	/// </summary>
	internal class AdvancedProcessingWindow : ProcessingWindow
	{
		public AdvancedProcessingWindow()
		{
		}

		internal AdvancedProcessingWindow(DocumentForm form, string SessionID, string WindowID)
			: base(form, SessionID, WindowID)
		{
		}
	}
}
