using System;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Carries the command line that an instance is started or told with, and the title its
	/// invisible main window takes (the module's semaphore name, by which other modules find it).
	/// </summary>
	public class InitInstanceEventArgs : EventArgs
	{
		public InitInstanceEventArgs(string commandLine, string title)
		{
			CommandLine = commandLine;
			Title = title;
		}

		public string CommandLine { get; private set; }

		public string Title { get; private set; }
	}
}
