using System.Xml.Serialization;

namespace Ralvidor.Essentials {
	public enum ReferentOverrideFlags {

		// names other parts use
		[XmlIgnore] _None = None,
		/// <summary>
		/// _None aliases this 0 value and carries XmlIgnore.
		/// </summary>
		None = 0x0000,
		StandaloneEnabled = 0x0001,
		HistoryEnabled = 0x0002,
		Any = 0x0004,
		Forced = 0x0010,
		/// <summary>
		/// All (0x000f) covers StandaloneEnabled, HistoryEnabled, Any and ApplyDefault (8), but not
		/// Forced (0x10).
		/// </summary>
		All = 0x000f,
		/// <summary>
		/// From here each name takes its own single bit, up to _AsUnipolar at 0x10000.
		/// </summary>
		ApplyDefault = 8,
		ApplyDeviceOptions = 32,
		BinaryToDefault = 64,
		DoNotChangeCurrent = 128,
		ExternalMirrorToDefault = 256,
		IgnoreBION = 512,
		InternalMirrorToDefault = 1024,
		NoShorting = 2048,
		RefAmplifierToDefault = 4096,
		Registered = 8192,
		TruncateBaseRef0IfPossible = 16384,
		UseLastMode = 32768,
		_AsUnipolar = 0x10000,
	}
}
