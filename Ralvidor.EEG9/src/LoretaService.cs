using System.Diagnostics;
using System.IO;

namespace Ralvidor.EEG9
{
	/// <summary>Starts the LORETA viewer plug-in, in its own folder where it finds its files.</summary>
	internal static class LoretaService
	{
		public static void StartLoreta(string Executable, string CommandLine)
		{
			ProcessStartInfo info = new ProcessStartInfo(Executable, CommandLine);
			info.WorkingDirectory = Path.GetDirectoryName(Path.GetFullPath(Executable));
			info.UseShellExecute = false;
			Process.Start(info);
		}
	}
}
