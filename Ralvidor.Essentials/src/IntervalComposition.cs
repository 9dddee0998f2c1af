using System;


namespace Ralvidor.Essentials {
	/// <summary>
	/// Флаговое описание взаимного положения двух линейных отрезков
	/// </summary>
	public enum IntervalComposition : UInt32 {
		/// <summary>
		/// The low bits give the side and 0xf000 the intersection kind, so OverlapsLeft equals
		/// Overlaps | Left.
		/// </summary>
		None = 0x00000000,
		Left = 0x00000001,
		Right = 0x00000002,
		Overlaps = 0x00001000,
		OverlapsLeft = 0x00001001,
		OverlapsRight = 0x00001002,
		Included = 0x00002000,
		Contains = 0x00004000,
		Coincide = 0x00008000,
		IntersectMask = 0x0000f000,
		/// <summary>
		/// Apart is 0x80000, outside IntersectMask, and combines with Left or Right the same way.
		/// </summary>
		Apart = 0x00080000,
		ApartLeft = 0x00080001,
		ApartRight = 0x00080002,

		// names other parts use
		SegmentInsideSourceInterval = 0x80003,
	};
}
