using Ralvidor.Essentials;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Identifiers the program keeps for its own marks: the clustered mark of the amplitude
	/// control signal carries this identifier as both of its electrodes (body position marks use
	/// 990).
	/// </summary>
	public static class Cache
	{
		public const UID UIDArtifactsKalibrSignal = (UID)991;
	}
}
