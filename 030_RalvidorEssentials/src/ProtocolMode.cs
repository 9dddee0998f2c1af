namespace Ralvidor.Essentials {
	/// <summary>
	/// Values below 0x0100 step by 0x10; the Smart modes share 0x0200 in their high byte.
	/// </summary>
	public enum ProtocolMode {
		Undefined = 0,
		Standard = 0x0010,
		Extended = 0x0020,
		Modified = 0x0030,
		Flow = 0x0040,
		Fast = 0x0100,
		SmartOriginal = 0x0201,
		Smart201 = 0x0202,
		SmartBFB = 0x0203
	};

}
