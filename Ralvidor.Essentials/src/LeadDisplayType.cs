using System.Xml.Serialization;

namespace Ralvidor.Essentials {
	/// <summary>
	/// DataMask covers the low four bits; Event is a separate high flag.
	/// </summary>
	public enum LeadDisplayType {
		// names other parts use
		[XmlIgnore] DT_NONE = None,
		[XmlIgnore] NotDefined = None,
 None = 0,		Undefined = None,
		notset = None,
 Wave = 1, Numeric = 2, DataMask = 15, Event = 0x00010000,
		Analyzed = 4,
		Anamorph = 8,
		Any = 16,
		Background = 32,
		BitField = 64,
		EMF = 128,
		Foreground = 256,
		Hidden = 512,
		INVISIBLE = 1024,
		Inverted = 2048,
		LeadDisplayUnused = 4096,
		NEG = 8192,
		Nonparametric = 16384,
		Polar = 32768,
		Raw = 0x20000,
		ReferenceExternal = 0x40000,
		// The plot view draws the leads whose type shares a bit with the mask Regular (Any marks
		// a mask) and draws a Wave lead as a trace: a plain lead (SNGL) is a Wave.
		Regular = Any | Wave,
		UND = 0x200000,
		WaveTraceExternal = 0x400000,
		SNGL = Wave,
	};

}
