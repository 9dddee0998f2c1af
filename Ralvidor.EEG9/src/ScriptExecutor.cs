namespace Ralvidor.EEG9
{
	/// <summary>
	/// What runs of scripted processing (external events) show of their progress.
	/// </summary>
	public static class ScriptExecutor
	{
		/// <summary>A progress bar with percents and a cancel button.</summary>
		public const ProgressOptions Optmask = ProgressOptions.VisualProgressEnabled | ProgressOptions.PercentsEnabled | ProgressOptions.CancelEnabled;
	}
}
