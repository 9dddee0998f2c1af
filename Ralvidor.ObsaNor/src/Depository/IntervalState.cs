namespace Ralvidor.ObsaNor.Depository
{
	/// <summary>
	/// Bits of OccurrenceTail.IntervalState: the tail's start and stop are set.
	/// </summary>
	public static class IntervalState
	{
		public const int HaveStart = 1;
		public const int HaveStop = 2;
	}
}
