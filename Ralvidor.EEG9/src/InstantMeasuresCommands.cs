using Ralvidor.EEG9.Managers;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The name the EEG window uses for the instant measure commands (InstantMeasuresCommand).
	/// </summary>
	public static class InstantMeasuresCommands
	{
		public const InstantMeasuresCommand None = InstantMeasuresCommand.None;
	}
}
