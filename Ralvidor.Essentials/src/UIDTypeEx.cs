namespace Ralvidor.Essentials
{
	/// <summary>
	/// Channel kinds (UTID) the channel menu tells apart: telemetry channels, whose parameters come
	/// from the transmitting device and are not edited here.
	/// </summary>
	public static class UIDTypeEx
	{
		public const UTID Telemetry = UTID.Telemetry;
	}
}
