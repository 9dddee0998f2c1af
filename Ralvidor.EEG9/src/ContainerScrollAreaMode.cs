namespace Ralvidor.EEG9
{
	/// <summary>
	/// Which scroll area of a processing slice is used: the standard one, or the horizontal one of a magnified element.
	/// </summary>
	public enum ContainerScrollAreaMode
	{
		Standard = 0,
		Horizontal = 1
	}
}
