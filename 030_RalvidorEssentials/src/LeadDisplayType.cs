namespace Ralvidor.Essentials {
	/// <summary>
	/// DataMask covers the low four bits; Event is a separate high flag.
	/// </summary>
	public enum LeadDisplayType { None = 0, Wave = 1, Numeric = 2, DataMask = 15, Event = 0x00010000 };

}
