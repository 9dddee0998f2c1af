using System;

namespace Ralvidor.EEG9.Dialogs
{
	/// <summary>
	/// The time chosen in the time dialog, its kind, and the earliest time the dialog allows (the recording's start).
	/// </summary>
	public class DateTimeChangedEventArgs : EventArgs
	{
		public TimeMode Mode { get; private set; }
		public DateTime DateTime { get; private set; }
		public DateTime MinDateTime { get; private set; }

		public DateTimeChangedEventArgs(TimeMode Mode, DateTime DateTime, DateTime MinDateTime)
		{
			this.Mode = Mode;
			this.DateTime = DateTime;
			this.MinDateTime = MinDateTime;
		}
	}
}
