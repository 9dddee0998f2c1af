namespace Ralvidor.Essentials {
	/// <summary>
	/// OK is zero; every nonzero value names the reason that parsing failed.
	/// </summary>
	public enum IPAddressParseError { OK = 0, Incomplete = 1, PartNotDefined = 2, PartOutOfRange = 3, PartInvalidCharacter = 4 };

}
