using Ralvidor.EEG9.Managers;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The name the measure windows use for the instant measure commands (InstantMeasuresCommand).
	/// </summary>
	public static class InputEventCommad
	{
		public const InstantMeasuresCommand StopBackgroundWork = InstantMeasuresCommand.StopBackgroundWork;
	}
}
