using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The names the EEG window uses for examination modes (SessionExaminationMode): a sleep
	/// (polysomnography) recording.
	/// </summary>
	public static class ExaminationMode
	{
		public const SessionExaminationMode Sleep = SessionExaminationMode.PSGStandard;
	}
}
