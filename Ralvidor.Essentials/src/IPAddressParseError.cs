/*
 * Address-parse results; NoError and Success alias OK, which is 0, and the failure codes run from
 * 1 to 8.
 */
using System.Xml.Serialization;

namespace Ralvidor.Essentials {
	public enum IPAddressParseError {
		// names other parts use
		[XmlIgnore] NoError = OK,
		[XmlIgnore] Success = OK,
 OK = 0, Incomplete = 1, PartNotDefined = 2, PartOutOfRange = 3, PartInvalidCharacter = 4,
		InvalidCharacterError = 5,
		InvalidValueError = 6,
		LengthError = 7,
		NoNumbersError = 8,
	};

}
