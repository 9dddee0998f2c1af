namespace Ralvidor.Essentials
{
	/// <summary>
	/// Values of a channel's integer Display flag (0 hides the channel).
	/// </summary>
	public static class DisplayType
	{
		public const int NotDefined = 0;
	}
}
