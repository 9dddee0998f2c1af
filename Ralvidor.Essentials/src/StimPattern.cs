/*
 * Stimulus patterns; Full is 0x7fffffff, the largest int, and Random is 5.
 */
using System.Xml.Serialization;

namespace Ralvidor.Essentials {
	public enum StimPattern
{

	// names other parts use
	[XmlIgnore] Default = None,
	None = 0,
	First = 1,
	Second = 2,
	Third = 3,
	Fourth = 4,
	Full = 0x7fffffff,
	Random = 5,
	}

}
