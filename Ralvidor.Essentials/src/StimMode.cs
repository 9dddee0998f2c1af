/*
 * Stimulation modes 0 to 5; Default aliases Off and carries XmlIgnore.
 */
using System;
using System.Xml.Serialization;


namespace Ralvidor.Essentials {
	public enum StimMode
{

	// names other parts use
	[XmlIgnore] Default = Off,
	Off = 0,
	Periodic = 1,
	Double = 2,
	Single = 3,
	RiseTone = 4,
	SimpleLR = 5,
	}

}
