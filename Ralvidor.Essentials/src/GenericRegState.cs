namespace Ralvidor.Essentials {
	/// <summary>
	/// The values of a channel's Registered field: 0 the device has not registered it, 1 it has.
	/// </summary>
	public static class GenericRegState {
		public const int Unregistered = 0;
		public const int Registered = 1;
	}
}
