using System;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// A processing window of correlation maps; all its behaviour comes from ProcessingWindow.
	/// </summary>
	internal class CorrelationWindow : ProcessingWindow
	{
		internal CorrelationWindow(DocumentForm form, String SessionID, String WindowID)
			: base(form, SessionID, WindowID)
		{
		}
	}
}
