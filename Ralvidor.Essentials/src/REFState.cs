namespace Ralvidor.Essentials {
	/// <summary>
	/// The low 16 bits hold a device index; Exists and Registered are flags above it.
	/// </summary>
	public enum REFState { None = 0, Exists = 0x00020000, Registered = 0x00010000, DeviceIndexMask = 0x0000ffff,

		// names other parts use
		NotExists = 0x20001,
		Testable = 0x20002,
	};

}
