namespace Ralvidor.EEG9
{
	/// <summary>
	/// What a processing window recalculates: everything (Standard), only the cached width, or
	/// the current or following epochs.
	/// </summary>
	public enum RecalculateMode
	{
		Standard = 0,
		CachedWidth,
		CurrentEpoch,
		FollowingEpochs,
		FollowingAllEpochs
	}
}
