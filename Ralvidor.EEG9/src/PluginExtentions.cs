using Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
	public static class PluginExtentions
	{

		/// <summary>
		/// Returns the plug-in's command line string.
		/// </summary>
		public static string GetFullCommandLineString( this PlugInDescription plugin )
		{
			// Returns the command line exactly as configured, with no placeholder substitution.
			string CommandLineStr = plugin.CommandLineStr;
			return CommandLineStr;
		}
	}
}
