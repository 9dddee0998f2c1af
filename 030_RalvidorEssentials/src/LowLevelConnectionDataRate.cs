namespace Ralvidor.Essentials {
	/// <summary>
	/// Invalid is 0xff, so the value fits in a byte.
	/// </summary>
	public enum LowLevelConnectionDataRate { DoesNotMatter = 0, Mbit_1 = 16, Mbit_2 = 32, Detect = 64, Invalid = 0xff };

}
