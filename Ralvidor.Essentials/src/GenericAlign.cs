/*
 * Alignment values: several aliases of None (0) come first, Left to Special are 1 to 3, Free is 9
 * and the rest run upward from 10.
 */
using System.Xml.Serialization;

namespace Ralvidor.Essentials {
	public enum GenericAlign {
		// names other parts use
		[XmlIgnore] Default = None,
		[XmlIgnore] NA = None,
 /// <summary>
 /// Unknown and gaNone share 0 with None and carry no XmlIgnore, unlike Default and NA.
 /// </summary>
 None = 0,		Unknown = None,
		gaNone = None,
 Left = 1, Right = 2, Special = 3, Free = 9,
		Absent = 10,
		ActiveDevice = 11,
		Any = 12,
		Auto = 13,
		Center = 14,
		External = 15,
		G_ALIGN_LEFT = 16,
		G_ALIGN_RIGHT = 17,
		Grounded = 18,
		LeftEar = 19,
		Normal = 20,
		OlderBrother = 21,
		Primary = 22,
		Ref = 23,
		Reverse = 24,
		RightEar = 25,
		gaHealthy = 26,
		gaPathologic = 27,
	};

}
