namespace Ralvidor.Essentials {
	/// <summary>
	/// Frustrated is zero, so a default-initialized state reads as frustrated.
	/// </summary>
	public enum FilterState { Frustrated, Adapted };
}
