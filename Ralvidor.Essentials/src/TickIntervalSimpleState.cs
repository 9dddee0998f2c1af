namespace Ralvidor.Essentials
{
	/// <summary>
	/// Values of an interval's CollapsedState: shown, wholly outside the view, or deleted.
	/// </summary>
	public static class TickIntervalSimpleState
	{
		public const int Visible = 0;
		public const int Hidden = 1;
		public const int Invalid = 2;
	}
}
