namespace Ralvidor.EEG9.Dialogs
{
	/// <summary>
	/// What the time dialog edits: a date and time of day, or a time from the recording's start.
	/// </summary>
	public enum TimeMode
	{
		Relative = 0,
		Absolute
	}
}
